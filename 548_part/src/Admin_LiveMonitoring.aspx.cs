/*
 * Backs an admin live-monitoring page for call-centre agents. On the first load it stores the
 * caller's extension in session, sets hidden flags and fills a process list from the user's
 * process rights. The static page methods called from the client read rows from SQL that is built
 * from campaign or process ids through FunciotnClass. They return each DataTable as JSON, or an
 * empty string when the id array is null. Session values "UserID", "ipExt" and "UserName" flow
 * into these queries. The last three methods write instead: they set agent notifications, force
 * agent logouts and toggle an extension's pause flag, and log each change through AddUserLog.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.IO;

public partial class Admin_LiveMonitoring : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds two fixed one-element id arrays as static fields, so every request in the application
    /// domain shares the same instances.
    /// </summary>
    public static class CPIDS
    {
        public static string[] CampaignIds = new string[] { "2" };
        public static string[] PID = new string[] { "1" };
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request, so postbacks keep whatever list selections the
        // user has made.
        if (!IsPostBack)
        {
            // Finds the extension whose Computer_Name equals the client's remote address. The
            // agent status methods below pass it on from session as "ipExt" and call ToString on
            // it, so they need this value present.
            Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            // The hidden SignalR flag is "true" only when the app setting exists and is exactly
            // "true". A missing key or any other value, including "True", gives "false".
            if (ConfigurationManager.AppSettings["UsingSignalr"] != null)
            {
                if (ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
                {
                    EnableSignalr.Value = "true";
                }
                else
                {
                    EnableSignalr.Value = "false";
                }
            }
            else
            {
                EnableSignalr.Value = "false";
            }
            if (Session["UserId"] == null)
            {
                // Passing false for endResponse means the response is not ended here, so the
                // return is what stops the remaining setup for a user who is not logged in.
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
                return;
            }
            // Receives the page's file name with and without extension plus the user id, and fills
            // the add, edit and delete right labels by reference.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Lists only processes the user has view rights on that are neither back-end nor
            // closed, with Pid as the item value and Process_Name as the text.
            BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.SelectListBoxWithCommaSeperated(ref Process_Name, "1");
            // ISNULL turns a missing permission into 0. The server-side Logout method re-reads the
            // same column rather than trusting this hidden value.
            CanLogout.Value = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'");
        }


    }
    /// <summary>
    /// Builds the process id list for the campaign query, seeded with "0" so the IN clause is never
    /// empty. For example, selecting pids 3 and 5 gives "0,3,5", while selecting nothing, or only
    /// "--Select--", gives "0".
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        string SelectedItem = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected)
            {
                if (Process_Name.Items[i].Text != "--Select--")
                {
                    SelectedItem = SelectedItem + "," + Process_Name.Items[i].Value;
                }

            }
        }
        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + SelectedItem + ") ORDER BY Campaign_Name");
        // Preselects the first campaign whenever any are returned.
        if (Campaign_Name.Items.Count > 0) Campaign_Name.SelectedIndex = 0;
    }
    /// <summary>
    /// Clears the list and then binds the query's first column as item value and its second as item
    /// text. When no rows come back, binding is skipped and the list stays empty.
    /// </summary>
    public void BindListBox(ref ListBox templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(sql);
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
    public static string GetAgentStatusCampaignWise(string[] CampaignIds, string status)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();

        if (CampaignIds != null)
        {
            if (status == "ProcessWise")
            {
                dt = _obj1.GetData("EXEC sp_GetAgentStatusProcessWise'" + string.Join(",", CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            else
            {
                dt = _obj1.GetData("EXEC sp_GetAgentStatusCampaignWise_1'" + string.Join(",", CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");

            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCampaigns(string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();

        if (ProcessName != null)
        {
            if (HttpContext.Current.Session["UserId"].ToString() == "1")
            {
                dt = _obj1.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Status ='True' AND Process_Id IN (" + string.Join(",", ProcessName) + ") ORDER BY Campaign_Name");

            }
            else
            {
                dt = _obj1.GetData("SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + HttpContext.Current.Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + string.Join(",", ProcessName) + ") ORDER BY Campaign_Name");

            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";

    }
    [WebMethod(true)]
    public static string GetAcdStatusOld(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        DataTable campnames = new DataTable();
        DataTable dtZC = new DataTable();
        DataTable tempDt = new DataTable();
        DataTable dtData = new DataTable();
        DataTable dtTempAgents = new DataTable();
        FunciotnClass _objFunc = new FunciotnClass();
        string Query = "";
        string QueryZC = "";
        if (campaignIds != null)
        {
            System.Data.DataTable dtProcessId;

            dtProcessId = _objFunc.GetData("SELECT DISTINCT Process_Id FROM Campaign_master WHERE Campaign_Id IN (" + string.Join(",", campaignIds) + ")");
            string Query1 = "";
            // Leads live in one IPCapture table per process, so one SELECT is built per distinct
            // process and joined with UNION ALL. For example, processes 1 and 4 give a query over
            // IPCapture1 UNION ALL IPCapture4.
            for (int i = 0; (dtProcessId.Rows.Count > i); i++)
            {
                if (i == 0)
                {
                    // Fresh counts leads with no callback time or no attempts. CallBack counts
                    // leads that have a callback time and at least one attempt.
                    Query1 = "SELECT SUM(CASE WHEN Call_Again_Time IS NULL OR No_Of_Attempts=0 THEN 1 ELSE 0 END) Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM IPCapture" + dtProcessId.Rows[i][0].ToString() + " GROUP BY Campaign_Id";
                }
                else
                {
                    Query1 = Query1 + " UNION ALL SELECT SUM(CASE WHEN Call_Again_Time IS NULL OR No_Of_Attempts=0 THEN 1 ELSE 0 END) Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM IPCapture" + dtProcessId.Rows[i][0].ToString() + " GROUP BY Campaign_Id";
                }
            }
            // With no matching process the lead query is skipped and dtData stays an empty table,
            // so the Fresh and CallBack placeholders keep 0.
            if (Query1 != "")
            {
                dtData = _objFunc.GetData(Query1);
            }

            // The queue, Queue_Time, CallBack and Fresh columns start as zero placeholders that
            // the loop below overwrites. Busy counts any state that is not idle, break, ringing or
            // on call, so a row in 'ON HOLD' with CRM state 'Wrapup' adds 1 to HOLD, busy and
            // Wrapup alike.
            dt = _objFunc.GetData("SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,SUM(CASE WHEN CRM_State='Wrapup' THEN 1 ELSE 0 END) Wrapup,0 queue,0.00 Queue_Time,0 CallBack,0 Fresh,Campaign_Master.Campaign_Id FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + string.Join(",", campaignIds) + ")   GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Campaign_Master.Campaign_Id ");
            campnames = _objFunc.GetData("SELECT ACD_Code,Process_Name,Campaign_Name FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.Pid WHERE Campaign_Id IN (" + string.Join(",", campaignIds) + ") ORDER BY ACD_Code");
            for (int i = 0; i < campnames.Rows.Count; i++)
            {
                // Accumulates the campaigns' ACD codes as a leading-comma, double-quoted list, so
                // codes 101 and 102 give ,"101","102".
                QueryZC = QueryZC + ",\"" + campnames.Rows[i]["ACD_Code"].ToString() + "\"";
            }
            // Written for the ODBC source's dialect, where DELETED() = .f. excludes deleted
            // records. The "0" seed keeps the IN list valid when no campaign codes were found.
            Query = "SELECT ACD_Code ACDCode,queue,queue_t FROM AMS_ACD WHERE DELETED() = .f. AND ACD_Code IN(\"0\"" + QueryZC + ")";
            if (campnames.Rows.Count > 0)
            {
                // Adds the same codes as a single-quoted list. Substring(1) drops the leading
                // comma, so ,"101","102" becomes '101','102'.
                Query = Query + " AND ACD_Code IN(" + QueryZC.Replace("\"", "'").Substring(1) + ")";
            }
            dtZC = _objFunc.ODBCGetData(Query + " ORDER BY ACD_Code");

            if (dt.Rows.Count > 0)
            {
                for (int zc = 0; zc < dt.Rows.Count; zc++)
                {
                    // Matches queue data to the agent row by ACD code compared without quotes.
                    // Only the first matching row is used.
                    tempDt = _objFunc.FilterRecords(dtZC, "ACDCode=" + dt.Rows[zc]["ACDCode"].ToString());
                    if (tempDt.Rows.Count > 0)
                    {
                        dt.Rows[zc]["queue"] = tempDt.Rows[0]["queue"].ToString();
                        // Each assignment is committed immediately with AcceptChanges, so the
                        // table carries no pending row changes when it is serialized.
                        dt.AcceptChanges();
                        // "queue_time" still finds the Queue_Time column because a DataTable falls
                        // back to a case-insensitive column-name match.
                        dt.Rows[zc]["queue_time"] = tempDt.Rows[0]["queue_t"].ToString();
                        dt.AcceptChanges();
                    }
                    // Lead counts are matched by campaign id, and only the first matching row is
                    // copied.
                    dtTempAgents = _objFunc.FilterRecords(dtData, "Campaign_ID=" + dt.Rows[zc]["Campaign_ID"].ToString() + "");
                    if (dtTempAgents.Rows.Count > 0)
                    {
                        dt.Rows[zc]["Fresh"] = dtTempAgents.Rows[0]["Fresh"].ToString();
                        dt.AcceptChanges();
                        dt.Rows[zc]["CallBack"] = dtTempAgents.Rows[0]["CallBack"].ToString();
                        dt.AcceptChanges();
                    }
                }
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [WebMethod(true)]
    public static string GetAcdStatus(string[] campaignIds)
    {

        DataTable dt = new DataTable();
        DataTable dtZC = new DataTable();
        DataTable tempDt = new DataTable();
        DataTable dtData = new DataTable();
        DataTable dtTempAgents = new DataTable();
        FunciotnClass _objFunc = new FunciotnClass();
        string Query = "";
        if (campaignIds != null)
        {
            System.Data.DataTable dtProcessId;

            dtProcessId = _objFunc.GetData("SELECT DISTINCT Process_Id FROM Campaign_master WHERE Campaign_Id IN (" + string.Join(",", campaignIds) + ")");
            string Query1 = "";
            for (int i = 0; (dtProcessId.Rows.Count > i); i++)
            {
                if (i == 0)
                {
                    // Fresh is stricter here: the lead must be undialed and have no callback time,
                    // disposition or hangup cause. File 1 and rows flagged for deletion or
                    // inactive are excluded.
                    Query1 = @"SELECT SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) 
                            Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM 
                            Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping  join File_" + dtProcessId.Rows[i][0].ToString() + @"_Master 
                            on File_" + dtProcessId.Rows[i][0].ToString() + @"_Master.File_Id = Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping.File_Id 
                            WHERE Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping.File_Id != 1 AND Mark_For_Deletion = 0 AND IsActive=1 
                            GROUP BY Campaign_Id";
                }
                else
                {
                    Query1 = Query1 + @" UNION ALL  SELECT SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) 
                                     Fresh,SUM(CASE WHEN Call_Again_Time IS NOT NULL AND No_Of_Attempts>0 THEN 1 ELSE 0 END) CallBack,Campaign_Id FROM 
                                     Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping  join File_" + dtProcessId.Rows[i][0].ToString() + @"_Master 
                                     on File_" + dtProcessId.Rows[i][0].ToString() + @"_Master.File_Id = Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping.File_Id 
                                     WHERE Campaign_" + dtProcessId.Rows[i][0].ToString() + @"_Mapping.File_Id != 1 AND Mark_For_Deletion = 0 AND IsActive=1 
                                     GROUP BY Campaign_Id";
                }

            }
            if (Query1 != "")
            {
                dtData = _objFunc.GetData(Query1);
            }

            dt = _objFunc.GetData(@"SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,
        SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,
        SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],
        SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,
        SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,
        SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,
        SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,SUM(CASE WHEN CRM_State='Wrapup' THEN 1 ELSE 0 END) Wrapup,
        0 queue,0.00 Queue_Time,0 CallBack,0 Fresh,Campaign_Master.Campaign_Id FROM 
        Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN 
        Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id WHERE 
        Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + string.Join(",", campaignIds) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Campaign_Master.Campaign_Id ");

            // Queue wait is converted from seconds to minutes and rounded to DECIMAL(5,2). A
            // queue_wait 150 seconds ago gives 2.50, and a null queue_wait gives 0.
            Query = @"SELECT ACD_CODE ACDCode, ISNULL(queue_call,0)queue,
                        CONVERT(DECIMAL(5,2),ISNULL(DATEDIFF(SS,queue_wait,GETDATE())/60.00,0)) queue_t 
                        FROM Campaign_Master 
                        WHERE acd_code != '' AND Campaign_id IN(" + string.Join(",", campaignIds) + ") ";
            dtZC = _objFunc.GetData(Query + " ORDER BY ACD_Code");

            if (dt.Rows.Count > 0)
            {
                for (int zc = 0; zc < dt.Rows.Count; zc++)
                {
                    // Here the ACD code is compared as a quoted string, matching the string codes
                    // returned from Campaign_Master.
                    tempDt = _objFunc.FilterRecords(dtZC, "ACDCode='" + dt.Rows[zc]["ACDCode"].ToString() + "'");
                    if (tempDt.Rows.Count > 0)
                    {
                        dt.Rows[zc]["queue"] = tempDt.Rows[0]["queue"].ToString();
                        dt.AcceptChanges();
                        dt.Rows[zc]["queue_time"] = tempDt.Rows[0]["queue_t"].ToString();
                        dt.AcceptChanges();
                    }
                    dtTempAgents = _objFunc.FilterRecords(dtData, "Campaign_ID=" + dt.Rows[zc]["Campaign_ID"].ToString() + "");
                    if (dtTempAgents.Rows.Count > 0)
                    {
                        dt.Rows[zc]["Fresh"] = dtTempAgents.Rows[0]["Fresh"].ToString();
                        dt.AcceptChanges();
                        dt.Rows[zc]["CallBack"] = dtTempAgents.Rows[0]["CallBack"].ToString();
                        dt.AcceptChanges();
                    }
                }
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();

        if (ProcessName != null)
        {
            for (int i = 0; (ProcessName.Length > i); i++)
            {
                dt.Merge(_obj1.GetData("sp_GetDispositionStatus " + ProcessName[i]));
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";

    }

    [WebMethod(EnableSession = true)]
    public static string GetCDRData(string[] CampaignIds)
    {
        System.Data.DataTable dtAcdCode;
        DataTable dt = new DataTable();
        string AcdCode;
        FunciotnClass _obj1 = new FunciotnClass();
        if (CampaignIds != null)
        {
            dtAcdCode = _obj1.GetData("SELECT ACD_Code FROM Campaign_Master JOIN Process ON Campaign_Master.Process_Id = Process.Pid WHERE ACD_Code!='' AND ACD_Code IS NOT NULL AND  Campaign_Id IN (" + string.Join(",", CampaignIds) + ")");
            // Joins the codes into a quoted list such as 'A','B'. DefaultIfEmpty("") keeps
            // Aggregate from throwing when no codes exist, giving '' instead.
            AcdCode = "'" + dtAcdCode.AsEnumerable().Select(row => row["ACD_Code"].ToString()).DefaultIfEmpty("").Aggregate((s1, s2) => s1 + "','" + s2) + "'";
            dt = _obj1.GetData("sp_GetCDRData_2 ");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCallingData(string[] CampaignIds, string[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();

        if (CampaignIds != null && ProcessName != null)
        {

            for (int i = 0; (ProcessName.Length > i); i++)
            {
                dt.Merge(_obj1.GetData("EXEC sp_GetCallingData " + ProcessName[i] + ",'" + string.Join(",", CampaignIds) + "'"));
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAHTASA(string[] CampaignIds)
    {
        DataTable dt = new DataTable();

        FunciotnClass _obj1 = new FunciotnClass();
        if (CampaignIds != null)
        {
            // The procedure's single string argument is a SQL fragment that adds a campaign filter
            // on AMS_LOG.Campaign_ID for the given ids.
            dt = _obj1.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + string.Join(",", CampaignIds) + ")'");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDID(string[] campaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();
        if (campaignIds != null)
        {
            // The campaign ids only gate this call, since the query reads one fixed DID number.
            // Per DID it counts all calls, counts those with an empty agent_time as queued and the
            // rest as on call.
            dt = _obj1.ODBCGetData("SELECT did_no,Count(*) TotalCall,sum(IIF(EMPTY(agent_time),1,0)) Queue,sum(IIF(!EMPTY(agent_time),1,0)) Oncall FROM TRUNK_STATUS WHERE DELETED() = .f. AND did_no!=''  AND did_no in('5550100000') GROUP BY did_no");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAgents(string[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass _obj1 = new FunciotnClass();

        if (CampaignIds != null)
        {
            // Reuses the campaign-wise status procedure with only the ids and user id as
            // arguments.
            dt = _obj1.GetData("EXEC sp_GetAgentStatusCampaignWise_1'" + string.Join(",", CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "'");
            // ToTable with distinct set to true keeps just the AgentName column with duplicate
            // names removed.
            DataTable distinctValues = dt.DefaultView.ToTable( /*distinct*/ true, "AgentName");
            return Newtonsoft.Json.JsonConvert.SerializeObject(distinctValues);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string SendNotification(string AgentName, string notification, string[] CampaignIds)
    {
        FunciotnClass _obj1 = new FunciotnClass();
        MyDataPage _obj2 = new MyDataPage();

        if (AgentName != null)
        {
            // The log insert runs before any branch, so a row is written even when the later
            // update touches nothing. Single quotes in the text are doubled here.
            _obj1.ExecuteCommand("INSERT INTO Notification_Log(LogDate,Agent,notification,UserId) VALUES(GETDATE(),'" + SqlText(AgentName) + "','" + notification.Replace("'", "''") + "','" + _obj1.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + "')");
            // Returns the Firebase helper's result directly, which skips the extension update and
            // AddUserLog for that agent.
            if (_obj1.ExecuteScalar("SELECT 1 from admin_extention_master where Agent_Name='" + SqlText(AgentName) + "' and emr_check=1") > 0)
            {
                return SendNotificationFromFirebaseCloud(AgentName, notification);
            }
            var roweffected = 0;
            // "All" targets every extension in the given campaigns. Any other value targets rows
            // with that exact agent name.
            if (AgentName == "All")
            {
                // The N prefix keeps Unicode text. Single quotes are removed from the notification
                // here, not doubled as in the log insert.
                roweffected = _obj1.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Campaign_Id IN(" + string.Join(",", CampaignIds) + ")");
                _obj2.AddUserLog("Notification:" + notification.Replace("'", "") + " Campaign:" + string.Join(",", CampaignIds));
            }
            else
            {
                roweffected = _obj1.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                _obj2.AddUserLog("Notification:" + notification.Replace("'", "") + " Agent:" + AgentName.Replace("'", ""));
            }

            if (roweffected > 0)
            {
                return "SUCCESS";
            }
            else
            {
                return "FAIL";
            }
        }
        return "FAIL";
    }

    [WebMethod(EnableSession = true)]
    public static string Logout(string AgentName, string[] CampaignIds)
    {
        FunciotnClass _obj1 = new FunciotnClass();
        MyDataPage _obj2 = new MyDataPage();
        if (HttpContext.Current.Session["UserID"] == null || _obj1.ExecuteScalar("SELECT CONVERT(int, ISNULL(Can_Log_Out_Agent,0)) FROM User_Master WHERE User_Id = " + _obj1.StringToInt(HttpContext.Current.Session["UserID"].ToString())) != 1)
        {
            return "FAIL";
        }

        if (AgentName != null)
        {

            // "Logout All" marks every logged-in extension in the given campaigns. Otherwise only
            // rows with the trimmed agent name are marked.
            if (AgentName == "Logout All")
            {
                _obj1.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + string.Join(",", CampaignIds) + ")");
                _obj2.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + string.Join(",", CampaignIds));
            }
            else
            {
                _obj1.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
                _obj2.AddUserLog("Log Out Agent : " + AgentName.Trim());
            }

            // Must run after the marking step. It clears Agent_Name on every row in AdminLogout
            // state, including rows marked by earlier calls, not just this one.
            _obj1.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
        }
        // "SUCCESS" is also returned when AgentName is null, as long as the permission check
        // passed.
        return "SUCCESS";
    }
    [WebMethod(EnableSession = true)]
    public static string PauseExtention(string AgentName, string sPause)
    {
        MyDataPage _obj2 = new MyDataPage();
        FunciotnClass _obj1 = new FunciotnClass();
        if (HttpContext.Current.Session["UserID"] == null)
        {
            // A request without a logged-in session gets an empty string and changes nothing.
            return "";
        }
        if (sPause == "P")
        {

            _obj1.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            _obj2.AddUserLog("Agent : " + AgentName + " Pause");
            return "U";
        }
        else
        {
            _obj1.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            _obj2.AddUserLog("Agent : " + AgentName + " UnPause");
            return "P";
        }
    }
}
