/*
 * Serves a dashboard page and the script calls behind it, reading agent, campaign, extension and
 * trunk data from the database and returning it as JSON. On the first load, Page_Load stores the
 * caller's extension in session as "ipExt", sets the SignalR and logout-permission hidden fields,
 * checks page rights and fills the process list. Choosing processes on postback refills the
 * campaign list. The static web methods share the session set up by Page_Load and build their SQL
 * from client-supplied ids, which pass through JoinIds or ToId so that only integer-parsable
 * strings reach the query. SendNotification, Logout and PauseExtention change extension rows or
 * call UpdateCRMState and write a user log entry, while GetCpuAndRam reports the web server's own
 * processor and memory use.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Configuration;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Threading;

public partial class SOLNORIADashboard : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The extension is looked up by the client's remote address, first in
            // Admin_Extention_Master. An empty result falls back to Computer_Master.
            // GetAgentStatusCampaignWise later reads this value from session.
            Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            if (Session["ipExt"].ToString() == "")
            {
                Session["ipExt"] = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
            }
            // Any value other than the exact lowercase string "true", including a missing key,
            // leaves SignalR disabled on the client.
            if (ConfigurationManager.AppSettings["UsingSignalr"] != null && ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
            {
                EnableSignalr.Value = "true";
            }
            else
            {
                EnableSignalr.Value = "false";
            }
            // The redirect passes false and then calls CompleteRequest, so no ThreadAbortException
            // is raised. The return stops the rights check and list binding from running for a
            // user who has no session id.
            if (Session["UserId"] == null)
            {
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
                Context.ApplicationInstance.CompleteRequest();
                return;
            }

            // The page is identified by its file name both with and without the extension. The
            // three right labels are passed by reference, so the called method may replace them.
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref  lblEditRight, ref  lblDelRight);
            // Only processes the user may view are listed, and back-end and closed processes are
            // left out. ASP.NET session keys are case-insensitive, so "UserID" reads the same
            // entry as "UserId".
            BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id " +
                                          "WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()) + "'" +
                                          " AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            // The hidden field carries the Can_Log_Out_Agent flag, with 0 when the column is null.
            // Logout checks the same flag again on the server, because the hidden field only
            // shapes the client.
            CanLogout.Value= FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = '"+ Session["UserId"].ToString() +"'");
        }

        

    }

    /// <summary>
    /// The id list starts with "0" so the IN clause is never empty. For example, selecting
    /// processes 3 and 7 builds "0,3,7", and selecting none builds "0".
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        //For Selecting Campaigns for Selected Process in Campaign Listbox

        String Process_Id = "0";

        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected == true && Process_Name.Items[i].Text != "--Select--")
            {
                Process_Id = Process_Id + "," + Process_Name.Items[i].Value;
            }
        }

        BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name " +
                                       "FROM Campaign_Master " +
                                       "WHERE Status ='True' " +
                                       "AND Process_Id IN (" + Process_Id + ") ORDER BY Campaign_Name");

        Campaign_Name.SelectedIndex = 0;
    }

    /// <summary>
    /// The first result column becomes the item value and the second becomes the display text. When
    /// the query returns no rows, DataBind is skipped and the list is left empty.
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
    /// <summary>
    /// Runs sp_GetAgentStatusProcessWise with the joined campaign ids, the session user, an empty
    /// third argument and the session "ipExt". This needs Page_Load to have stored "ipExt" earlier
    /// in the same session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetAgentStatusCampaignWise(String[] CampaignIds,String status)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (CampaignIds != null)
        {
            dt = fc.GetData("EXEC sp_GetAgentStatusProcessWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "','','" + HttpContext.Current.Session["ipExt"].ToString()+"'");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    
    /// <summary>
    /// User id "1" gets every active campaign under the given processes. Any other user gets only
    /// campaigns with a CAMPAIGN_RIGHTS row for that user where View_Campaign is 1.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string GetCampaigns(String[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (ProcessName != null)
        {
            if (System.Web.HttpContext.Current.Session["UserId"].ToString() == "1")
            {
                dt = fc.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE  Status ='True' AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");
            }
            else
            {
                dt = fc.GetData("SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id " +
                    " WHERE Status ='True' AND USER_ID=" + System.Web.HttpContext.Current.Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + JoinIds(ProcessName) + ") ORDER BY Campaign_Name");
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    /// <summary>
    /// Unlike the other readers, this method has no null check and returns the result of
    /// sp_acdstatus directly.
    /// </summary>
    [WebMethod(true)]
    public static string GetAcdStatus(String[] campaignIds)
    {
        FunciotnClass fc = new FunciotnClass();
        DataTable dt = fc.GetData("EXEC sp_acdstatus '" + JoinIds(campaignIds) + "'");
        return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
    }
    [WebMethod(EnableSession = true)]
    public static string GetDispositionStatus(String[] ProcessName, String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (ProcessName != null)
        {
            // The procedure runs once per process id, and each result is merged into one table.
            // The first merge gives the empty table its schema, and later merges append rows. For
            // example, ["2","x"] runs the procedure for 2 and then for 0, because ToId maps
            // non-numeric entries to 0.
            for (int i = 0; ProcessName.Length > i; i++)
            {
                dt.Merge(fc.GetData("sp_GetDispositionStatus " + ToId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }

    [WebMethod(EnableSession = true)]
    public static string GetCDRData(String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (CampaignIds != null)
        {
            dt = fc.GetData("sp_GetCDRData '" + JoinIds(CampaignIds) + "'");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [WebMethod(EnableSession = true)]
    public static string GetCallingData(String[] CampaignIds, String[] ProcessName)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        // Both arrays must be non-null; otherwise an empty string is returned. The procedure runs
        // once per process, and the rows are merged as in GetDispositionStatus.
        if (CampaignIds != null && ProcessName != null)
        {
            for (int i = 0; ProcessName.Length > i; i++)
            {
                dt.Merge(fc.GetData("EXEC sp_GetCallingData " + ToId(ProcessName[i]) + ",'" + JoinIds(CampaignIds) + "'"));
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [WebMethod(EnableSession = true)]
    public static string GetAHTASA(String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (CampaignIds != null)
        {
            // The procedure receives a whole SQL fragment as one quoted string literal. For
            // example, ids ["4","9"] pass ' AND AMS_LOG.Campaign_ID IN (4,9)'.
            dt = fc.GetData("[sp_GetASA_AHT] ' AND AMS_LOG.Campaign_ID IN (" + JoinIds(CampaignIds) + ")'");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [WebMethod(EnableSession = true)]
    public static string GetDID(String[] campaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (campaignIds != null)
        {
            // Rows are grouped per DID. The query counts the trunk rows, sums queue as a smallint
            // and counts rows that have a non-empty Agent_Name as on call. Rows with a blank DID
            // are excluded, and a missing DID_Name comes back as ''.
            dt = fc.GetData("SELECT TRUNK_STATUS.did_no,ISNULL(DID_Name,'')did_name,Count(*) totalcall,SUM(CONVERT(Smallint,queue)) queue,sum(CASE WHEN Agent_Name!='' THEN 1 ELSE 0 END) oncall "+
                " FROM TRUNK_STATUS LEFT JOIN DID_MASTER ON DID_MASTER.DID_No = TRUNK_STATUS.DID_No WHERE TRUNK_STATUS.did_no != '' "+
                " AND Campaign_id IN(" + JoinIds(campaignIds) + ") GROUP BY TRUNK_STATUS.did_no, DID_name");
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }
        return "";
    }
    [WebMethod(EnableSession = true)]
    public static string GetAgents(String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        if (CampaignIds != null)
        {
             dt = fc.GetData("EXEC sp_GetAgentStatusCampaignWise'" + JoinIds(CampaignIds) + "','" + HttpContext.Current.Session["UserID"] + "'");
            DataView view = dt.DefaultView;
            // Only distinct AgentName values are returned, so an agent that appears in several
            // campaign rows is listed once.
            DataTable distinctValues = view.ToTable(true, "AgentName");
            return Newtonsoft.Json.JsonConvert.SerializeObject(distinctValues);
            
        }
        return "";
    }
    /// <summary>
    /// "All" targets every extension row in the given campaigns; any other name targets rows with
    /// that agent name. Single quotes are removed from the text and the name before they are
    /// embedded, and the N prefix keeps the notification as a Unicode literal. The log entry is
    /// written whether or not any row was updated. "SUCCESS" is returned only when ExecuteCommand
    /// returns a positive count.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string SendNotification(String AgentName, String notification,String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        MyDataPage objLog = new MyDataPage();
        if (AgentName != null)
        {
            int success = 0;
            if (AgentName == "All")
            {
                success = fc.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Campaign_Id IN(" + JoinIds(CampaignIds) + ")");
                objLog.AddUserLog("Notification:" + notification.Replace("'", "") + " Campaign:" + string.Join(",", CampaignIds));
            }
            else
            {
                success = fc.ExecuteCommand("Update Admin_Extention_master set Admin_notification=N'" + notification.Replace("'", "") + "',notification_Sender='" + HttpContext.Current.Session["UserName"] + "' where Agent_Name='"+ AgentName.Replace("'", "")+"'");
                objLog.AddUserLog("Notification:" + notification.Replace("'", "") + " Agent:" + AgentName.Replace("'", ""));
            }
            if (success > 0)
            {
                return "SUCCESS";
            }
            return "FAIL";
        }
        return "FAIL";
    }

    [WebMethod(EnableSession = true)]
    public static string Logout(String AgentName, String[] CampaignIds)
    {
        DataTable dt = new DataTable();
        FunciotnClass fc = new FunciotnClass();
        MyDataPage objLog = new MyDataPage();
        // The logout permission is read again from User_Master, so a client that alters the
        // CanLogout hidden field gains nothing. A missing session or a flag other than 1 returns
        // "FAIL".
        if (HttpContext.Current.Session["UserId"] == null || fc.ExecuteScalar("SELECT ISNULL(Can_Log_Out_Agent,0) FROM User_Master WHERE User_Id = " + fc.StringToInt(HttpContext.Current.Session["UserId"].ToString())) != 1)
        {
            return "FAIL";
        }
        if (AgentName != null)
        {
            if (AgentName == "Logout All")
            {
                int isTeamLeader = fc.ExecuteScalar("SELECT ISNULL(IsTeamLeader,0) FROM User_Master WHERE User_Id = " + fc.StringToInt(HttpContext.Current.Session["UserID"].ToString()));
                DataTable dtall = new DataTable();
                // A team leader logs out every agent assigned to them, whatever campaigns were
                // passed. Other users log out the named agents in the given campaigns.
                if (isTeamLeader ==1)
                {
                    dtall = fc.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IN(SELECT Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id = "+ fc.StringToInt(HttpContext.Current.Session["UserID"].ToString()) + ")");
                }
                else
                {
                    dtall = fc.GetData(@"select AE.Extention_No,AE.Agent_Name,CM.Campaign_Id,CM.Process_Id from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No 
                    JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id
                    where Agent_Name IS NOT NULL AND CM.Campaign_Id IN(" + JoinIds(CampaignIds) + ")");
                }
               
                // One AdminLogout call is made per row. An agent whose extension is linked to two
                // campaigns gets two calls, one for each campaign and its process.
                for (int i = 0; dtall.Rows.Count > i; i++)
                {
                    fc.ExecuteCommand("UpdateCRMState 'AdminLogout','" + dtall.Rows[i]["Extention_No"].ToString() + "','','','" + dtall.Rows[i]["Agent_name"].ToString() + "','" + dtall.Rows[i]["Campaign_Id"].ToString() + "','" + dtall.Rows[i]["Process_Id"].ToString() + "','',0");
                }
                objLog.AddUserLog("Log Out All: AdminLogout Campaign Ids :" + string.Join(",", CampaignIds));
            }
            else
            {
                DataTable DT = fc.GetData("select CM.Campaign_Id,CM.Process_Id,AE.Extention_No,AE.Agent_Name from Admin_Extention_Master AE JOIN Extention_ACD EA ON AE.Extention_No=EA.Extention_No " +
                    "JOIN Campaign_Master CM ON CM.Campaign_Id=EA.Campaign_Id " +
                    "where Agent_Name='" + AgentName.Trim().Replace("'", "''") + "'");

                // Only the first matching row is used. That row gets AdminLogout followed by
                // Logout. An unknown agent triggers no command, yet the method still returns
                // "SUCCESS", as it also does when AgentName is null.
                if (DT.Rows.Count > 0)
                {
                    fc.ExecuteCommand("UpdateCRMState 'AdminLogout','" + DT.Rows[0]["Extention_No"].ToString() + "','','','" + DT.Rows[0]["Agent_name"].ToString() + "','" + DT.Rows[0]["Campaign_Id"].ToString() + "','" + DT.Rows[0]["Process_Id"].ToString() + "','',0");
                    fc.ExecuteCommand("UpdateCRMState 'Logout','" + DT.Rows[0]["Extention_No"].ToString() + "','','','" + DT.Rows[0]["Agent_name"].ToString() + "','" + DT.Rows[0]["Campaign_Id"].ToString() + "','" + DT.Rows[0]["Process_Id"].ToString() + "','',0");
                    objLog.AddUserLog("Log Out Agent : " + AgentName.Trim());
                }
            }
           
        }
        return "SUCCESS";
    }

    [WebMethod(EnableSession = true)]
    public static string PauseExtention(String AgentName,String sPause)
    {
         
        MyDataPage objLog = new MyDataPage();
        FunciotnClass fc = new FunciotnClass();
        if (HttpContext.Current.Session["UserId"] == null)
        {
            return "";
        }
        // "P" pauses the extension and any other value unpauses it. The returned code is the
        // opposite action, so a caller that sends back the returned value toggles the state each
        // time.
        if (sPause=="P")
        {
            fc.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            objLog.AddUserLog("Agent : " + AgentName + " Pause");
            return "U";
        }
        else
        {
            fc.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + AgentName.Trim().Replace("'", "''") + "'");
            objLog.AddUserLog("Agent : " + AgentName + " UnPause");
            return "P";
        }
    }
    [WebMethod(EnableSession = true)]
    public static string GetCpuAndRam()
    {
        // The first NextValue on a processor-time counter reads 0, so up to three samples are
        // taken 100 ms apart. Later reads are made only while the value is exactly 0 or 100.
        // Convert.ToInt32 rounds the float to the nearest integer, with halves going to even.
        PerformanceCounter totalcpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);

        int cput = Convert.ToInt32(totalcpuCounter.NextValue());
        Thread.Sleep(100);
        if (cput == 0 || cput == 100)
        {
            cput = Convert.ToInt32(totalcpuCounter.NextValue());
            Thread.Sleep(100);
        }
        if (cput == 0 || cput == 100)
        {
            cput = Convert.ToInt32(totalcpuCounter.NextValue());
            Thread.Sleep(100);
        }

        Microsoft.VisualBasic.Devices.ComputerInfo ComputerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
        CInfo cInfo = new CInfo();
        
        // Byte counts are divided by 1048576 in integer arithmetic, giving whole mebibytes.
        cInfo.ramAv = Convert.ToInt32(ComputerInfo.AvailablePhysicalMemory / 1048576);
        cInfo.TotalRam = Convert.ToInt32(ComputerInfo.TotalPhysicalMemory / 1048576);
        cInfo.RamUsed = cInfo.TotalRam- cInfo.ramAv;
        // Integer percentage, truncated. For example, a total of 16384 and 4096 available gives
        // 12288 used and 12288*100/16384 = 75.
        cInfo.RamUsedper = (cInfo.TotalRam - cInfo.ramAv) * 100 / cInfo.TotalRam;
        cInfo.cpu = cput;
        return Newtonsoft.Json.JsonConvert.SerializeObject(cInfo);
    }

    /// <summary>
    /// Entries that do not parse as int are dropped. For example, ["3","a","12"] gives "3,12", and
    /// an array with no valid entries gives "". int.TryParse also accepts surrounding spaces and a
    /// sign, so " -5" is kept as written.
    /// </summary>
    private static string JoinIds(String[] ids)
    {
        return string.Join(",", ids.Where(id => IsId(id)));
    }

    private static string ToId(String id)
    {
        return IsId(id) ? id : "0";
    }

    private static bool IsId(String id)
    {
        int value;
        return int.TryParse(id, out value);
    }

    /// <summary>
    /// Serialized as-is by JsonConvert, so the client sees these exact property names. The memory
    /// values are in mebibytes, and RamUsedper and cpu are whole percentages.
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
