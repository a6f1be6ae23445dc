/*
 * When a MasterId is supplied, this page reads a caller record, that caller's latest log entry and
 * the agent's extension row from the database. It builds a JSON call record from them and POSTs it
 * to a remote telephony endpoint, then writes the HTML-encoded reply into the page. An SType of
 * AFTERSAVE sends a finished-call log with times, duration and recording name; any other SType
 * sends an answered-call popup payload. The Session must already hold PID, Extention_No and
 * Agent_Name, and PID selects which Process_ tables are queried.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class NextIncAfterSave : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for every database read here, returning either a DataTable or a single scalar
    /// string.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Request body for the non-AFTERSAVE path; JsonConvert emits each property name as its JSON
    /// key.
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

    public class responseData
    {

        public string Status { get; set; }
        public string Message { get; set; }
        public string LSQCallSessionId { get; set; }
    }

    /// <summary>
    /// Request body for the AFTERSAVE path, which adds EndTime, CallNotes and ResourceURL to the
    /// fields sent for an answered call.
    /// </summary>
    public class AfterSaveCls
    {
        public string SourceNumber { get; set; }
        public string DestinationNumber { get; set; }
        public string DisplayNumber { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string CallDuration { get; set; }
        public string Status { get; set; }
        public string CallNotes { get; set; }
        public string ResourceURL { get; set; }
        public string Direction { get; set; }
        public string CallSessionId { get; set; }
        public string AgentName { get; set; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any SType value other than AFTERSAVE takes the CALL path.
        if (Request.QueryString["MasterId"] != null)
        {
            if (Request.QueryString["SType"].ToString() == "AFTERSAVE")
            {
                AfterSaveURL("AFTERSAVE");
            }
            else
            {
                AfterSaveURL("CALL");
            }

        }
    }

    public void AfterSaveURL(string sType)
    {
        // The endpoint defaults to LogCallComplete and switches to AgentPopup for every type
        // except AFTERSAVE.
        string url1 = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "LogCallComplete/YOUR_API_KEY";
        if (sType != "AFTERSAVE")
        {
            url1 = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "AgentPopup/YOUR_API_KEY";
        }
        string p_id = Session["PID"].ToString();
        long masterId;
        // A MasterId that is not a whole number ends the request with an empty response, so only
        // digits reach the query text below.
        if (!long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
        {
            return;
        }
        DataTable dtMaster = FunctionClassObj.GetData("SELECT * FROM Process_" + p_id + "_Master Where Master_Id=" + masterId.ToString());

        // Sorting newest first makes Rows[0] the most recent log entry, which supplies the start
        // time, end time and session id.
        DataTable dtLog = FunctionClassObj.GetData("SELECT * FROM Process_" + p_id + "_Log Where Master_Id=" + masterId.ToString() + " ORDER BY Start_time DESC");

        // Doubling single quotes keeps the extension value inside the SQL string literal.
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Admin_Extention_Master WHERE Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");

        string direction = "";
        // Manual maps to Outbound and Incoming to lowercase inbound. Any other state leaves
        // Direction empty in the payload.
        if (dt.Rows[0]["State"].ToString() == "Manual")
        {
            direction = "Outbound";
        }
        else if (dt.Rows[0]["State"].ToString() == "Incoming")
        {
            direction = "inbound";
        }
        try
        {
            HttpWebRequest httpWebRequest1 = (HttpWebRequest)WebRequest.Create(url1);
            httpWebRequest1.ContentType = "application/json";
            httpWebRequest1.Method = "POST";

            using (var streamWriter = new StreamWriter(httpWebRequest1.GetRequestStream()))
            {
                string json = "";

                if (sType == "AFTERSAVE")
                {
                    // EndTime is the server clock at send time, while CallDuration is computed by
                    // the database from the log row's own start and end times.
                    var RootObjectCls = new AfterSaveCls
                    {
                        SourceNumber = dtMaster.Rows[0]["Phone_No"].ToString(),
                        DestinationNumber = Session["Extention_No"].ToString(),
                        DisplayNumber = dt.Rows[0]["did_no"].ToString(),
                        StartTime = dtLog.Rows[0]["Start_time"].ToString(),
                        EndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        CallDuration = FunctionClassObj.ExecuteScalarString("SELECT DATEDIFF(SS,'" + dtLog.Rows[0]["Start_time"].ToString() + "','" + dtLog.Rows[0]["end_time"].ToString() +"')"),
                        Status = "",
                        CallNotes = "",
                        ResourceURL = dt.Rows[0]["Rec_File_Name"].ToString(),
                        Direction = direction,
                        CallSessionId = dtLog.Rows[0]["CRM_unique_Id"].ToString(),
                        AgentName = Session["Agent_Name"].ToString()
                    };
                    json = JsonConvert.SerializeObject(RootObjectCls);
                }
                else
                {
                     // This path takes its session id from the extension row's Unique_Id, not from
                     // the log. It always reports status answer with zero duration.
                     RootObject rootObj = new RootObject
                      {
                         SourceNumber = dtMaster.Rows[0]["Phone_No"].ToString(),
                         DestinationNumber = Session["Extention_No"].ToString(),
                         DisplayNumber = dt.Rows[0]["did_no"].ToString(),
                         Status = "answer",
                         Direction = direction,
                         CallSessionId = dt.Rows[0]["Unique_Id"].ToString(),
                         CallDuration = "0",
                         StartTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                         AgentName = Session["Agent_Name"].ToString()
                       };
                    json = JsonConvert.SerializeObject(rootObj);
                }            
                // The body must be fully written and the stream closed before GetResponse sends
                // the request.
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // A non-success HTTP status throws a WebException, which is handled below.
            var httpResponse1 = (HttpWebResponse)httpWebRequest1.GetResponse();
            using (var streamReader = new StreamReader(httpResponse1.GetResponseStream()))
            {
                var result2 = streamReader.ReadToEnd();
                Response.Write(HttpUtility.HtmlEncode(result2.ToString()));
            }
        }
        catch (WebException webEx)
        {
            // When a failure carries no HTTP response, such as a connection error, nothing is
            // written to the page.
            if (webEx.Response != null)
            {
                using (var httpResponse2 = (HttpWebResponse)webEx.Response)
                    using (var errorResponse = new StreamReader(httpResponse2.GetResponseStream()))
                    {
                        string errorResult = errorResponse.ReadToEnd();
                        Response.Write("API ERROR:" + HttpUtility.HtmlEncode(errorResult));
                    }
            }
        }
        catch (Exception ex)
        {
            // Other failures inside the try are reported here, including an empty master or log
            // result when Rows[0] is read.
            Response.Write("Error :" + HttpUtility.HtmlEncode(ex.Message));
        }
    }
}
