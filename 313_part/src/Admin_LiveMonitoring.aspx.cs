/*
 * Serves a live call-centre monitoring page: on first load it resolves the caller's extension from
 * the client address, checks page rights and fills the process list. After that, client script
 * polls the static web methods with the chosen process or campaign ids to get agent, queue,
 * disposition, call-detail, DID and handle-time figures as JSON. The same methods let a supervisor
 * send notifications, force agent logouts or pause extensions. The web methods read the session
 * that Page_Load fills, with "UserId"/"UserID" and "ipExt" set before polling begins, and they
 * build their SQL from ids passed through JoinIds.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Web.Services;
using System.Diagnostics;
using System.Threading;
using Microsoft.VisualBasic.Devices;

public partial class Admin_LiveMonitoring : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.WebControls.HiddenField hidTimeout;
    protected global::System.Web.UI.WebControls.HiddenField CanLogout;
    /// <summary>
    /// Set on first load to the text "true" or "false" from the UsingSignalr app setting, so client
    /// script can read it.
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField EnableSignalr;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.Label lblCampaign_Id;
    protected global::System.Web.UI.WebControls.ListBox Process_Name;
    protected global::System.Web.UI.WebControls.ListBox Campaign_Name;
    protected global::System.Web.UI.WebControls.DropDownList ddlagent;
    protected global::System.Web.UI.WebControls.TextBox txtnotification;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Typed view of the request's profile, cast from Context.Profile on every access.
    /// </summary>
    protected new virtual global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Typed view of the running application instance, cast from Context.ApplicationInstance on
    /// every access.
    /// </summary>
    protected virtual global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }


    /// <summary>
    /// Runs each id through SafeId and drops any result equal to "", then joins the rest with
    /// commas for use inside SQL IN lists and procedure arguments; an empty or fully dropped array
    /// yields "".
    /// </summary>
    private static string JoinIds(string[] ids)
    {
        return string.Join(",", ids.Select(SafeId).Where(id => id != ""));
    }

    /// <summary>
    /// Work is done only on the first GET; postbacks keep the bound lists and hidden values from
    /// view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The extension is looked up by client address first in Admin_Extention_Master and, if
            // that returns "", in Computer_Master; GetAgentStatusCampaignWise later reads this
            // session value.
            Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            if (Session["ipExt"].ToString() == "")
            {
                Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            }

            if (ConfigurationManager.AppSettings["UsingSignalr"] != null && ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
            {
                EnableSignalr.Value = "true";
            }
            else
            {
                EnableSignalr.Value = "false";
            }
            if (Session["UserId"] == null)
            {
                // Redirect with false does not end the response, so the CanLogout lookup below
                // still runs, with an empty user id when the session has none.
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
            }
            else
            {
                // Fills the add, edit and delete right labels for this page, keyed by the file
                // name and bare name of the requested path.
                IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                // Lists only open, non-backend processes the user has View_Process rights on,
                // ordered by name.
                BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            }
            // ISNULL makes the value "0" when the flag is null, so client script always gets a
            // value in the hidden field.
            CanLogout.Value = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserId"]) + "'");
        }
    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The list starts with "0" so the IN clause is never empty: with no selection it is IN
        // (0); selecting processes 3 and 7 gives "0,3,7".
        string ProcessId = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
            {
                ProcessId = ProcessId + "," + Process_Name.Items[i].Value;
            }
        }
        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ProcessId + ") ORDER BY Campaign_Name");
        // Selects the first campaign after the rebind.
        Campaign_Name.SelectedIndex = 0;
    }
    /// <summary>
    /// Binds the list with the first result column as value and the second as text; with no rows
    /// the list is left empty and DataBind is not called.
    /// </summary>
    public void BindListBox(ref ListBox templist, string sql)
    {
        templist.Items.Clear();
        DataTable dtobj = FunctionClassObj.GetData(sql);
        templist.DataSource = dtobj;
        if (dtobj.Rows.Count > 0)
        {
            templist.DataValueField = dtobj.Columns[0].ToString();
            templist.DataTextField = dtobj.Columns[1].ToString();
            templist.DataBind();
        }
        else
        {
            templist.Items.Clear();
        }
    }
    [WebMethod(EnableSession = true)]
    public static string GetAgentStatusCampaignWise(string[] CampaignIds, string status)
    {
        DataTable dtagentsts = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (CampaignIds != null)
        {
            if (status == "ProcessWise")
            {
                // Both branches pass the same four arguments: the joined ids, the session user, an
                // empty string and the session extension; "ProcessWise" only selects the other
                // procedure.
                dtagentsts = web.GetData("EXEC sp_GetAgentStatusProcessWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            else
            {
                dtagentsts = web.GetData("EXEC sp_GetAgentStatusCampaignWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            return JsonConvert.SerializeObject(dtagentsts);
        }
        else
            return "";

    }

    [WebMethod(EnableSession = true)]
    public static string GetCampaigns(string[] ProcessName)
    {
        DataTable dtCampaign = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (ProcessName != null)
        {
            // User id "1" sees every active campaign in the chosen processes; any other user only
            // sees campaigns granted with View_Campaign=1 in CAMPAIGN_RIGHTS.
            if (HttpContext.Current.Session["UserId"].ToString() == "1")
            {
                dtCampaign = web.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Status ='True' AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");
            }
            else
            {
                dtCampaign = web.GetData("SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + HttpContext.Current.Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");
            }
            return JsonConvert.SerializeObject(dtCampaign);
        }
        else
            return "";
    }

    /// <summary>
    /// Passing true sets EnableSession, as in the other web methods.
    /// </summary>
    [WebMethod(true)]
    public static string GetAcdStatus(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        DataTable dtqueue = new DataTable(); ;
        DataTable dtda1 = new DataTable();
        DataTable dtresult = new DataTable();
        DataTable dtResult2 = new DataTable();
        FunciotnClass web = new FunciotnClass();
        string command = "";
        if (campaignIds != null)
        {
            // Campaign data lives in per-process tables, so the distinct process ids of the chosen
            // campaigns are needed to name them.
            string query1 = "SELECT DISTINCT Process_Id FROM Campaign_master WHERE Campaign_Id IN (" + JoinIds(campaignIds) + ")";
            DataTable dtProcessIds = web.GetData(query1);
            string query = "";
            // Builds one SELECT per process, chained with UNION ALL. For processes 2 and 5 it
            // reads Campaign_2_Mapping with File_2_Master, then Campaign_5_Mapping with
            // File_5_Master, counting undialed rows in active files per campaign. Fresh counts
            // rows with no Call_Again_Time or zero attempts; CallBack counts rows with both.
            for (int i = 0; i < dtProcessIds.Rows.Count; i++)
            {
                if (i == 0)
                {
                    query = "SELECT SUM(CASE WHEN Call_Again_Time IS NULL OR No_Of_Attempts=0 THEN 1 ELSE 0 END) Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM Campaign_" + dtProcessIds.Rows[i][0].ToString() + "_Mapping  join File_" + dtProcessIds.Rows[i][0].ToString() + "_Master on File_" + dtProcessIds.Rows[i][0].ToString() + "_Master.File_Id = Campaign_" + dtProcessIds.Rows[i][0].ToString() + "_Mapping.File_Id where File_" + dtProcessIds.Rows[i][0].ToString() + "_Master.isActive = 1 and Dialed = 0 GROUP BY Campaign_Id";
                }
                else
                {
                    query = query + " UNION ALL  SELECT SUM(CASE WHEN Call_Again_Time IS NULL OR No_Of_Attempts=0 THEN 1 ELSE 0 END) Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM Campaign_" + dtProcessIds.Rows[i][0].ToString() + "_Mapping  join File_" + dtProcessIds.Rows[i][0].ToString() + "_Master on File_" + dtProcessIds.Rows[i][0].ToString() + "_Master.File_Id = Campaign_" + dtProcessIds.Rows[i][0].ToString() + "_Mapping.File_Id where File_" + dtProcessIds.Rows[i][0].ToString() + "_Master.isActive = 1 and Dialed = 0 GROUP BY Campaign_Id";
                }
            }
            // With no matching processes the query stays "" and dtResult2 stays an empty table, so
            // the per-row lookup below finds nothing.
            if (query != "")
            {
                dtResult2 = web.GetData(query);
            }

            // One row per ACD code and campaign, with agent counts by state. busy counts agents
            // not idle, on break, ringing or on an incoming or outgoing call, so on-hold and
            // wrap-up agents also fall in it. queue, Queue_Time, CallBack and Fresh start as 0
            // placeholders that are filled below.
            dt = web.GetData("SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,SUM(CASE WHEN CRM_State='Wrapup' THEN 1 ELSE 0 END) Wrapup,0 queue,0.00 Queue_Time,0 CallBack,0 Fresh,Campaign_Master.Campaign_Id FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + JoinIds(campaignIds) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Campaign_Master.Campaign_Id ");

            // queue_t is the wait since queue_wait in minutes to two decimals, e.g. 150 seconds
            // gives 2.50; it is 0 when nothing waits.
            command = "SELECT ACD_CODE ACDCode, ISNULL(queue_call,0)queue,CONVERT(DECIMAL(5,2),ISNULL(DATEDIFF(SS,queue_wait,GETDATE())/60.00,0)) queue_t  FROM Campaign_Master  WHERE acd_code != '' AND Campaign_id IN(" + JoinIds(campaignIds) + ")  ";
            dtda1 = web.GetData(command + " ORDER BY ACD_Code");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The first row with the same ACD code supplies the queue count and wait time;
                    // rows with no match keep their zero placeholders.
                    dtqueue = web.FilterRecords(dtda1, "ACDCode='" + dt.Rows[i]["ACDCode"].ToString() + "'");
                    if (dtqueue.Rows.Count > 0)
                    {
                        dt.Rows[i]["queue"] = dtqueue.Rows[0]["queue"].ToString();
                        dt.AcceptChanges();
                        // The column is named "queue_time" here, while the query created
                        // "Queue_Time"; DataTable column lookup falls back to a case-insensitive
                        // match.
                        dt.Rows[i]["queue_time"] = dtqueue.Rows[0]["queue_t"].ToString();
                        dt.AcceptChanges();
                    }
                    // Fresh and CallBack come from the union result, matched by campaign id.
                    dtresult = web.FilterRecords(dtResult2, "Campaign_ID=" + dt.Rows[i]["Campaign_ID"].ToString());
                    if (dtresult.Rows.Count > 0)
                    {
                        dt.Rows[i]["Fresh"] = dtresult.Rows[0]["Fresh"].ToString();
                        dt.AcceptChanges();
                        dt.Rows[i]["CallBack"] = dtresult.Rows[0]["CallBack"].ToString();
                        dt.AcceptChanges();
                    }
                }
            }


            return JsonConvert.SerializeObject(dt);
        }
        else
            return "";
    }


    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(string[] ProcessName, string[] CampaignIds)
    {
        DataTable dtagentsts = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (ProcessName != null)
        {
            // Calls the procedure once per process id with the same campaign list, and Merge
            // appends each result to one table.
            for (int i = 0; i < ProcessName.Length; i++)
            {
                dtagentsts.Merge(web.GetData("sp_GetDispositionStatus " + SafeId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return JsonConvert.SerializeObject(dtagentsts); ;
        }
        else
            return "";

    }

    [WebMethod(EnableSession = true)]
    public static string GetCDRData(string[] CampaignIds)
    {
        DataTable dtCampaign = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (CampaignIds != null)
        {
            string strprocessId = JoinIds(CampaignIds);


            // Gathers the non-empty ACD codes of the chosen campaigns into a quoted list such as
            // 'A','B'; DefaultIfEmpty yields '' when there are none.
            string ACDCode = string.Concat("'", web.GetData("SELECT ACD_Code FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.Pid WHERE ACD_Code!='' AND ACD_Code IS NOT NULL AND  Campaign_Id IN (" + strprocessId + ")").AsEnumerable().Select(row => row["ACD_Code"].ToString()).DefaultIfEmpty("").Aggregate((s1, s2) => s1 + "','" + s2), "'");
            // The joined campaign ids are passed as the procedure's single argument.
            dtCampaign = web.GetData("sp_GetCDRData '" + strprocessId + "'");
            return JsonConvert.SerializeObject(dtCampaign);
        }
        else
            return "";

    }

    [WebMethod(EnableSession = true)]
    public static string GetCallingData(string[] CampaignIds, string[] ProcessName)
    {
        DataTable dtcalltime = new DataTable();
        FunciotnClass web = new FunciotnClass();
        // Both arrays are needed; the procedure runs once per process id, and the results are
        // merged as in GetDispositionStatus.
        if (CampaignIds != null && ProcessName != null)
        {
            for (int i = 0; i < ProcessName.Length; i++)
            {
                dtcalltime.Merge(web.GetData("EXEC sp_GetCallingData " + SafeId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return JsonConvert.SerializeObject(dtcalltime);
        }
        else
            return "";

    }

    [WebMethod(EnableSession = true)]
    public static string GetAHTASA(string[] CampaignIds)
    {
        DataTable dtCampaign = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (CampaignIds != null)
        {
            // The procedure receives a SQL condition fragment on AMS_LOG.Campaign_ID instead of
            // plain ids.
            dtCampaign = web.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + JoinIds(CampaignIds) + ")'");
            return JsonConvert.SerializeObject(dtCampaign);
        }
        else
            return "";
    }
    [WebMethod(EnableSession = true)]
    public static string GetDID(string[] campaignIds)
    {
        DataTable dtdid = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (campaignIds != null)
        {
            // Groups live trunk rows by DID for the chosen campaigns. The left join keeps DIDs
            // without a DID_MASTER entry, with name ''. oncall counts rows with a non-empty agent
            // name, and queue sums the per-row queue flag.
            dtdid = web.GetData("SELECT TRUNK_STATUS.did_no,ISNULL(DID_Name,'')did_name,Count(*) totalcall,SUM(CONVERT(Smallint,queue)) queue,sum(CASE WHEN Agent_Name!='' THEN 1 ELSE 0 END) oncall  FROM TRUNK_STATUS LEFT JOIN DID_MASTER ON DID_MASTER.DID_No = TRUNK_STATUS.DID_No WHERE TRUNK_STATUS.did_no != '' AND Campaign_id IN(" + JoinIds(campaignIds) + ") GROUP BY TRUNK_STATUS.did_no, DID_name");
            return JsonConvert.SerializeObject(dtdid);
        }
        else
            return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAgents(string[] CampaignIds)
    {
        DataTable dtagents = new DataTable();
        FunciotnClass web = new FunciotnClass();
        if (CampaignIds != null)
        {
            // Calls the campaign-wise status procedure with only ids and user, then keeps distinct
            // AgentName values to fill the agent picker.
            dtagents = web.GetData("EXEC sp_GetAgentStatusCampaignWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "'");
            DataTable dtResult = dtagents.DefaultView.ToTable(/*distinct*/true, "AgentName");
            return JsonConvert.SerializeObject(dtResult);
        }
        else
            return "";
    }
    [WebMethod(EnableSession = true)]
    public static String SendNotification(string AgentName, string notification, string[] CampaignIds)
    {
        DataTable dtResult = new DataTable();
        FunciotnClass web = new FunciotnClass();
        MyDataPage objpage = new MyDataPage();

        // Without a logged-in user nothing is written and "FAIL" is returned.
        if (HttpContext.Current.Session["UserId"] == null)
            return "FAIL";

        if (AgentName != null)
        {

            int result = 0;
            // "All" writes the notification to every extension row of the chosen campaigns; any
            // other value targets rows with that agent name. The N prefix keeps the text as a
            // Unicode literal, and apostrophes are removed from the text before it is stored or
            // logged.
            if (AgentName == "All")
            {
                result = web.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Campaign_Id IN(" + JoinIds(CampaignIds) + ")");
                objpage.AddUserLog("Notification:" + notification.Replace("'", "") + " Campaign:" + string.Join(",", CampaignIds));
            }
            else
            {
                result = web.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                objpage.AddUserLog("Notification:" + notification.Replace("'", "") + " Agent:" + AgentName.Replace("'", ""));
            }

            // "SUCCESS" only when at least one row was updated, e.g. an unknown agent name updates
            // zero rows and returns "FAIL".
            if (result > 0)
                return "SUCCESS";
            else
                return "FAIL";
        }
        else
            return "FAIL";
    }
    [WebMethod(EnableSession = true)]
    public static String Logout(string AgentName, string[] CampaignIds)
    {
        DataTable dtResult = new DataTable();
        FunciotnClass web = new FunciotnClass();
        MyDataPage objpage = new MyDataPage();

        if (HttpContext.Current.Session["UserId"] == null)
            return "FAIL";

        if (AgentName != null)
        {
            // "Logout All" sets CRM_State to 'AdminLogout' for agents in the chosen campaigns. A
            // team leader (IsTeamLeader = 1) only reaches agents whose Team_Leader_Id is their own
            // user id; any other user reaches all of them.
            if (AgentName == "Logout All")
            {
                int TeamLeader = web.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + web.StringToInt(HttpContext.Current.Session["UserID"].ToString()));
                if (TeamLeader == 1)
                {
                    web.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + JoinIds(CampaignIds) + ") AND Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + web.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
                }
                else
                {
                    web.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + JoinIds(CampaignIds) + ")");
                }
                objpage.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + string.Join(",", CampaignIds));
            }
            else
            {
                // A single agent is matched by trimmed name with apostrophes doubled; the result
                // is "SUCCESS" whatever the row count.
                web.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
                objpage.AddUserLog("Log Out Agent : " + AgentName.Trim());
            }
        }

        return "SUCCESS";
    }
    [WebMethod(EnableSession = true)]
    public static String PauseExtention(string AgentName, string sPause)
    {
        MyDataPage objpage = new MyDataPage();
        FunciotnClass web = new FunciotnClass();

        if (HttpContext.Current.Session["UserId"] == null)
            return "";

        // "P" sets Pause_Ext to 1 and any other value clears it; the return is the action the
        // client should offer next, "U" after pausing and "P" after unpausing.
        if (sPause == "P")
        {
            web.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            objpage.AddUserLog("Agent : " + AgentName + " Pause");
            return "U";
        }
        else
        {
            web.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            objpage.AddUserLog("Agent : " + AgentName + " UnPause");
            return "P";
        }
    }

}
