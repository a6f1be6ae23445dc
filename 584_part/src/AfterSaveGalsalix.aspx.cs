/*
 * On first load, reads the call log for the MasterId query value, posts the first log row as JSON
 * to a configured telephony endpoint, and writes the endpoint's reply into the page. The nested
 * RootObject holds the fields that Newtonsoft.Json serializes into the request body. Whatever
 * happens, a client script then closes the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class AfterSaveGalsalix : MyDataPage
{
    /// <summary>
    /// The base address comes from the app setting with a fixed path appended; without that setting
    /// only the relative path remains, and WebRequest.Create then throws inside the try.
    /// </summary>
    private string Url = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "AgentPopup/YOUR_API_KEY";
    /// <summary>
    /// PID is spliced into the table names, so "1" selects Process_1_Master and Process_1_Log.
    /// </summary>
    private string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                long masterId;
                // Only a present, non-empty value that parses as a long goes on; anything else
                // skips the post silently and the window still closes. Because masterId is
                // numeric, the SQL built below only ever gains digits.
                if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "" && long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
                {
                    FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master Where Master_Id=" + masterId);
                    // Style 120 renders Start_Time as yyyy-mm-dd hh:mi:ss text, and Call_Connected
                    // becomes 'Answered' for 1 and an empty string otherwise.
                    DataTable dtLog = FunctionClassObj.GetData("SELECT CONVERT(VARCHAR,Start_Time,120) Start_Time,CASE WHEN Call_Connected=1 THEN 'Answered' ELSE '' END Call_Connected,Unique_Id,Duration,Agent_Name,CallType FROM Process_" + PID + "_Log Where Master_Id=" + masterId);

                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";

                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        RootObject jsonObj = new RootObject();
                        jsonObj.SourceNumber = "5550100101";
                        jsonObj.DestinationNumber = "5550100102";
                        jsonObj.DisplayNumber = "1234567890";
                        // Only the first log row is sent; with no rows, Rows[0] throws and the
                        // catch writes the message instead.
                        jsonObj.Status=dtLog.Rows[0]["Call_Connected"].ToString();
                        jsonObj.Direction=dtLog.Rows[0]["CallType"].ToString();
                        jsonObj.CallSessionId= dtLog.Rows[0]["Unique_Id"].ToString();
                        jsonObj.CallDuration= dtLog.Rows[0]["Duration"].ToString();
                        jsonObj.StartTime= dtLog.Rows[0]["Start_Time"].ToString();
                        jsonObj.AgentName= dtLog.Rows[0]["Agent_Name"].ToString();
                        var jsonValue = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj);
                        streamWriter.Write(jsonValue);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    // GetResponse throws a WebException on a non-success HTTP status, which lands
                    // in the catch.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        Response.Write(result.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write("Error:" + ex.Message);
            }
            finally
            {
                // Sitting in finally, this closes the window after success, failure or skipped
                // input alike.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
        }
    }

    /// <summary>
    /// Property names become the JSON keys as written, since no attributes rename them.
    /// </summary>
    public class RootObject
    {
        public string SourceNumber { get; set; }
        public string DestinationNumber { get; set; }
        public string DisplayNumber { get; set; }
        public string Status { get; set; }
        public string Direction { get; set; }
        public string CallSessionId { get; set; }
        public string CallDuration { get; set; }
        public string StartTime { get; set; }
        public string AgentName { get; set; }
    }
}
