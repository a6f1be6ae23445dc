/*
 * Holds the request and response shapes for the page's API actions, most of them carrying an
 * action name and a refno, plus one background routine that places a progressive call. TestData
 * waits, then reads the agent's extension and the campaign's dial mode. For an idle agent in
 * progressive mode with manual mode off, it takes a callback lead, or else a progressive lead. It
 * records the call on the extension through UpdateCRMState and an update to
 * Admin_Extention_Master, then sends a GET to the configured call-status page. SQL text is built
 * by string concatenation, with SqlText escaping each embedded value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Threading.Tasks;

public partial class API_PAGE1 : API_PAGE, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// conf_no_list is a single string, not a collection, so any list it holds has to be split by
    /// the code that reads it.
    /// </summary>
    public class CLS_get_CONF
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string conf_no_list { get; set; }
        public string refno { get; set; }
        public string agent_id { get; set; }
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null gives an empty string, so a missing value becomes '' in the query instead of
    /// throwing.
    /// </summary>
    private static string SqlText(object value)
    {
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Runs after a fixed delay and only acts when the agent is in progressive mode, not in manual
    /// mode and idle, so a call is placed only for an agent who is free. Any exception, including a
    /// failed lookup or HTTP call, is written to API_LOG with the agent's name.
    /// </summary>
    private async Task TestData(string PID, string CID, string AgentName)
    {
        try
        {
            // Ten seconds (10000 ms) pass before any lookup, so the agent's state is read as it
            // stands after the delay, not as it was when the routine started.
            await Task.Delay(10000);
            string Status = string.Empty;
            // A local-time stamp made of year, month and day, a dash, hours, minutes and seconds,
            // a dash, then four fractional-second digits; two routines reaching this line within
            // the same ten-thousandth of a second get the same CallId.
            string CallId = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
            // The agent is matched by name only; if several rows match, only Rows[0] is used
            // below, and no row means the routine ends without logging anything.
            DataTable agent_Details = FunctionClassObj.GetData("Select Extention_No,Agent_Name,pid,AEM.Campaign_Id,CM.Dial_Mode,State,CRM_State,Manual_On from Admin_Extention_Master AEM join Campaign_Master CM on AEM.Campaign_Id=CM.Campaign_Id where Agent_Name='" + SqlText(AgentName) + "'");
            if (agent_Details.Rows.Count > 0)
            {
                // Convert.ToBoolean throws on anything other than "True"/"False" text, including a
                // null column, and the outer catch then ends the routine and logs the error.
                if (agent_Details.Rows[0]["Dial_Mode"].ToString() == "Progressive" && Convert.ToBoolean(agent_Details.Rows[0]["Manual_On"].ToString()) == false)
                {
                    // The comparison is exact and case-sensitive, so any state text other than
                    // "Idle" skips the call.
                    if (agent_Details.Rows[0]["CRM_State"].ToString() == "Idle")
                    {
                        DataTable NextLead = new DataTable();
                        NextLead = FunctionClassObj.GetData("exec getCallBack '" + SqlText(PID) + "','" + SqlText(CID) + "','" + SqlText(AgentName) + "'");
                        // Callback leads take precedence, so the progressive procedure runs only
                        // when getCallBack returns no rows.
                        if (NextLead.Rows.Count <= 0)
                        {
                            NextLead = FunctionClassObj.GetData("exec [getProgressiveData] '" + SqlText(PID) + "','" + SqlText(CID) + "','" + SqlText(AgentName) + "'");
                        }
                        // Only the first row of whichever result set was chosen is used; with no
                        // lead at all, nothing is updated and nothing is logged.
                        if (NextLead.Rows.Count > 0)
                        {
                            // This runs before the extension update and the HTTP request, and no
                            // transaction wraps the steps, so it stays executed even if a later
                            // step throws.
                            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + SqlText(agent_Details.Rows[0]["Extention_No"]) + "','" + SqlText(NextLead.Rows[0]["Phone_No"]) + "','" + CallId.Replace("'", "''") + "','','" + SqlText(PID) + "','" + SqlText(CID) + "','',0,'OUT'");
                            // The unique id is PID followed by the database server's current time
                            // in style 121 (yyyy-mm-dd hh:mi:ss.mmm) with the space removed. That
                            // time is fetched in a separate query before the update runs.
                            FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + SqlText(PID) + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')") + "',SAN_Master_Id='" + SqlText(NextLead.Rows[0]["Master_Id"]) + "' WHERE Extention_No='" + SqlText(agent_Details.Rows[0]["Extention_No"]) + "'");
                            // The configured URL must end where the extension value belongs, since
                            // the extension is appended directly and only "&Mob=" is added after
                            // it; a missing setting throws here into the outer catch.
                            string url = ConfigurationManager.AppSettings["CallStatusPage"].ToString();
                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + agent_Details.Rows[0]["Extention_No"].ToString() + "&Mob=" + NextLead.Rows[0]["Phone_No"].ToString());
                            request.Method = "GET";
                            // GetResponse throws WebException for an error status or a failed
                            // connection, which lands in the catch; a successful response is
                            // disposed without its body being read.
                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            {
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, not the stack trace, with the agent name and
            // MyIpaddress as context.
            API_LOG("TestData", AgentName, ex.Message, MyIpaddress, "TestData");
        }
    }



    /// <summary>
    /// The explicit backing fields behave the same as the auto-property used for refno; both styles
    /// appear across these classes.
    /// </summary>
    public class CLS_get_HOLD_UNHOLD
    {
        string _action; string _user_id;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        public string refno { get; set; }
    }
    public class CLS_get_Lead_Reassign
    {
        string _action; string _agent_id; string _Lead_id;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string agent_id
        {
            get { return _agent_id; }
            set { _agent_id = value; }
        }

        public string Lead_id
        {
            get { return _Lead_id; }
            set { _Lead_id = value; }
        }
        public string refno { get; set; }
    }
    public class CLS_get_CallStatus
    {
        string _action; string _mobNo;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string mobNo
        {
            get { return _mobNo; }
            set { _mobNo = value; }
        }
        public string refno { get; set; }
    }
    public class CLS_get_Login_Other
    {
        string _action; string _user;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string user
        {
            get { return _user; }
            set { _user = value; }
        }
        public string refno { get; set; }
        public string new_process_name { get; set; }
    }
    public class CLS_get_Login_Other_N
    {
        string _action; string _user;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string user
        {
            get { return _user; }
            set { _user = value; }
        }
        public string refno { get; set; }
        public string new_process_name { get; set; }
        public string station { get; set; }
    }
    /// <summary>
    /// Process has a capital P here while CLS_get_RemoteLogin uses lowercase process.
    /// Newtonsoft.Json's default reading matches names regardless of case, but names written out
    /// keep their casing.
    /// </summary>
    public class CLS_get_Act_Deact_Leads
    {
        string _action; string _operation; string _batch_id;string _Process;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
        public string batch_id
        {
            get { return _batch_id; }
            set { _batch_id = value; }
        }
        public string Process
        {
            get { return _Process; }
            set { _Process = value; }
        }
        public string refno { get; set; }
    }
    /// <summary>
    /// CLS_get_BatchID_Status and CLS_get_BatchIDCount have the same four properties, so the same
    /// payload fits either one.
    /// </summary>
    public class CLS_get_BatchID_Status
    {
        public string action { get; set;}
        public string batch_id { get; set; }
        public string Process { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_BatchIDCount
    {
        public string action { get; set; }
        public string batch_id { get; set; }
        public string Process { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Carries login details along with user_type, process and station; every field here, refno
    /// included, is a string, so any numeric or typed value arrives as text.
    /// </summary>
    public class CLS_get_RemoteLogin
    {
        string _action; string _username; string _password;string _user_type;string _process; string _station;
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }

        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string user_type
        {
            get { return _user_type; }
            set { _user_type = value; }
        }
        public string process
        {
            get { return _process; }
            set { _process = value; }
        }
        public string station
        {
            get { return _station; }
            set { _station = value; }
        }
        public string refno { get; set; }
    }
    public class CLS_get__Agentleadstatus
    {
        public string action { get; set; }
        public string agent_id{ get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_ManualModeonOff
    {
        public string action { get; set; }
        public string Empcode { get; set; }
        public string Mode { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_Agent_Sts_CampWise
    {
        public string action { get; set; }
        public string Campaign_ID { get; set; }
        public string agent_Name { get; set; }
        public string refno { get; set; }
    }

    public class clsListOfExtentions
    {
        public string Order { get; set; }
        public string refno { get; set; }
    }

    public class ResponseMessage
    {
        public string result { get; set; }
    }

    /// <summary>
    /// Property names mix lower and upper case, and Newtonsoft.Json with default settings writes
    /// them as keys exactly as spelled here.
    /// </summary>
    public class ResponseClass
    {
        public string action { get; set; }
        public string STATUS { get; set; }
        public string MESSAGE { get; set; }
        public string PHONE_NUMBER { get; set; }

        public string PROCESS { get; set; }
        public string LEAD_ID { get; set; }
        public string refno { get; set; }
    }


    public class APIRecord
    {
        public string LEAP_AUTH_ID { get; set; }
        public string GLUSR_USR_ID { get; set; }
        public string Primary_Mobile { get; set; }
    }

    public class clsResponse
    {
        public string response { get; set; }
        public string LEAP_AUTH_ID { get; set; }
    }

    /// <summary>
    /// Authids is a real list, unlike conf_no_list above; it is null when never set, so code
    /// reading it has to check before iterating.
    /// </summary>
    public class reqClass
    {
        public List<string> Authids { get; set; }
        public string refno { get; set; }
        public string action { get; set; }
    }

    /// <summary>
    /// Each entry pairs an Authid with a Disposition, a CallTime and a MobileNo, all strings, so
    /// CallTime carries no date type or format rule here.
    /// </summary>
    public class resClass
    {
        public string Authid { get; set; }
        public string Disposition { get; set; }
        public string CallTime { get; set; }
        public string MobileNo { get; set; }
    }


    /// <summary>
    /// Follows the same action and refno pattern as the other request classes, keyed by user.
    /// </summary>
    public class clsCheckAgentStatus
    {
        public string user { get; set; }
        public string refno { get; set; }
        public string action { get; set; }
    }
}
