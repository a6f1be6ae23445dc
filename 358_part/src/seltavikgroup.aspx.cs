/*
 * Sends one call record to an external call-log service when the page is first requested with Pid
 * and Master_Id in the query string. Page_Load checks those parameters. SubmitRequest then calls
 * GetData to read the latest log row for that master record, POSTs to a token URL, and uses the
 * returned access_token to POST the row as CallLog JSON. It writes the service's status and
 * returned ids back as plain text. The nested classes mirror the JSON that is sent and received,
 * and dtTemp is filled and read inside SubmitRequest.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class SeltaVikGroup_SeltaVikGroup : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();   

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request runs the push; postbacks of this page do nothing.
        if (!IsPostBack)
        {
            if(Request.QueryString["Pid"] != null && Request.QueryString["Master_Id"] != null)
            {
                SubmitRequest();
            }
            else if(Request.QueryString["Pid"] == null)
            {
                Response.Write("Process Id Required !!");
            }
            else if (Request.QueryString["Master_ID"] == null)
            {
                Response.Write("Master Id Required !!");
            }            
        }
    }

    public DataTable GetData()
    {
        // Both table names come from Pid: Pid=7 reads Process_7_Master joined to PROCESS_7_LOG.
        // TOP 1 with ORDER BY Start_Time DESC keeps only the newest log row. Style 120 renders
        // dates as yyyy-mm-dd hh:mi:ss. A CallType other than dialed or Received yields NULL,
        // which later becomes an empty string.
        return FunciotnClassObj.GetData("SELECT TOP 1 CONVERT(VARCHAR,Callback_Set_Time,120) Callback_Set_Time,Agent_Name,Case when CallType='dialed' then 'Outbound' when CallType='Received' then 'Inbound' end CallType,Merchant_ID,CallStatus,CONVERT(VARCHAR,Start_time,120)Start_time,CONVERT(VARCHAR,End_time,120) End_time,ISNULL(Duration,0.0)Duration,PM.Phone_No,Remarks,Unique_Id FROM Process_" + FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_Master PM JOIN PROCESS_" + FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) + "_LOG PL ON PM.Master_Id=PL.Master_ID WHERE PM.MASTER_ID=" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + " ORDER BY Start_Time DESC");
    
    }
    public void SubmitRequest()
    {
        dtTemp = GetData();
        // With no matching row, no HTTP call is made and only the not-found text is written.
        if (dtTemp.Rows.Count > 0)
        {
            try
            {
                string authToken = "";



                var httpWebRequest1 = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["SeltaVikTokenUrl"]);

                httpWebRequest1.ContentType = "application/json";
                httpWebRequest1.Method = "POST";
                // Mono sends a POST with no body without Content-Length (.NET sends 0); servers answer 411.
                httpWebRequest1.ContentLength = 0;


                // This is a process-wide setting. It must be set before GetResponse, because it
                // applies to connections opened after it.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;



                HttpWebResponse httpResponse1 = (HttpWebResponse)httpWebRequest1.GetResponse();
                using (var streamReader = new StreamReader(httpResponse1.GetResponseStream()))
                {
                    var responseText = streamReader.ReadToEnd();

                    JsonToken token = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonToken>(responseText);

                    // If the body deserializes to null, authToken stays empty and the second call
                    // still goes out with the bare "OAuth " header.
                    if (token != null)
                    {

                        authToken = token.access_token;

                    }
                }

                var httpWebRequest2 = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["SeltaVikCallLogUrl"]);

                httpWebRequest2.ContentType = "application/json";
                httpWebRequest2.Method = "POST";
                
                httpWebRequest2.Headers.Add("Authorization", "OAuth " + authToken);

                // The body has to be fully written and closed before GetResponse below sends the
                // request.
                using (var streamWriter = new StreamWriter(httpWebRequest2.GetRequestStream()))
                {
                    CallLog CallLogObj = new CallLog();
                    CallLogObj.UserName = dtTemp.Rows[0]["Agent_Name"].ToString().Trim().Replace(" ", "");
                    CallLogObj.CallInitiation = dtTemp.Rows[0]["Start_time"].ToString();
                    // ACW is a fixed value and is not read from the row.
                    CallLogObj.ACW = "10";
                    CallLogObj.Duration = dtTemp.Rows[0]["Duration"].ToString();
                    // RecFileName is not checked in Page_Load. If it is absent, this line throws,
                    // and the catch block writes the error message.
                    CallLogObj.AudioFile = Request.QueryString["RecFileName"].ToString();
                    CallLogObj.Disposition = dtTemp.Rows[0]["CallStatus"].ToString();
                    CallLogObj.Type = dtTemp.Rows[0]["CallType"].ToString();
                    CallLogObj.CallerID = dtTemp.Rows[0]["Phone_No"].ToString();
                    // DataRow column lookup falls back to a case-insensitive match, so Start_Time
                    // and End_Time resolve to the Start_time and End_time columns.
                    CallLogObj.StartTime = dtTemp.Rows[0]["Start_Time"].ToString();
                    CallLogObj.EndTime = dtTemp.Rows[0]["End_Time"].ToString();
                    CallLogObj.Comments = dtTemp.Rows[0]["Remarks"].ToString();
                    CallLogObj.MerchantName = dtTemp.Rows[0]["Merchant_ID"].ToString();
                    // Remarks fills both Comments and CallBackComment.
                    CallLogObj.CallBackComment = dtTemp.Rows[0]["Remarks"].ToString();
                    CallLogObj.CallBackDate = dtTemp.Rows[0]["Callback_Set_Time"].ToString();
                    CallLogObj.CallStatus = dtTemp.Rows[0]["CallStatus"].ToString();
                    CallLogObj.Unique = dtTemp.Rows[0]["Unique_Id"].ToString(); ;


                    string objJson = Newtonsoft.Json.JsonConvert.SerializeObject(CallLogObj);
                    streamWriter.Write(objJson);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse2 = (HttpWebResponse)httpWebRequest2.GetResponse();
                using (var streamReader = new StreamReader(httpResponse2.GetResponseStream()))
                {
                    var responseText = streamReader.ReadToEnd();

                    Result result = Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(responseText);

                    // The message field holds JSON text, so it is deserialized a second time to
                    // get the Id, Name and Username.
                    Msg message = Newtonsoft.Json.JsonConvert.DeserializeObject<Msg>(result.message);

                    Response.Write("Status :" + HttpUtility.HtmlEncode(result.status) + "\n\r");
                    Response.Write("ID :" + HttpUtility.HtmlEncode(message.Id) + System.Environment.NewLine);
                    Response.Write("Name :" + HttpUtility.HtmlEncode(message.Name) + System.Environment.NewLine);
                    Response.Write("UserName :" + HttpUtility.HtmlEncode(message.Username) + System.Environment.NewLine);
                }
            }
            catch(Exception err)
            {
                // A failure in either HTTP call or in JSON parsing ends here. This includes the
                // WebException that GetResponse throws on an error status. Only the exception
                // message is written, HTML-encoded.
                Response.Write(HttpUtility.HtmlEncode(err.Message));
            }
        }
        else
        {
            Response.Write("No Records Found !!!");
        }
    }

    #region [Json Classes]
    /// <summary>
    /// Json.NET uses these property names as the JSON keys sent to the call-log URL.
    /// </summary>
    public class CallLog
    {
        public string UserName { get; set; }

        public string CallInitiation { get; set; }

        public string ACW { get; set; }

        public string Duration { get; set; }

        public string AudioFile { get; set; }

        public string Disposition { get; set; }

        public string Type { get; set; }

        public string CallerID { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string Comments { get; set; }

        public string MerchantName { get; set; }

        public string CallBackComment { get; set; }

        public string CallBackDate { get; set; }

        public string CallStatus { get; set; }

        public string Unique { get; set; }
    }
    /// <summary>
    /// Shape of the token response; SubmitRequest reads only access_token.
    /// </summary>
    public class JsonToken
    {
        public string access_token { get; set; }
        public string instance_url { get; set; }
        public string id { get; set; }
        public string token_type { get; set; }
        public string issued_at { get; set; }
        public string signature { get; set; }
    }
    /// <summary>
    /// Outer reply of the call-log service; message carries a nested JSON string parsed into Msg.
    /// </summary>
    public class Result
    {
        public string status { get; set; }
        public string message { get; set; }
    }

    public class Msg
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
    }
    #endregion

}
