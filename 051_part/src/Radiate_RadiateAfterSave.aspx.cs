/*
 * On the first, non-postback request with a MasterId query value, reads the master row and the
 * newest log row for one process, works out a PRI or GSM channel label from call records, POSTs
 * these values as JSON to a remote endpoint and writes the reply to the page. The fields result
 * and json are shared between the try and finally blocks, so a log row is written whether the post
 * succeeds or fails.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Radiate_RadiateAfterSave : MyDataPage
{
    protected HtmlForm form1;
    /// <summary>
    /// Pid is spliced into the table names, giving Process_3_Master and Process_3_Log.
    /// </summary>
    string Pid = "3";
    /// <summary>
    /// result and json start empty so the finally block can log them even when failure happens
    /// before serialization.
    /// </summary>
    string result = "";
    string json = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // With no MasterId or an empty one, nothing is posted, but the finally block still
                // writes an empty response and a log row.
                if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
                {
                    long masterId;
                    // A non-numeric value throws here; the catch turns it into "Error:Invalid
                    // MasterId".
                    if (!long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
                        throw new ArgumentException("Invalid MasterId");

                    DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + Pid + "_Master Where Master_Id=" + masterId.ToString());
                    // Picks the newest log row; a NULL CallStatus becomes code plus cause, e.g.
                    // code 16 with cause "X" gives "16-X". The inner join drops log rows whose
                    // hangup code has no match.
                    DataTable dtL = FunctionClassObj.GetData("SELECT TOP 1 CONVERT(VARCHAR,Start_Time,120) Start_Time,CASE WHEN CallStatus is NULL then CONVERT(Varchar,HangupCause_Master.HangupCause_Code)+'-'+Hangup_Cause ELSE CallStatus END CallStatus,CRM_UNIQUE_ID FROM Process_" + Pid + "_Log JOIN HangupCause_Master on HangupCause_Master.HangupCause_Code=Process_" + Pid + "_Log.HangupCause_Code Where Master_Id=" + masterId.ToString() + " ORDER BY Start_time DESC");
                    // Rows[0] throws if no log row came back, ending in an error result; trunks
                    // starting with Dahdi count as PRI, all others as GSM.
                    string channel = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END FROM cdr where cCrm_unique_ID='" + dtL.Rows[0]["CRM_UNIQUE_ID"].ToString().Replace("'", "''") + "'");
                    // When the lookup by unique id gives an empty string, falls back to the newest
                    // cdr row for the master id.
                    if (channel == "")
                        channel = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END FROM cdr where cMaster_Id='" + dt.Rows[0]["Master_Id"].ToString().Replace("'", "''") + "' ORDER BY Start_Time DESC");
                    #region Post
                    string PostURL = "http://leap.partner.example/webservice/flagdata.php";
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(PostURL);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";

                    // The body must be fully written and the stream closed before GetResponse is
                    // called.
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        var pd = new PostData();
                        pd.LEAP_AUTH_ID = dt.Rows[0]["LEAP_AUTH_ID"].ToString();
                        pd.GLUSR_USR_ID = dt.Rows[0]["GLUSR_USR_ID"].ToString();
                        pd.CALL_DISPOSITION = dtL.Rows[0]["CallStatus"].ToString();
                        pd.CALL_TIME = dtL.Rows[0]["Start_Time"].ToString();
                        pd.PARTNER_NAME = "VOICEPARTNER";
                        pd.MOBILE_NUMBER = dt.Rows[0]["Phone_No"].ToString();
                        pd.CHANNEL = channel;
                        pd.CENTER_NUMBER = "";
                        pd.TTS_REC_URL = dt.Rows[0]["TTS_REC_URL"].ToString();
                        json = JsonConvert.SerializeObject(pd );

                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    // A non-success HTTP status throws here, so the error message is what gets
                    // logged.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                result = "Error:" + ex.Message;
            }
            finally
            {
            // A reply longer than 150 characters is cut to its first 149, so a 200-character reply
            // is stored as 149.
            if (result.Length > 150)
                result = result.Substring(0, 149);
            Response.Write(result);
                // Single quotes are doubled so the reply and the JSON fit inside SQL string
                // literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO Radiate_After_Save_log(Date,Response,Json_Data) VALUES(GETDATE(),'" + result.Replace("'", "''") + "','" + json.Replace("'", "''") + "')");
            }
        }
    }
    /// <summary>
    /// Property names are serialized unchanged as the JSON keys of the posted body.
    /// </summary>
    public class PostData
    {
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }
        public string CALL_DISPOSITION { get; set; }
        public string CALL_TIME { get; set; }
        public string PARTNER_NAME { get; set; }
        public string MOBILE_NUMBER { get; set; }
        public string CHANNEL { get; set; }
        public string CENTER_NUMBER { get; set; }
        public string TTS_REC_URL { get; set; }
    }
}
