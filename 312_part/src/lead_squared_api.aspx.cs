/*
 * Reports a call to two configured web endpoints as JSON posts. On a first load with a MasterId,
 * it reads the lead's phone, the agent's extension row and the agent's contact number, then posts
 * a call-start record to the popup URL. It keeps the returned LSQCallSessionId in btnTime's
 * tooltip. With an AfterSave query parameter, or when btnIdle is clicked, AfterSaveURL instead
 * posts a call-complete record built from the newest log row and its recording file. The first
 * path needs Session to hold Extention_No and Agent_Name, and both endpoint responses are echoed
 * into the page output.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.IO;
using System.Data;
using Newtonsoft.Json;

public partial class lead_squared_api : System.Web.UI.Page
{
    /// <summary>
    /// Runs every query on this page through GetData, which returns a table, and
    /// ExecuteScalarString, which returns a single value.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage obj = new MyDataPage();
    /// <summary>
    /// Read once per page instance from appSettings and used only by the call-start post in
    /// Page_Load.
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredPopupUrl"];

    #region "Class "
    /// <summary>
    /// Payload for the call-start post. Its field names become the JSON keys because JsonConvert
    /// serializes the properties as named.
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
    /// Shape of the popup endpoint's reply. Only LSQCallSessionId is read, and it is kept for the
    /// later call-complete post.
    /// </summary>
    public class responseData
    {        
        public string Status { get; set; }
        public string Message { get; set; }
        public string LSQCallSessionId { get; set; }
    }


    /// <summary>
    /// Payload for the call-complete post. It adds EndTime, CallNotes and ResourceURL to the fields
    /// the call-start payload already has.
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
    #endregion

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
    /// becomes O''Neil. A null value throws NullReferenceException.
    /// </summary>
    private static string SqlText(string value)
    {
        return value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            // Without MasterId the method returns here, so neither post is made and the close
            // script at the end is never registered.
            if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
            {
                Response.Write("MasterId Required");
                return;
            }


            if (Request.QueryString["AfterSave"] != null)
            {
                AfterSaveURL();
            }
            else
            {

                // Fixed at 1, so the queries read Process_1_Master, Process_1_Log and
                // Process_1_SubLog.
                string process_id = "1";

                // long.Parse throws FormatException on a non-numeric MasterId. Rows[0] below
                // throws IndexOutOfRangeException when no master row matches.
                DataTable dtmasterr = FunctionClassObj.GetData("SELECT * FROM Process_" + process_id + "_Master Where Master_Id=" + long.Parse(Request.QueryString["MasterId"].ToString()) + "");
                // Maps State to Direction: INCOMING gives Inbound, Outgoing or Manual gives
                // Outbound, and any other value passes through unchanged.
                DataTable dtExtension = FunctionClassObj.GetData("SELECT CASE WHEN State='INCOMING' THEN 'Inbound' WHEN State IN('Outgoing','Manual') THEN 'Outbound' ELSE [State] END Direction,* FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(Session["Extention_No"].ToString()) + "'");
                string AgentContact = FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master where Agent_Name='" + SqlText(Session["Agent_Name"].ToString()) + "'");

                // A manual CRM_State exits Page_Load entirely. No post is made, btnIdle's tooltip
                // stays unset and the close script is not registered.
                if (dtExtension.Rows[0]["CRM_State"].ToString().ToLower() == "manual")
                {                  
                    return;
                }
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {

                    var ContactLead = new RootObject();
                    // On Inbound calls the lead dials the agent. Outbound and any passed-through
                    // State reverse the two numbers.
                    if (dtExtension.Rows[0]["Direction"].ToString() == "Inbound")
                    {
                        ContactLead.SourceNumber = dtmasterr.Rows[0]["Phone_No"].ToString();
                        ContactLead.DestinationNumber = AgentContact;
                    }
                    else
                    {
                        ContactLead.SourceNumber = AgentContact;
                        ContactLead.DestinationNumber = dtmasterr.Rows[0]["Phone_No"].ToString();
                    }
                    ContactLead.DisplayNumber = dtExtension.Rows[0]["did_no"].ToString();
                    // The popup reports an answered call; Direction is the extension's derived
                    // direction (Inbound, Outbound or the raw State), as in the branch above.
                    ContactLead.Status = "answer";
                    ContactLead.Direction = dtExtension.Rows[0]["Direction"].ToString();
                    ContactLead.CallSessionId = dtExtension.Rows[0]["Unique_Id"].ToString();
                    ContactLead.CallDuration = "0";
                    // "HH" is the 24-hour clock, so 14:05 is sent as 14:05.
                    ContactLead.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    ContactLead.AgentName = Session["Agent_Name"].ToString();


                    string json = JsonConvert.SerializeObject(ContactLead);

                    // Writes the outgoing JSON into this page's own output before the remote reply
                    // is appended.
                    Response.Write(json);

                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();

                }
                // HttpWebRequest throws WebException on a non-success status, so the tooltip is
                // then left unset.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();

                    responseData data = JsonConvert.DeserializeObject<responseData>(result);

                    // Stores the remote session id in btnTime's tooltip, which AfterSaveURL
                    // prefers when it is non-empty.
                    btnTime.ToolTip = data.LSQCallSessionId;
                    Response.Write(result.ToString());
                }

            }
            // "hh" is the 12-hour clock with no AM/PM marker, so 14:05 is written as 02:05.
            btnIdle.ToolTip = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
        }

        // Every request that reaches this line, postbacks included, emits a client script that
        // closes the browser window.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Uses the same format as Page_Load, for example "05 March , 2024 02 : 07 : 09 PM".
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");

    }
    public void AfterSaveURL()
    {
        string callSaveUrl = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredCallCompleteUrl"];
        string process_id = "1";

        DataTable dtmasterr = FunctionClassObj.GetData("SELECT * FROM Process_" + process_id + "_Master Where Master_Id=" + long.Parse(Request.QueryString["MasterId"].ToString()) + "");

        // Takes the newest log row by LOG_ID whose Master_Id equals the logId query value. Dur is
        // the seconds from Start_Time to End_Time, so 10:00:00 to 10:02:30 gives 150, and it is 0
        // when either time is null.
        DataTable dtlogg = FunctionClassObj.GetData("SELECT top 1 *,CASE WHEN CallType='Received' THEN 'Inbound' ELSE 'Outbound' End Direction,CASE WHEN Call_Connected=1 THEN 'Answered' else 'Missed'  end call_status,ISNULL(DATEDIFF(SECOND,Start_Time,End_Time),0) Dur FROM Process_" + process_id + "_Log WHERE Master_Id='" + SqlText(Request.QueryString["logId"].ToString()) + "' ORDER BY LOG_ID DESC");

        // The recording is found through the log row's crm_unique_id. A missing logId or an empty
        // log result throws before this line.
        string Callrecord = FunctionClassObj.ExecuteScalarString("SELECT rec_file FROM Process_" + process_id + "_SubLog WHERE crm_unique_id='" + SqlText(dtlogg.Rows[0]["crm_unique_id"].ToString()) + "'");
        string AgentContact = FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master where Agent_Name='" + SqlText(dtlogg.Rows[0]["Agent_Name"].ToString()) + "'");

        var httpWebRequest = (HttpWebRequest)WebRequest.Create(callSaveUrl);
        httpWebRequest.ContentType = "application/x-www-form-urlencoded";
        httpWebRequest.Method = "POST";

        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
        {

            var ContactLead = new AfterSaveCls();
            // Uses the same number swap as the call-start post, but takes Direction from the log's
            // CallType: Received gives Inbound and any other value gives Outbound.
            if (dtlogg.Rows[0]["Direction"].ToString() == "Inbound")
            {
                ContactLead.SourceNumber = dtmasterr.Rows[0]["Phone_No"].ToString();
                ContactLead.DestinationNumber = AgentContact;
            }
            else
            {
                ContactLead.SourceNumber = AgentContact;
                ContactLead.DestinationNumber = dtmasterr.Rows[0]["Phone_No"].ToString();
            }
            ContactLead.DisplayNumber = dtlogg.Rows[0]["did_no"].ToString();
            ContactLead.StartTime = dtlogg.Rows[0]["Start_time"].ToString();
            ContactLead.EndTime = dtlogg.Rows[0]["End_Time"].ToString();
            ContactLead.CallDuration = dtlogg.Rows[0]["Dur"].ToString();
            // Answered when Call_Connected is 1, and Missed otherwise, including when it is null.
            ContactLead.Status = dtlogg.Rows[0]["Call_status"].ToString();
            ContactLead.CallNotes = "";
            // Appends the recording file name from the SubLog row to a fixed monitor path.
            ContactLead.ResourceURL = "http://203.0.113.10/monitor/" + Callrecord;
            ContactLead.Direction = dtlogg.Rows[0]["Direction"].ToString();
            // The session id comes from btnTime's tooltip, which Page_Load fills from the popup
            // response's LSQCallSessionId. It is only present when this runs on a postback of the
            // same page (btnIdle); on the AfterSave query-string path Page_Load never sets it, so
            // the call's own id from the log row is sent there.
            ContactLead.CallSessionId = btnTime.ToolTip != "" ? btnTime.ToolTip : dtlogg.Rows[0]["crm_unique_id"].ToString();
            ContactLead.AgentName = dtlogg.Rows[0]["Agent_Name"].ToString();

            string json = JsonConvert.SerializeObject(ContactLead);
            streamWriter.Write(json);
            streamWriter.Flush();
            streamWriter.Close();


        }
        var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            var result = streamReader.ReadToEnd();
            // Only the remote reply is echoed here. Unlike the call-start path, the sent JSON is
            // not written to the page.
            Response.Write(result.ToString());
        } 
    }

    protected void btnIdle_Click(object sender, EventArgs e)
    {
        AfterSaveURL();
    }
}
