/*
 * Looks up one call-log row by the LogId query string, turns it into a JSON report of a
 * non-connected outbound call, and POSTs it to the URL in the BrisalioIvrLogUrl setting. The
 * query's first row fills a single Payload, which is wrapped in RootObject and serialized. The
 * same fields are also appended as a quoted, comma-separated line to a daily text file. Whatever
 * comes back (the response body, an error body or an exception message) is stored with the request
 * in Brisalio_log and written to the page. Nothing happens on postbacks or when LogId is absent.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class brisalioaftersavecdr : System.Web.UI.Page
{
    string PID = "2";
    FunciotnClass functionClassObj = new FunciotnClass();

    string API = System.Configuration.ConfigurationManager.AppSettings["BrisalioIvrLogUrl"];


    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            if (Request.QueryString["LogId"] != null)
            {
                string finalResult = "", request = "";
                long logId;
                // If LogId is not a number, TryParse leaves logId at 0 and the query still runs,
                // with Log_Id=0.
                long.TryParse(Request.QueryString["LogId"], out logId);
                // TimeStamp counts the seconds from 1970-01-01 to Start_time, so a start of
                // 00:01:40 on that day gives 100; it later becomes UniqueID. Call_start_time comes
                // from Last_Call_Time, while Call_end_time comes from Start_Time.
                var result = functionClassObj.GetData("select DATEDIFF(SECOND,{d '1970-01-01'},Start_time) TimeStamp,ClientCode,FORMAT(Last_Call_Time,'yyyy-MM-dd HH:mm:ss') Call_start_time,FORMAT(Start_Time,'yyyy-MM-dd HH:mm:ss') Call_end_time,* \r\n\t\t\t\t\t\t\t\tfrom Process_2_Log PL JOIN Campaign_2_Mapping CM ON PL.SrNo=CM.SrNo\r\n\t\t\t\t\t\t\t\tJOIN Process_2_master PM ON PM.Master_Id=PL.Master_Id\r\n\t\t\t\t\t\t\t\twhere Log_Id=" + logId);
                try
                {

                    var httpWebRequestObj = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(API);
                    httpWebRequestObj.ContentType = "application/json";
                    httpWebRequestObj.Method = "POST";
                    // A fixed JSON string is sent in the request-info header on every call.
                    httpWebRequestObj.Headers.Add("request-info", "{\"rit\":\"1245\",\"cver\": \"1.0v\",\"ch\": \"WEB\",\"info\": { \"auth-key\":\"YOUR_AUTH_KEY\"},\"reqts\":\"\",\"payload\":[]}");
                    using (var streamWriter = new System.IO.StreamWriter(httpWebRequestObj.GetRequestStream()))
                    {
                        var ObjRoot = new RootObject();
                        var Objpayload = new Payload();
                        var payload = new List<Payload>();
                        // Only the first row is used. If reading it throws, the general catch
                        // records the message, and request stays empty in the database log.
                        Objpayload.CallStartDateTime = result.Rows[0]["Call_start_time"].ToString();
                        Objpayload.CallAnswerDateTime = "";
                        Objpayload.CallEndDateTime = result.Rows[0]["Call_end_time"].ToString();
                        Objpayload.ClientCode = result.Rows[0]["clientCode"].ToString();
                        Objpayload.ClientNumber = result.Rows[0]["Phone_No"].ToString(); ;
                        Objpayload.SourceChannel = "IVRBlaster";
                        Objpayload.AgentNumber = "";
                        Objpayload.CallStatus = "NonConnected";
                        Objpayload.CallReason = result.Rows[0]["Hangup_Cause"].ToString(); ;
                        Objpayload.CallType = "Outbound";
                        Objpayload.RecordingPath = "";
                        Objpayload.UniqueID = result.Rows[0]["TimeStamp"].ToString();
                        payload.Add(Objpayload);
                        ObjRoot.payload = payload;
                        request = Newtonsoft.Json.JsonConvert.SerializeObject(ObjRoot);
                        streamWriter.Write(request);
                        streamWriter.Flush();
                        // The body must be complete and the stream closed before GetResponse is
                        // called below.
                        streamWriter.Close();
                        String path1 = System.Configuration.ConfigurationManager.AppSettings["BrisalioLogPath"];
                        // Builds one file per day from the BrisalioLogPath setting, the
                        // eight-digit yyyyMMdd date and .txt. The setting is joined directly to
                        // the date, so it needs its own trailing separator if it names a folder.
                        String path = path1 + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt";
                        // The line is written after the body is sent but before any response
                        // arrives, so it is appended even when the POST later fails.
                        System.IO.File.AppendAllText(path, "'" + Objpayload.CallStartDateTime + "','" + Objpayload.CallAnswerDateTime + "','" + Objpayload.CallEndDateTime + "','" + Objpayload.ClientCode + "','" + Objpayload.ClientNumber + "','" + Objpayload.SourceChannel + "','" + Objpayload.AgentNumber + "','" + Objpayload.CallStatus + "','" + Objpayload.CallReason + "','" + Objpayload.CallType + "','" + Objpayload.RecordingPath + "','" + Objpayload.UniqueID + "'" + System.Environment.NewLine);
                    }

                    var httpResponse = (System.Net.HttpWebResponse)httpWebRequestObj.GetResponse();
                    using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                    {
                        finalResult = streamReader.ReadToEnd();
                    }

                }
                catch (System.Net.WebException ex)
                {
                    // HttpWebRequest raises WebException for non-success statuses. When a response
                    // is attached, its body is kept as the result; failures without a response
                    // keep only the message.
                    if (ex.Response != null)
                    {
                        using (var exResponse = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                        {
                            finalResult = exResponse.ReadToEnd();
                        }
                    }
                    else
                        finalResult = ex.Message;
                }
                catch (Exception ex)
                {
                    finalResult = ex.Message;
                }
                finally
                {
                    // Runs on success and after every caught failure. Single quotes are doubled so
                    // the text fits inside the SQL string literals.
                    functionClassObj.ExecuteCommand("INSERT INTO Brisalio_log(logdate,Request,response) values(getdate(),'" + request.Replace("'", "''") + "','" + finalResult.Replace("'", "''") + "')");
                    Response.Write(finalResult);
                }
            }
        }
    }



    /// <summary>
    /// Holds the fields of one call report. Newtonsoft serializes each property under its own name,
    /// and this page sends empty strings for values it does not have.
    /// </summary>
    public class Payload
    {
        public string CallStartDateTime { get; set; }
        public string CallAnswerDateTime { get; set; }
        public string CallEndDateTime { get; set; }
        public string ClientCode { get; set; }
        public string ClientNumber { get; set; }
        public string SourceChannel { get; set; }
        public string AgentNumber { get; set; }
        public string CallStatus { get; set; }
        public string CallReason { get; set; }
        public string CallType { get; set; }
        public string RecordingPath { get; set; }
        public string UniqueID { get; set; }
    }
    /// <summary>
    /// Serializes as an object with a single payload array, which this page always fills with
    /// exactly one element.
    /// </summary>
    public class RootObject
    {
        public List<Payload> payload { get; set; }
    }
}
