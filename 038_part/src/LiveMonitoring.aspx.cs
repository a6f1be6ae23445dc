/*
 * Code-behind for a live monitoring admin page. On first load, Page_Load finds the caller's
 * extension from the client address and stores it in Session["ipExt"], sets the SignalR and
 * agent-logout hidden flags, redirects when there is no logged-in user, and fills the process list
 * box. Choosing processes rebinds the campaign list box. The browser calls the static WebMethods
 * with arrays of process or campaign ids. Each one runs SQL through a new FunciotnClass and
 * returns the resulting DataTable as JSON, or a status string. Several of them read
 * Session["UserID"] and Session["ipExt"], which depend on this page having loaded in the same
 * session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Configuration;

public partial class Admin_LiveMonitoring : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Looks up the extension whose Computer_Name matches the requesting client's remote
            // address.
            Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");

            // An empty result counts as no match, so the lookup is tried again against
            // Computer_Master.
            if (Session["ipExt"].ToString() == "")
            {
                Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");

            }

            // Only the exact lowercase string "true" turns SignalR on; a missing key or any other
            // value sets the flag to "false".
            if (ConfigurationManager.AppSettings["UsingSignalr"] != null && ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
            {
                EnableSignalr.Value = "true";
            }
            else
            {
                EnableSignalr.Value = "false";
            }


            // ipExt and EnableSignalr are set before this check. Because Redirect is called with
            // endResponse false, the return is what stops the rights check and list binding from
            // running.
            if (Session["UserId"] == null)
            {
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
                return;
            }

            // Passes the page's file name, its name without extension and the user id, along with
            // the three rights labels by ref.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Lists only processes the user may view that are neither back-end nor closed, sorted
            // by name.
            BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");

            // ISNULL maps a missing permission to 0; the client reads this hidden value.
            CanLogout.Value = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'");
        }
    }

    /// <summary>
    /// The id list starts with "0", so the IN clause always has at least one value. For example,
    /// selecting values 3 and 7 gives "0,3,7", and selecting nothing gives "0". The "--Select--"
    /// placeholder is skipped even when it is selected.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {

        string processId = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected && Process_Name.Items[i].Text != "--Select--")
            {
                processId = processId + "," + Process_Name.Items[i].Value;
            }
        }
        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + processId + ") ORDER BY Campaign_Name");
        Campaign_Name.SelectedIndex = 0;
        

    }

    /// <summary>
    /// Binds the list to the query's first column as values and its second column as text, whatever
    /// those columns are called. Items are cleared first. DataBind runs only when rows come back,
    /// so an empty result leaves the list empty.
    /// </summary>
    public void BindListBox(ref ListBox templist, string sql)
    {
        templist.Items.Clear();

        System.Data.DataTable dt = FunctionClassObj.GetData(sql);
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

    /// <summary>
    /// Keeps only the entries that int.TryParse accepts and writes them back in plain integer form.
    /// For example, {"4", " 12", "x"} becomes "4,12". If no entry parses, the result is an empty
    /// string.
    /// </summary>
    private static string IdList(string[] ids)
    {
        List<string> validIds = new List<string>();
        foreach (string id in ids)
        {
            int number;
            if (int.TryParse(id, out number))
            {
                validIds.Add(number.ToString());
            }
        }
        return string.Join(",", validIds);
    }


    #region SignalrWebmethods
    /// <summary>
    /// A status of "ProcessWise" selects the process-wise procedure; any other value uses the
    /// campaign-wise one. Both receive the id list, the user id, an empty argument and the session
    /// extension. A null id array returns "".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetAgentStatusCampaignWise(string[] CampaignIds, string status)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (CampaignIds != null)
        {
            if (status == "ProcessWise")
            {
                dt = FunctionClassObj.GetData("EXEC sp_GetAgentStatusProcessWise'" + IdList(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            else
            {
                dt = FunctionClassObj.GetData("EXEC sp_GetAgentStatusCampaignWise'" + IdList(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString() + "'");
            }
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCampaigns(string[] ProcessName)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (ProcessName != null)
        {
                // User id "1" sees every active campaign of the given processes. Any other user
                // sees only campaigns with a CAMPAIGN_RIGHTS row for them where View_Campaign is
                // 1.
                if (HttpContext.Current.Session["UserId"].ToString() == "1")
            {
                dt = FunctionClassObj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Status ='True' AND Process_Id IN (" + IdList(ProcessName) + ") ORDER BY Campaign_Name");
            }
            else
            {
                dt = FunctionClassObj.GetData("SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + HttpContext.Current.Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + IdList(ProcessName) + ") ORDER BY Campaign_Name");
            }
            
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    /// <summary>
    /// The positional true argument sets EnableSession, the same as the named form used on the
    /// other methods. There is no null check here, unlike the others.
    /// </summary>
    [WebMethod(true)]
    public static string GetAcdStatus(string[] campaignIds)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        System.Data.DataTable dt = FunctionClassObj.GetData("EXEC sp_acdstatus '" + IdList(campaignIds) + "'");
        var strJson = JsonConvert.SerializeObject(dt);
        return strJson;
    }

    /// <summary>
    /// Calls the procedure once for each process, passing that single process id unquoted and the
    /// full campaign list as one quoted string. The results are merged into a single table; the
    /// empty table takes its columns from the first result. For example, processes {2,5} mean two
    /// calls merged into one JSON array.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(string[] ProcessName, string[] CampaignIds)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (ProcessName != null)
        {
            for (int i = 0; i < ProcessName.Length; i++)
            {
                dt.Merge(FunctionClassObj.GetData("sp_GetDispositionStatus " + IdList(new[] { ProcessName[i] }) + ",'" + IdList(CampaignIds) + "'"));
            }
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCDRData(string[] CampaignIds)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (CampaignIds != null)
        {
            dt = FunctionClassObj.GetData("sp_GetCDRData '" + IdList(CampaignIds) + "'");
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    /// <summary>
    /// Both arrays must be non-null. Like GetDispositionStatus, it runs the procedure once per
    /// process and merges the rows.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetCallingData(string[] CampaignIds, string[] ProcessName)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (CampaignIds != null && ProcessName != null)
        {
            for (int i = 0; i < ProcessName.Length; i++)
            {
                dt.Merge(FunctionClassObj.GetData("EXEC sp_GetCallingData " + IdList(new[] { ProcessName[i] }) + ",'" + IdList(CampaignIds) + "'"));
            }
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAHTASA(string[] CampaignIds)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (CampaignIds != null)
        {
            // The procedure's single argument is a condition fragment on AMS_LOG.Campaign_ID, not
            // a bare id list.
            dt = FunctionClassObj.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + IdList(CampaignIds) + ")'");
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetDID(string[] campaignIds)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (campaignIds != null)
        {
            // Groups live trunk rows by DID number. totalcall counts the rows, queue sums the
            // queue column as smallint, and oncall counts rows with a non-empty Agent_Name. Rows
            // with an empty did_no are excluded. The LEFT JOIN with ISNULL gives unlisted DIDs an
            // empty name.
            dt = FunctionClassObj.GetData("SELECT TRUNK_STATUS.did_no,ISNULL(DID_Name,'')did_name,Count(*) totalcall,SUM(CONVERT(Smallint,queue)) queue,sum(CASE WHEN Agent_Name!='' THEN 1 ELSE 0 END) oncall  FROM TRUNK_STATUS LEFT JOIN DID_MASTER ON DID_MASTER.DID_No = TRUNK_STATUS.DID_No WHERE TRUNK_STATUS.did_no != '' AND Campaign_id IN(" + IdList(campaignIds) + ") GROUP BY TRUNK_STATUS.did_no, DID_name");
            var strJson = JsonConvert.SerializeObject(dt);
            return strJson;

        }

        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetAgents(string[] CampaignIds)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        if (CampaignIds != null)
        {
            // Calls the campaign-wise procedure with only the id list and the user id.
            dt = FunctionClassObj.GetData("EXEC sp_GetAgentStatusCampaignWise'" + IdList(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "'");
            // ToTable(true, "AgentName") keeps a single column with duplicate names removed, so
            // each agent appears once.
            var strJson = JsonConvert.SerializeObject(dt.DefaultView.ToTable(true, "AgentName"));
            return strJson;
        }
        return "";
    }

    /// <summary>
    /// Returns "SUCCESS" only when the update changed at least one row. A null AgentName or zero
    /// changed rows gives "FAIL".
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string SendNotification(string AgentName, string notification, string[] CampaignIds)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage dp = new MyDataPage();
        if (AgentName != null)
        {
            

            int cmd = 0;

            // "All" writes the notification to every extension row in the given campaigns. Any
            // other value targets the rows whose Agent_Name matches.
            if (AgentName == "All")
            {
                // Single quotes are stripped from the notification before it is placed inside the
                // N'...' Unicode literal. The user log records that same stripped text.
                cmd = FunctionClassObj.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Campaign_Id IN(" + IdList(CampaignIds) + ")");
                dp.AddUserLog("Notification:" + notification.Replace("'", "") + " Campaign:" + string.Join(",", CampaignIds));
            }
            else
            {
                cmd = FunctionClassObj.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Agent_Name='" + AgentName.Replace("'", "") + "'");
                dp.AddUserLog("Notification:" + notification.Replace("'", "") + " Agent:" + AgentName.Replace("'", ""));
            }
            if (cmd > 0)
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
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage dp = new MyDataPage();
        // The null check must come first, because the second condition dereferences the session
        // user id. The caller needs Can_Log_Out_Agent equal to 1, otherwise nothing is logged out.
        if (HttpContext.Current.Session["UserID"] == null || FunctionClassObj.ExecuteScalar("SELECT CONVERT(int, ISNULL(Can_Log_Out_Agent,0)) FROM User_Master WHERE User_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString())) != 1)
        {
            return "FAIL";
        }
        if (AgentName != null)
        {
            // For "Logout All", a team leader's agents are chosen by Team_Leader_Id no matter
            // which campaigns were passed. Other users get the agents with a non-null name in the
            // given campaigns.
            if (AgentName == "Logout All")
            {
                int IsTeamLeader = FunctionClassObj.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()));


                System.Data.DataTable ext = new System.Data.DataTable();
                if (IsTeamLeader == 1)
                {
                    ext = FunctionClassObj.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = " + FunctionClassObj.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
                }
                else
                {
                    ext = FunctionClassObj.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IS NOT NULL AND CM.Campaign_Id IN (" + IdList(CampaignIds) + ")");
                }

                
                // The join yields one row per extension-campaign pair. An agent mapped to three
                // campaigns therefore receives three AdminLogout calls.
                for (int i = 0; i < ext.Rows.Count; i++)
                {
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + ext.Rows[i]["Extention_No"].ToString() + "','','','" + ext.Rows[i]["Agent_name"].ToString() + "','" + ext.Rows[i]["Campaign_Id"].ToString() + "','" + ext.Rows[i]["Process_Id"].ToString() + "','',0");
                }
                dp.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + string.Join(",", CampaignIds));
            }
            else
            {
                // For a single agent, only the first matching row is used. It is sent AdminLogout
                // and then Logout, in that order.
                System.Data.DataTable ext = FunctionClassObj.GetData(@"select CM.Campaign_Id,CM.Process_Id,AE.Extention_No,AE.Agent_Name from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name='" + SqlText(AgentName.Trim()) + "'");

                if (ext.Rows.Count > 0)
                {
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'AdminLogout','" + ext.Rows[0]["Extention_No"].ToString() + "','','','" + ext.Rows[0]["Agent_name"].ToString() + "','" + ext.Rows[0]["Campaign_Id"].ToString() + "','" + ext.Rows[0]["Process_Id"].ToString() + "','',0");
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + ext.Rows[0]["Extention_No"].ToString() + "','','','" + ext.Rows[0]["Agent_name"].ToString() + "','" + ext.Rows[0]["Campaign_Id"].ToString() + "','" + ext.Rows[0]["Process_Id"].ToString() + "','',0");
                    dp.AddUserLog("Log Out Agent : " + AgentName.Trim());
                }

            }
        }
        // Also reached when AgentName is null or no extension row matched, so "SUCCESS" does not
        // confirm that anyone was logged out.
        return "SUCCESS";
    }

    [WebMethod(EnableSession = true)]
    public static string PauseExtention(string AgentName, string sPause)
    {
        MyDataPage mydatapage = new MyDataPage();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        // "P" sets Pause_Ext to 1 and returns "U". Any other value clears it and returns "P". The
        // log uses the untrimmed name.
        if (sPause == "P")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + SqlText(AgentName.Trim()) + "'");
            mydatapage.AddUserLog("Agent : " + AgentName + " Pause");
            return "U";
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + SqlText(AgentName.Trim()) + "'");
            mydatapage.AddUserLog("Agent : " + AgentName + " UnPause");
            return "P";
        }
    }

    [WebMethod(EnableSession = true)]
    public static string GetCpuAndRam()
    {
        // A new counter's first NextValue has no earlier sample to compare with and is commonly 0.
        // That is why the read is repeated.
        PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
        int cpu = Convert.ToInt32(cpuCounter.NextValue());
        System.Threading.Thread.Sleep(100);

        // Reads up to three times, retrying while the value is exactly 0 or 100. Each read is
        // followed by a 100 ms sleep, so later reads cover at least that interval.
        if (cpu == 0 || cpu == 100)
        {
            cpu = Convert.ToInt32(cpuCounter.NextValue());
            System.Threading.Thread.Sleep(100);
        }
        if ((cpu == 0 || cpu == 100))
        {
            cpu = Convert.ToInt32(cpuCounter.NextValue());
            System.Threading.Thread.Sleep(100);
        }

        Microsoft.VisualBasic.Devices.ComputerInfo CompInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
        CInfo getCpuRam = new CInfo();
        // Byte counts divided by 1048576 give whole mebibytes.
        getCpuRam.ramAv = Convert.ToInt32(CompInfo.AvailablePhysicalMemory / 1048576);
        getCpuRam.TotalRam = Convert.ToInt32(CompInfo.TotalPhysicalMemory / 1048576);
        getCpuRam.RamUsed = getCpuRam.TotalRam - getCpuRam.ramAv;
        // Uses integer arithmetic, so the percentage truncates. For example, total 8192 and
        // available 2048 give used 6144 and 6144*100/8192 = 75.
        getCpuRam.RamUsedper = ((getCpuRam.TotalRam - getCpuRam.ramAv) * 100) / getCpuRam.TotalRam;
        getCpuRam.cpu = cpu;
        var strJson = getCpuRam != null ? JsonConvert.SerializeObject(getCpuRam) : "";
        return strJson;
    }

    /// <summary>
    /// These property names become the JSON keys the client reads, so renaming one changes that
    /// contract.
    /// </summary>
    public class CInfo
    {
        public int ramAv { get; set; }
        public int cpu { get; set; }
        public int TotalRam { get; set; }
        public int RamUsed { get; set; }
        public int RamUsedper { get; set; }
    }


    #endregion


}
