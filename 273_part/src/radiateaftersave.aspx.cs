/*
 * On the first, non-postback load, this page reads a master row and the latest log row for a
 * record from per-process tables, posts selected fields as JSON to a partner web service, and
 * writes the service's reply to the page. The query string must supply MasterId and may supply PID
 * and PARTNER_NAME, which override the defaults. Any exception becomes the reply "Error:" plus its
 * message. The finally block then shortens, writes and logs the reply with the JSON sent, so every
 * first load adds a log row, even when MasterId is absent and nothing is posted.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net;
using System.IO;
using Newtonsoft.Json;

public partial class Radiate_RadiateAfterSave : MyDataPage
    {

        /// <summary>
        /// The default PID picks the tables Process_4_Master and Process_4_Log.
        /// </summary>
        String Pid = "4";
        string result = "";
        /// <summary>
        /// Stays empty unless serialization is reached, so early failures log empty JSON.
        /// </summary>
        string json = "";
        string Pname = "RADIATE";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
                    {

                        if (Request.QueryString["PID"] != null)
                        {
                            Pid = Request.QueryString["PID"]; ;
                        }
                        if (Request.QueryString["PARTNER_NAME"] != null)
                        {
                            Pname = Request.QueryString["PARTNER_NAME"]; ;
                        }

                        string masterId = Request.QueryString["MasterId"].ToString();
                        // Both values must be digit-only because they are concatenated into table
                        // names and the WHERE clause. For example, PID=4x throws here, and the
                        // reply becomes "Error:Invalid MasterId or PID".
                        if (Pid == null || Pid.Length == 0 || !Pid.All(char.IsDigit) || !masterId.All(char.IsDigit))
                        {
                            throw new ArgumentException("Invalid MasterId or PID");
                        }

                        DataTable dtDataMaster = FunctionClassObj.GetData("SELECT * FROM Process_" + Pid + "_Master Where Master_Id=" + masterId);


                        // TOP 1 with a descending start time selects the most recent call, and
                        // CONVERT style 120 formats it as yyyy-mm-dd hh:mi:ss.
                        DataTable dtLogMaster = FunctionClassObj.GetData("SELECT TOP 1 CONVERT(VARCHAR,Start_Time,120) Start_Time,CallStatus FROM Process_" + Pid + "_Log Where Master_Id=" + masterId + " ORDER BY Start_time DESC");
                        
                        string url = "http://partner-api.example/webservice/flagdata.php";
                        var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                        httpWebRequest.ContentType = "application/json";
                        httpWebRequest.Method = "POST";

                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            PostData myReqest = new PostData();

                            // Rows[0] throws when no master row matched, and the catch turns that
                            // into the error reply.
                            myReqest.LEAP_AUTH_ID = dtDataMaster.Rows[0]["LEAP_AUTH_ID"].ToString();
                            myReqest.GLUSR_USR_ID = dtDataMaster.Rows[0]["GLUSR_USR_ID"].ToString();
                            myReqest.CALL_DISPOSITION = dtLogMaster.Rows[0]["CallStatus"].ToString() ;
                            myReqest.CALL_TIME = dtLogMaster.Rows[0]["Start_Time"].ToString(); 
                            myReqest.PARTNER_NAME = Pname ;
                            myReqest.MOBILE_NUMBER = dtDataMaster.Rows[0]["Phone_No"].ToString();


                            json = JsonConvert.SerializeObject(myReqest);

                            streamWriter.Write(json);
                            streamWriter.Flush();
                            streamWriter.Close();
                        }

                        // GetResponse throws WebException for error statuses, so the reply becomes
                        // that exception's message.
                        var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            result = streamReader.ReadToEnd();
                        }


                    }
                }
                catch(Exception ex)
                {
                    result ="Error:"+ ex.Message;
                }
                finally
                {
                    // A 200-character reply keeps only its first 149 characters.
                    if (result.Length > 150)
                    {
                        result = result.Substring(0, 149);
                    }

                    Response.Write(result );

                    // Doubling single quotes lets the reply and the JSON sit inside SQL string
                    // literals.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Radiate_After_Save_log(Date,Response,Json_Data) VALUES(GETDATE(),'" + result.Replace("'","''") + "','"+ json.Replace("'", "''") +"')");
                
                }
                
            }
        }
        /// <summary>
        /// Newtonsoft.Json uses these property names unchanged as the JSON keys.
        /// </summary>
        public class PostData
        {
            public string LEAP_AUTH_ID { get; set; }
            public string GLUSR_USR_ID { get; set; }
            public string CALL_DISPOSITION { get; set; }
            public string CALL_TIME { get; set; }
            public string PARTNER_NAME { get; set; }
            public string MOBILE_NUMBER { get; set; }
        }
}
