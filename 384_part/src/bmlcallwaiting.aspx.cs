/*
 * Shows an agent's call-waiting page and reports the call to a telephony web service in two posts.
 * On first load it posts the call's numbers as JSON to the agent-popup endpoint. On an idle-button
 * click, or when the query has AfterSave, it posts a call-complete record instead. Numbers and ids
 * come from database rows for the MasterId query value and from the session values PID,
 * Extention_No and Agent_Name. Between the two posts, btnIdle's tooltip holds the start time and
 * btnTime's tooltip holds the call session id; when either is empty, AfterSaveURL takes it from
 * the latest log row.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class GALSALIXCallWaiting : System.Web.UI.Page
{
    /// <summary>
    /// Every database read on this page goes through this object's GetData, which returns a
    /// DataTable, or its ExecuteScalarString.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage obj = new MyDataPage();

    /// <summary>
    /// Request body for the agent-popup post; JsonConvert turns each property name into a JSON key.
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
    /// <summary>
    /// Shape of the popup reply; JsonConvert fills the properties whose keys match and leaves the
    /// rest null.
    /// </summary>
    public class responseData
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string LSQCallSessionId { get; set; }

    }

    /// <summary>
    /// Doubles each single quote so a value stays inside a quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil; null is returned as null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Clock text on a 12-hour clock with an AM/PM marker; Timer1_Tick rewrites it in the
            // same format.
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
            {
                // Only a message is written here; execution still goes on to the branches below.
                Response.Write("MasterId Required");
            }
            if (Request.QueryString["AfterSave"] != null)
            {
                AfterSaveURL();
            }
            else
            {

              string strTransfer_RefId = Session["PID"].ToString();

                // The table name is built from the session PID, e.g. PID 7 reads Process_7_Master;
                // the code expects at least one matching row because it reads Rows[0].
                DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + strTransfer_RefId + "_Master Where Master_Id='" + SqlText(Request.QueryString["MasterId"].ToString()) + "'");
                // The agent's extension row supplies CRM_State, did_no and Unique_Id for the
                // popup.
                DataTable dt_Admin_DID_Master = FunctionClassObj.GetData("SELECT * FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(Session["Extention_No"].ToString()) + "'");               
               string mobile_number = FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master where Agent_Name='" + SqlText(Session["Agent_Name"].ToString()) + "'");

                // The comparison is case-insensitive, so "Manual" also matches; returning here
                // skips both the popup post and the start time set on btnIdle below.
                if (dt_Admin_DID_Master.Rows[0]["CRM_State"].ToString().ToLower() == "manual")
                {
                    return;
                }

                // Uses the Url field, which points at the AgentPopup endpoint; AfterSaveURL
                // declares its own Url.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";

                // Disposing the writer closes the request stream, so the body is complete before
                // GetResponse sends the request.
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    RootObject r1 = new RootObject();

                    r1.SourceNumber = dt.Rows[0]["Phone_No"].ToString();
                    // The agent's contact number from Admin_Agent_Master, not the extension that
                    // AfterSaveURL sends.
                    r1.DestinationNumber = mobile_number;
                    r1.DisplayNumber = dt_Admin_DID_Master.Rows[0]["did_no"].ToString();
                    r1.Status = "answer";
                    r1.Direction = "inbound";
                    r1.CallSessionId = dt_Admin_DID_Master.Rows[0]["Unique_Id"].ToString();
                    r1.CallDuration = "0";
                    // "HH" is a 24-hour clock, so 15:04 is sent as 15:04.
                    r1.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    r1.AgentName = Session["Agent_Name"].ToString(); 


                    string GALSALIXCall = JsonConvert.SerializeObject(r1);

                    streamWriter.Write(GALSALIXCall);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();

                    // If the reply has no LSQCallSessionId key, the tooltip below ends up empty
                    // and AfterSaveURL falls back to the log row's id.
                    responseData deserialized = JsonConvert.DeserializeObject<responseData>(result);

                    // The session id returned by the service is kept in this tooltip. View state
                    // carries it to later postbacks, where it is sent as CallSessionId.
                    btnTime.ToolTip = deserialized.LSQCallSessionId;
                    Response.Write(result.ToString());
                }
            }

            // Start time for the later call-complete post, sent by AfterSaveURL as StartTime; in
            // the AfterSave branch this runs after AfterSaveURL has already used the tooltip.
            btnIdle.ToolTip = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
    }

    /// <summary>
    /// Posts the call-complete record to the LogCallComplete endpoint and writes the raw reply to
    /// the page.
    /// </summary>
    public void AfterSaveURL()
    {
        string Url = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "LogCallComplete/YOUR_API_KEY";

        string strTransfer_RefId = Session["PID"].ToString();
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + strTransfer_RefId + "_Master Where Master_Id='" + SqlText(Request.QueryString["MasterId"].ToString()) + "'");
        // TOP 1 with ORDER BY LOG_ID DESC takes the latest log row for this MasterId.
        DataTable dtLog = FunctionClassObj.GetData("SELECT top 1 * FROM Process_" + strTransfer_RefId + "_Log WHERE Master_Id='" + SqlText(Request.QueryString["MasterId"].ToString()) + "' ORDER BY LOG_ID DESC");
        string RecordingUrl = FunctionClassObj.ExecuteScalarString("SELECT rec_file FROM Process_" + strTransfer_RefId + "_SubLog WHERE crm_unique_id='" + SqlText(dtLog.Rows[0]["crm_unique_id"].ToString()) + "'");
        // On a first load with AfterSave nothing has set the tooltips yet: the call's log row gives
        // its start time and id instead.
        if (btnIdle.ToolTip == "")
        {
            btnIdle.ToolTip = Convert.ToDateTime(dtLog.Rows[0]["Start_Time"]).ToString("yyyy-MM-dd HH:mm:ss");
        }
        if (btnTime.ToolTip == "")
        {
            btnTime.ToolTip = dtLog.Rows[0]["crm_unique_id"].ToString();
        }
    
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
        httpWebRequest.ContentType = "application/x-www-form-urlencoded";
        httpWebRequest.Method = "POST";

        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
        {
            AfterSaveCls r1 = new AfterSaveCls();
            r1.SourceNumber = dt.Rows[0]["Phone_No"].ToString();
            // Unlike the popup post, the destination here is the agent's extension.
            r1.DestinationNumber = Session["Extention_No"].ToString();
            r1.DisplayNumber = dtLog.Rows[0]["did_no"].ToString();
            r1.StartTime = btnIdle.ToolTip;
            r1.EndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The database computes the duration in seconds between the stored start and now, e.g.
            // a start at 10:00:00 and a now of 10:02:30 give 150.
            r1.CallDuration = FunctionClassObj.ExecuteScalarString("SELECT DATEDIFF(SS,'" + SqlText(btnIdle.ToolTip) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            // Status and CallNotes are sent as empty strings.
            r1.Status = "";
            r1.CallNotes = "";
            // The recording file comes from the latest log row's sub-log row.
            r1.ResourceURL = RecordingUrl;
            r1.Direction = "inbound";
            r1.CallSessionId = btnTime.ToolTip;            
            r1.AgentName = Session["Agent_Name"].ToString();

            string GALSALIXCall = JsonConvert.SerializeObject(r1);

            streamWriter.Write(GALSALIXCall);
            streamWriter.Flush();
            streamWriter.Close();
        }
        HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            var result = streamReader.ReadToEnd();

            Response.Write(result.ToString());
        }
    }
    /// <summary>
    /// The tooltips reach this postback through view state, so the start time and session id set at
    /// load are reused here.
    /// </summary>
    protected void btnIdle_Click(object sender, EventArgs e)
    {
        AfterSaveURL();
    }
    /// <summary>
    /// Request body for the call-complete post; its property names become the JSON keys.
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
    /// <summary>
    /// Built when each page instance is created; the setting's value is followed by the AgentPopup
    /// path and key segment.
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "AgentPopup/YOUR_API_KEY";
}
