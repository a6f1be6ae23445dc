/*
 * On first load, builds a call event for the signed-in agent, posts it as JSON to a webhook URL
 * read from configuration, and writes the webhook's reply into the page. The agent's contact
 * details come from one query keyed on the session agent name. When the query string RequestFrom
 * is "Iframe", an ONCALL event is filled from session values and query-string caller fields.
 * Otherwise a HANGUP event is filled from the master record, its newest log row and any matching
 * recording row. An exception is written as "Error:" plus its message, and for non-Iframe requests
 * a window-closing script is registered whatever the outcome.
 */
using System;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Data;
using System.IO;
using Newtonsoft.Json;

public partial class MINOTIA : Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string Url = System.Configuration.ConfigurationManager.AppSettings["MinotiaWebhookUrl"];
    string Token = "123-456-789";
    string RequestFrom = "";
    /// <summary>
    /// PID is spliced into the table names, so the hangup branch reads PROCESS_ + PID + _Master and
    /// PROCESS_ + PID + _Log.
    /// </summary>
    string PID = "34";
    /// <summary>
    /// RecFile stays empty unless a CDR row matches the call's CRM id.
    /// </summary>
    string RecFile = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The webhook fires only on the initial request, not on postbacks of the same page.
        if (!IsPostBack)
        {
            try
            {
                RequestFrom = Request.QueryString["RequestFrom"];

                // Single quotes in the agent name are doubled so the name stays inside the SQL
                // literal. Both branches read Rows[0], so an agent with no row raises an exception
                // and ends in the catch block.
                DataTable dtAgentDetails = FunctionClassObj.GetData("select Agent_Name,Contact_No,Agent_Desc,Emp_Code from Admin_Agent_Master Where Agent_Name='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");



                Req Req1 = new Req();
                if(RequestFrom=="Iframe")
                {
                    Req1.AuthToken = Token;
                    Req1.CallType = "ONCALL";
                    Req1.callid = Session["CRM_UNIQUE_ID"].ToString();
                    Req1.callfrom = Session["Phone_No"].ToString();
                    // The session start time is parsed and reformatted as yyyy-MM-dd HH:mm:ss, so
                    // single-digit months, days or hours are zero-padded to two digits.
                    Req1.starttime = Convert.ToDateTime(Session["Start_Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    Req1.calid = "45";
                    Req1.source = "Internal";
                    Req1.callername = Request.QueryString["callername"];
                    Req1.remark = "";
                    Req1.calleremail = Request.QueryString["calleremail"];
                    Req1.empnumber = dtAgentDetails.Rows[0]["Contact_No"].ToString();

                    // An ongoing call has no end time or recording yet, so both fields are sent
                    // empty.
                    Req1.endtime = "";
                    Req1.eid = dtAgentDetails.Rows[0]["Agent_Name"].ToString();
                    Req1.empid = dtAgentDetails.Rows[0]["Emp_Code"].ToString();
                    Req1.empemail = dtAgentDetails.Rows[0]["Agent_desc"].ToString();
                    Req1.FileName = "";
                }
                else
                {
                    long MasterId;
                    // TryParse leaves MasterId at 0 when the parameter is missing or not a number,
                    // and the queries then look for Master_Id 0.
                    long.TryParse(Request.QueryString["MasterId"], out MasterId);
                    DataTable dtDetails = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + PID + "_Master Where Master_Id=" + MasterId);
                    // TOP 1 with ORDER BY Start_Time DESC picks the most recent log entry for the
                    // record. Its CRM id, times and remarks describe the call being closed.
                    DataTable dtDetailsMasterId = FunctionClassObj.GetData("SELECT TOP 1 * FROM PROCESS_" + PID + "_Log Where Master_Id=" + MasterId + " ORDER BY Start_Time DESC");

                    DataTable dtRecFile = FunctionClassObj.GetData("SELECT rec_file FROM CDR WHERE cCrm_unique_ID='" + dtDetailsMasterId.Rows[0]["CRM_Unique_id"].ToString().Replace("'", "''") + "'");
                    // A missing recording is not treated as an error; FileName is then sent empty.
                    if (dtRecFile.Rows.Count > 0)
                    {
                        RecFile = dtRecFile.Rows[0]["Rec_file"].ToString();
                    }

                    Req1.AuthToken = Token;
                    Req1.CallType = "HANGUP";
                    Req1.callid = dtDetailsMasterId.Rows[0]["CRM_Unique_Id"].ToString();
                    Req1.callfrom = dtDetails.Rows[0]["Phone_no"].ToString();
                    Req1.starttime = Convert.ToDateTime(dtDetailsMasterId.Rows[0]["Start_time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    Req1.calid = "45";
                    Req1.source = "Internal";
                    Req1.callername = dtDetails.Rows[0]["name"].ToString();
                    Req1.remark = dtDetailsMasterId.Rows[0]["remarks"].ToString();
                    Req1.calleremail = dtDetails.Rows[0]["Email"].ToString();
                    Req1.empnumber = dtAgentDetails.Rows[0]["Contact_No"].ToString();

                    Req1.endtime = Convert.ToDateTime(dtDetailsMasterId.Rows[0]["End_time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    Req1.eid = dtAgentDetails.Rows[0]["Agent_Name"].ToString();
                    Req1.empid = dtAgentDetails.Rows[0]["Emp_Code"].ToString();
                    Req1.empemail = dtAgentDetails.Rows[0]["Agent_desc"].ToString();
                    Req1.FileName = RecFile;
                }

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // The body must be fully written and the writer closed before GetResponse, which
                // completes the request.
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    string json = JsonConvert.SerializeObject(Req1);
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                // GetResponse throws a WebException for error status codes, which sends control to
                // the catch block.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var returnData = streamReader.ReadToEnd();
                    Response.Write(returnData.ToString());
                }
             
            }
            catch (Exception ex)
            {

                Response.Write("Error:"+ex.Message);
            }
            finally
            {
                // Finally runs after both success and error, so a popup window closes even after
                // an error message is written. An iframe-hosted page is left open.
                if (RequestFrom != "Iframe")
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                }
            }
        }
    }
    /// <summary>
    /// Property names are serialized unchanged as JSON keys, so renaming or recasing any of them
    /// changes the payload the webhook receives.
    /// </summary>
    public class Req
    {
        public string AuthToken { get; set; }
        public string CallType { get; set; }
        public string callid { get; set; }
        public string callfrom { get; set; }
        public string starttime { get; set; }
        public string calid { get; set; }
        public string source { get; set; }
        public string callername { get; set; }
        public string calleremail { get; set; }
        public string remark { get; set; }
        public string empnumber { get; set; }
        public string endtime { get; set; }
        public string eid { get; set; }
        public string empid { get; set; }
        public string empemail { get; set; }
        public string FileName { get; set; }
    }
}
