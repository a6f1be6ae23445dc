/*
 * Serves a live call-centre monitoring page. On first load, Page_Load finds the caller's extension
 * from its remote address, checks the session user and fills the process list. A postback handler
 * then fills campaigns for the selected processes. Static page methods return JSON snapshots for
 * the chosen campaigns and processes (agent states with today's call counts, ACD queue and lead
 * counts, dispositions, CDR, calling data, AHT/ASA, DID trunk usage) and carry out actions:
 * notifications, agent logout and extension pause. They read Session values that Page_Load sets
 * earlier in the same session (ipExt, UserID), and id arrays from the client pass through JoinIds
 * or SafeId before being placed into SQL text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Configuration;
using System.Data;
using System.Web.Security;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using System.Web.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Diagnostics;

public partial class Admin_LiveMonitoring : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs only on the initial request; postbacks skip the extension lookup and the list
        // rebinding.
        if (!IsPostBack)
        {
            // The caller's IP address is matched against Computer_Name. The result is kept in
            // Session["ipExt"], which GetAgentStatusCampaignWise passes as the last argument to
            // its stored procedure.
            Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            // When the first lookup yields an empty string, Computer_Master is tried with the same
            // address.
            if (Session["ipExt"].ToString() == "")
            {
                Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            }
            // Only the exact text "true" turns the flag on; a missing key or any other spelling,
            // such as "True", gives "false".
            if (ConfigurationManager.AppSettings["UsingSignalr"] != null && ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
            {
                EnableSignalr.Value = "true";
            }
            else
            {
                EnableSignalr.Value = "false";
            }
            // The session check comes after the extension and SignalR steps, so those run even
            // without a logged-in user. Redirect with false does not end the response, hence the
            // explicit return.
            if (Session["UserId"] == null)
            {
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
                return;
            }

            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only processes the user may view that are front-end and not closed are listed. Pid
            // becomes each item's value and Process_Name its text, by BindListBox's
            // first-two-columns rule.
            BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            // Holds the user's Can_Log_Out_Agent flag, or 0 when it is null. Logout reads the same
            // column again itself for single-agent logouts.
            CanLogout.Value = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'");
        }
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting with "0" keeps the IN list non-empty; selecting processes 3 and 7 gives
        // "0,3,7". Selected "--Select--" items are skipped.
        string strProcessId = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
            {
                strProcessId = strProcessId + "," + Process_Name.Items[i].Value;
            }
        }
        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + strProcessId + ") ORDER BY Campaign_Name");
        Campaign_Name.SelectedIndex = 0;
    }

    /// <summary>
    /// Returns agent rows from a stored procedure with a CallCount column added from today's
    /// process logs. status "ProcessWise" picks the process-wise procedure and any other value the
    /// campaign-wise one. Both receive the joined campaign ids, the user id, an empty third
    /// argument and the session extension.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetAgentStatusCampaignWise(string[] ProcessName, string[] CampaignIds, string status)
    {
        DataTable dt = new DataTable();
        DataTable dtcalls = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();

        if (CampaignIds != null)
        {
            if (status == "ProcessWise")
            {
                dt = FunciotnClassobj.GetData("EXEC sp_GetAgentStatusProcessWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");

            }
            else
            {
                dt = FunciotnClassobj.GetData("EXEC sp_GetAgentStatusCampaignWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            // Builds one count-per-agent SELECT for each Process_<id>_Log table, joined with UNION
            // ALL. Each counts today's rows with a non-empty CallStatus for the given campaigns.
            // Processes 4 and 9 give SELECTs on Process_4_Log and Process_9_Log, and a non-numeric
            // entry becomes Process_0_Log through SafeId.
            string strQuery = "";
            for (int i = 0; i < ProcessName.Length; i++)
            {
                if (strQuery == "")
                    strQuery = strQuery + "select count(1) CallCount,Agent_name from Process_" + SafeId(ProcessName[i]) + "_Log where Convert(Date,Start_time)=Convert(Date,Getdate()) and CallStatus !='' AND CallStatus IS NOT NULL AND Campaign_Id IN(" + JoinIds(CampaignIds) + ") GROUP BY Agent_Name";
                else
                    strQuery = strQuery + " UNION ALL select count(1) CallCount,Agent_name from Process_" + SafeId(ProcessName[i]) + "_Log where Convert(Date,Start_time)=Convert(Date,Getdate()) and CallStatus !='' AND CallStatus IS NOT NULL AND Campaign_Id IN(" + JoinIds(CampaignIds) + ") GROUP BY Agent_Name";
            }
            // Added after the procedure has run so every agent row carries the column; it stays
            // DBNull when the log query returns no rows at all.
            dt.Columns.Add("CallCount", typeof(string));
            dt.AcceptChanges();
            if (strQuery != "")
                dtcalls = FunciotnClassobj.GetData(strQuery);

            // Each agent row is matched by name, with single quotes doubled for the filter
            // expression, and gets the first matching count or "0". If an agent appears in several
            // process logs, only the first matching row's count is taken.
            if (dtcalls.Rows.Count > 0)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DataTable dt1 = FunciotnClassobj.FilterRecords(dtcalls, "Agent_name='" + dt.Rows[j]["AgentName"].ToString().Replace("'", "''") + "'");
                    if (dt1.Rows.Count > 0)
                    {
                        dt.Rows[j]["CallCount"] = dt1.Rows[0]["CallCount"].ToString();
                    }
                    else
                        dt.Rows[j]["CallCount"] = "0";
                }
            }
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    /// <summary>
    /// Binds any query whose first column is the value and second the text. Existing items are
    /// always removed first; on an empty result DataBind is not called, so the list stays empty.
    /// </summary>
    public void BindListBox(ref ListBox templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
        }
        else
        {
            templist.Items.Clear();
        }
    }

    [WebMethod(EnableSession = true)]
    public static string GetCampaigns(string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (ProcessName != null)
        {
            // User id "1" sees every active campaign of the given processes. Other users see only
            // campaigns where CAMPAIGN_RIGHTS grants View_Campaign, with the session user id
            // placed in the SQL unquoted.
            if (HttpContext.Current.Session["UserId"].ToString() == "1")
                dt = FunciotnClassobj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Status ='True' AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");
            else
                dt = FunciotnClassobj.GetData("SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + HttpContext.Current.Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");

            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    /// <summary>
    /// Combines three result sets into one table: agent state counts per ACD code and campaign,
    /// queue figures per ACD code, and fresh and callback lead counts per campaign from per-process
    /// tables.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetAcdStatus(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        DataTable dtqueue = new DataTable();
        DataTable dtqueuecall = new DataTable();
        DataTable CallBackScript = new DataTable();
        DataTable FreshScript = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        string strQuery = "";
        if (campaignIds != null)
        {
            DataTable process = FunciotnClassobj.GetData("SELECT DISTINCT Process_Id FROM Campaign_master WHERE Campaign_Id IN (" + JoinIds(campaignIds) + ")");
            string ProcessQuery = "";
            // For each distinct process of the campaigns, counts Fresh leads (never dialed, with
            // no callback time, disposition or hangup cause) and CallBack leads (callback time set
            // and at least one attempt). Rows with File_Id 1, deletion marks or inactive files are
            // skipped. Processes 2 and 5 give two SELECTs over Campaign_2_Mapping and
            // Campaign_5_Mapping joined by UNION ALL.
            for (int i = 0; i < process.Rows.Count; i++)
            {
                if (i == 0)
                {
                    ProcessQuery = "SELECT SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END)  Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM Campaign_" + process.Rows[i][0].ToString() + "_Mapping  join File_" + process.Rows[i][0].ToString() + "_Master on File_" + process.Rows[i][0].ToString() + "_Master.File_Id = Campaign_" + process.Rows[i][0].ToString() + "_Mapping.File_Id  WHERE Campaign_" + process.Rows[i][0].ToString() + "_Mapping.File_Id != 1 AND Mark_For_Deletion = 0 AND IsActive=1  GROUP BY Campaign_Id";
                }
                else
                {
                    ProcessQuery = ProcessQuery + " UNION ALL  SELECT SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM Campaign_" + process.Rows[i][0].ToString() + "_Mapping  join File_" + process.Rows[i][0].ToString() + "_Master on File_" + process.Rows[i][0].ToString() + "_Master.File_Id = Campaign_" + process.Rows[i][0].ToString() + "_Mapping.File_Id  WHERE Campaign_" + process.Rows[i][0].ToString() + "_Mapping.File_Id != 1 AND Mark_For_Deletion = 0 AND IsActive=1  GROUP BY Campaign_Id";
                }
            }
            // When none of the campaigns has a process, FreshScript stays the empty table created
            // above.
            if (ProcessQuery != "")
                FreshScript = FunciotnClassobj.GetData(ProcessQuery);
        
            // queue, Queue_Time, CallBack and Fresh start as 0 placeholders that the loop below
            // overwrites. busy counts agents whose State is not idle, ringing or on a call and
            // whose CRM_State is not Break, so agents on hold are counted in both HOLD and busy.
            dt = FunciotnClassobj.GetData("SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,SUM(CASE WHEN CRM_State='Wrapup' THEN 1 ELSE 0 END) Wrapup,0 queue,0.00 Queue_Time,0 CallBack,0 Fresh,Campaign_Master.Campaign_Id FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + JoinIds(campaignIds) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Campaign_Master.Campaign_Id ");
            // Queue minutes are the seconds since queue_wait divided by 60.00; a 90-second wait
            // gives 1.50, and no wait time gives 0.
            strQuery = "SELECT ACD_CODE ACDCode, ISNULL(queue_call,0)queue,CONVERT(DECIMAL(5,2),ISNULL(DATEDIFF(SS,queue_wait,GETDATE())/60.00,0)) queue_t  FROM Campaign_Master  WHERE acd_code != '' AND Campaign_id IN(" + JoinIds(campaignIds) + ")  ";

            dtqueue = FunciotnClassobj.GetData(strQuery + " ORDER BY ACD_Code");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Queue figures are matched to agent rows by ACD code text; ACD codes with no
                    // queue row keep their zeros.
                    dtqueuecall = FunciotnClassobj.FilterRecords(dtqueue, "ACDCode='" + dt.Rows[i]["ACDCode"].ToString() + "'");
                    if (dtqueuecall.Rows.Count > 0)
                    {
                        dt.Rows[i]["queue"] = dtqueuecall.Rows[0]["queue"].ToString();
                        dt.AcceptChanges();
                        // The column was selected as Queue_Time; DataTable column lookup falls
                        // back to a case-insensitive match, so "queue_time" finds it.
                        dt.Rows[i]["queue_time"] = dtqueuecall.Rows[0]["queue_t"].ToString();
                        dt.AcceptChanges();
                    }
                    // Lead counts are matched by numeric Campaign_ID; campaigns with no leads keep
                    // Fresh and CallBack at 0.
                    CallBackScript = FunciotnClassobj.FilterRecords(FreshScript, "Campaign_ID=" + dt.Rows[i]["Campaign_ID"].ToString());
                    if (CallBackScript.Rows.Count > 0)
                    {
                        dt.Rows[i]["Fresh"] = CallBackScript.Rows[0]["Fresh"].ToString();
                        dt.AcceptChanges();
                        dt.Rows[i]["CallBack"] = CallBackScript.Rows[0]["CallBack"].ToString();
                        dt.AcceptChanges();
                    }
                }
            }
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(string[] ProcessName, string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (ProcessName != null)
        {
            for (int i = 0; i < ProcessName.Length; i++)
            {
                // Calls the disposition procedure once per process with the same joined campaign
                // ids. Merge appends each result's rows and adds any columns the earlier results
                // lacked. A null CampaignIds passes an empty id list.
                dt.Merge(FunciotnClassobj.GetData("sp_GetDispositionStatus " + SafeId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCDRData(string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (CampaignIds != null)
        {
            dt = FunciotnClassobj.GetData("sp_GetCDRData '" + JoinIds(CampaignIds) + "'");
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCallingData(string[] CampaignIds,string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (CampaignIds != null && ProcessName != null)
        {
            for(int i =0;i < ProcessName.Length; i++)
            {
                // Same per-process merge pattern as GetDispositionStatus, but both arrays must be
                // non-null.
                dt.Merge( FunciotnClassobj.GetData("EXEC sp_GetCallingData " + SafeId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAHTASA(string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (CampaignIds != null)
        {
            // The procedure takes a SQL condition as its text argument, with the ids embedded
            // inside it. Ids 3 and 8 send ' AND AMS_LOG.Campaign_ID IN (3,8)'.
            dt = FunciotnClassobj.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + JoinIds(CampaignIds) + ")'");
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDID(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (campaignIds != null)
        {
            // Groups TRUNK_STATUS rows by DID number into total rows, the summed queue flag and
            // rows that have an agent name. The left join gives DIDs missing from DID_MASTER an
            // empty name.
            dt = FunciotnClassobj.GetData("SELECT TRUNK_STATUS.did_no,ISNULL(DID_Name,'')did_name,Count(*) totalcall,SUM(CONVERT(Smallint,queue)) queue,sum(CASE WHEN Agent_Name!='' THEN 1 ELSE 0 END) oncall  FROM TRUNK_STATUS LEFT JOIN DID_MASTER ON DID_MASTER.DID_No = TRUNK_STATUS.DID_No WHERE TRUNK_STATUS.did_no != '' AND Campaign_id IN(" + JoinIds(campaignIds) + ") GROUP BY TRUNK_STATUS.did_no, DID_name");
            return JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAgents(string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (CampaignIds != null)
        {
            // Calls the campaign-wise procedure with only the ids and user id, and keeps just the
            // distinct AgentName values.
            dt = FunciotnClassobj.GetData("EXEC sp_GetAgentStatusCampaignWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "'");
            DataTable dtcp = dt.DefaultView.ToTable(true, "AgentName");
            return JsonConvert.SerializeObject(dtcp);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string SendNotification(string AgentName, string notification, string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        MyDataPage MyDataPageobj = new MyDataPage();
        if (AgentName != null)
        {
            int result = 0;
            // "All" updates every extension row in the given campaigns; any other value updates
            // rows for that agent name. Single quotes are stripped from the text and the name, and
            // the change is logged before the result is checked.
            if (AgentName == "All")
            {
                result = FunciotnClassobj.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Campaign_Id IN(" + JoinIds(CampaignIds) + ")");
                MyDataPageobj.AddUserLog("Notification:" + notification.Replace("'", "") + " Campaign:" + string.Join(",", CampaignIds));
            }
            else
            {
                result = FunciotnClassobj.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                MyDataPageobj.AddUserLog("Notification:" + notification.Replace("'", "") + " Agent:" + AgentName.Replace("'", ""));
            }
            // "SUCCESS" only when ExecuteCommand reports more than zero affected rows.
            if (result > 0)
                return "SUCCESS";
            else return "FAIL";
        }
        return "FAIL";
    }

    [WebMethod(true)]
    public static string Logout(string AgentName, string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        MyDataPage MyDataPageobj = new MyDataPage();
        if (AgentName != null)
        {
            // "Logout All" runs UpdateCRMState with AdminLogout once per extension-campaign row.
            // An agent mapped to three campaigns therefore gets three calls, each with its
            // campaign and process ids.
            if (AgentName == "Logout All")
            {
                int IsTeamleader = FunciotnClassobj.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + FunciotnClassobj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + "");
                DataTable dtdetail = new DataTable();
                // Team leaders reach only agents listed under their own id in Admin_Agent_Master;
                // any other user reaches every row with an agent name.
                if (IsTeamleader == 1)
                {
                    dtdetail = FunciotnClassobj.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + FunciotnClassobj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
                }
                else
                {
                    dtdetail = FunciotnClassobj.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IS NOT NULL");
                }
                for (int j = 0; dtdetail.Rows.Count > j; j++)
                {
                    FunciotnClassobj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + dtdetail.Rows[j]["Extention_No"].ToString() + "','','','" + dtdetail.Rows[j]["Agent_name"].ToString() + "','" + dtdetail.Rows[j]["Campaign_Id"].ToString() + "','" + dtdetail.Rows[j]["Process_Id"].ToString() + "','',0");
                }
                MyDataPageobj.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + string.Join(",", CampaignIds));
            }
            else
            {
                // A single-agent logout requires a session user whose Can_Log_Out_Agent is 1;
                // otherwise the method returns "FAIL" without updating.
                if (HttpContext.Current.Session["UserId"] == null || FunciotnClassobj.ExecuteScalar("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = " + FunciotnClassobj.StringToInt(HttpContext.Current.Session["UserId"].ToString()) + "") != 1)
                    return "FAIL";
                FunciotnClassobj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
                MyDataPageobj.AddUserLog("Log Out Agent : " + AgentName.Trim());
            }
        }
        // A null AgentName performs nothing and still returns "SUCCESS".
        return "SUCCESS";
    }

    [WebMethod(true)]
    public static string PauseExtention(string AgentName, string sPause)
    {
        MyDataPage MyDataPageobj = new MyDataPage();
        FunciotnClass FunciotnClassobj = new FunciotnClass();
        if (HttpContext.Current.Session["UserId"] == null)
            return "";
        // "P" sets Pause_Ext to 1 and returns "U"; any other value clears it and returns "P". The
        // returned letter names the opposite action.
        if (sPause == "P")
        {
            FunciotnClassobj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            MyDataPageobj.AddUserLog("Agent : " + AgentName + " Pause");
            return "U";
        }
        else
        {
            FunciotnClassobj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            MyDataPageobj.AddUserLog("Agent : " + AgentName + " UnPause");
            return "P";
        }

    }

    [WebMethod(EnableSession = true)]
    public static string GetCpuAndRam()
    {
        // The first NextValue of a processor counter reads as 0 because it needs two samples. Up
        // to three readings are taken while the value is exactly 0 or 100, and the 100 ms sleep
        // after each read gives the next reading a measured interval.
        PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
        int data = Convert.ToInt32(cpuCounter.NextValue());
        System.Threading.Thread.Sleep(100);

        if (data == 0 || data == 100) {
            data = Convert.ToInt32(cpuCounter.NextValue());
            System.Threading.Thread.Sleep(100);
        }

        if (data == 0 || data == 100) {
            data = Convert.ToInt32(cpuCounter.NextValue());
            System.Threading.Thread.Sleep(100);
        }

        ComputerInfo PC = new ComputerInfo();
        CInfo obj =new CInfo();
        // Bytes divided by 1048576 give whole MiB; 8589934592 bytes becomes 8192.
        obj.ramAv = Convert.ToInt32(PC.AvailablePhysicalMemory / 1048576);
        obj.TotalRam = Convert.ToInt32(PC.TotalPhysicalMemory / 1048576);
        obj.RamUsed = obj.TotalRam - obj.ramAv;
        // Integer division truncates the percentage: 8192 total and 2048 available give 6144 * 100
        // / 8192 = 75.
        obj.RamUsedper = ((obj.TotalRam - obj.ramAv) * 100) / obj.TotalRam;
        obj.cpu = data;
        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Drops entries that do not parse as long instead of replacing them: {"5","x","12"} gives
    /// "5,12". Kept entries keep their original text, and a null or all-invalid array gives "",
    /// which leaves an empty IN list in the callers' SQL.
    /// </summary>
    private static string JoinIds(string[] ids)
    {
        if (ids == null)
            return "";
        return string.Join(",", ids.Where(x => { long id; return long.TryParse(x, out id); }));
    }

    /// <summary>
    /// Returns the parsed number rewritten in plain form, so "007" gives "7" and " 12 " gives "12";
    /// any text that fails to parse gives "0".
    /// </summary>
    private static string SafeId(string value)
    {
        long id;
        if (long.TryParse(value, out id))
            return id.ToString();
        return "0";
    }

    /// <summary>
    /// The JSON shape returned by GetCpuAndRam: RAM figures in MiB, a whole-number CPU percentage
    /// and a truncated RAM-used percentage.
    /// </summary>
    public class CInfo
    {
        public int ramAv { get; set; }
        public int cpu { get; set; }
        public int TotalRam { get; set; }
        public int RamUsed { get; set; }
        public int RamUsedper { get; set; }
    }
}
