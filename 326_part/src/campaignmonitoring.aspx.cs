/*
 * Lets a signed-in user pick processes, campaigns, a date and time window and one or more report
 * types, then opens each chosen report in its own browser window through registered client script.
 * On the first load Page_Load runs the rights check, fills the process list and resets the form.
 * Changing the process selection rebuilds the campaign list from the chosen process ids. The
 * submit handler writes the chosen campaign ids and SQL date fragments into session state, builds
 * query strings from the process names or ids, and registers one window.open script per selected
 * report.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;

public partial class CampaignMonitoring : MyDataPage

{

    /// <summary>
    /// Returns the current context profile cast with `as`, so the result is null if the profile is
    /// of another type.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return Context.Profile as DefaultProfile; }
    }
    /// <summary>
    /// Same pattern as Profile: an `as` cast of the running application instance, null if it is of
    /// another type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return Context.ApplicationInstance as ASP.global_asax; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so an error from a previous submit does not stay on screen.
        lblMessage.Text = "";
        if (!Page.IsPostBack)
        {
            // Passes the page file name, the name without its extension and the session user id;
            // the three right labels are passed by reference to the check.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Lists only processes the user may view that are neither back-end nor closed, ordered
            // by name; single quotes in the user id are doubled before it goes into the SQL text.
            FunctionClassObj.BindListBox(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"].ToString()).Replace("'", "''") + "' AND View_Process = 'True' AND IsBackEnd = 0 AND IsClosed = 0 ORDER BY Process_Name");
            // Runs after binding because ResetAll sets the process list's selected index to 0,
            // which needs the list filled.
            ResetAll();
        }

        // Runs on postbacks as well, so the company name is queried on every request.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting with "0" keeps the IN list from being empty: selecting ids 4 and 9 gives
        // "0,4,9", and selecting nothing gives "0".
        string Pid = "0";
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected == true && Process_Name.Items[i].Text != "--Select--")
            {
                long ProcessId;
                // Only values that parse as a long are appended, so the IN list holds only
                // numbers.
                if (long.TryParse(Process_Name.Items[i].Value, out ProcessId))
                    Pid = Pid + "," + Process_Name.Items[i].Value;
            }
        }
        // The user named admin sees every active campaign of the chosen processes; any other user
        // sees only campaigns granted with View_Campaign in CAMPAIGN_RIGHTS.
        if(Convert.ToString(Session["UserName"]) == "admin")
        { 
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + Pid + ") ORDER BY Campaign_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON " +
            "CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + Pid + ") ORDER BY Campaign_Name");
        }
        Campaign_Name.SelectedIndex = 0;
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Reset first so ids from an earlier submit do not carry over; selecting campaigns 3 and 7
        // yields "3,7", and with none selected the value stays null.
        Session["CampaignId"] = null;
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected == true && Campaign_Name.Items[i].Text != "--Select--")
            {
                if (Session["CampaignId"] == null)
                {
                    Session["CampaignId"] = Campaign_Name.Items[i].Value;
                }
                else
                {
                    Session["CampaignId"] += "," + Campaign_Name.Items[i].Value;
                }
            }
        }
        string strProcessName, strProcessId;
        strProcessName = "";
        strProcessId = "";
        int ProcessCount = 0;
        // Names and ids of the selected processes are joined with "-", e.g. ids 4 and 9 give
        // "4-9", while ProcessCount counts them for the single-process reports below.
        for (int i = 0; i < Process_Name.Items.Count; i++)
        {
            if (Process_Name.Items[i].Selected == true && Process_Name.Items[i].Text != "--Select--")
            {
                if (strProcessName == "")
                {
                    strProcessName = Process_Name.Items[i].Text;
                    strProcessId = Process_Name.Items[i].Value;
                }
                else
                {
                    strProcessName = strProcessName + "-" + Process_Name.Items[i].Text;
                    strProcessId = strProcessId + "-" + Process_Name.Items[i].Value;
                }
                ProcessCount += 1;
            }
        }
        // The name is URL-escaped first so it is safe as a query value, then
        // JavaScript-string-encoded because it sits inside a single-quoted script literal.
        strProcessName = HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(strProcessName));
        // Each bound is stored as a ready SQL fragment combining the converted date with the
        // chosen hour and minute, or as an empty string when the text is not a date.
        if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
        {
            Session["StartDate"] = " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + Fromhh.SelectedValue + ":" + FromMM.SelectedValue + "'";
        }
        else
        {
            Session["StartDate"] = string.Empty;
        }
        if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
        {
            // The end bound is inclusive, like the start bound.
            Session["EndDate"] = " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ToHH.SelectedValue + ":" + ToMM.SelectedValue + "'";
        }
        else
        {
            Session["EndDate"] = string.Empty;
        }
            // Reports 0, 1, 3, 4, 5, 6, 8, 9 and 10 are refused without a campaign; this guard
            // also keeps the ToString calls on Session["CampaignId"] in the first two branches
            // from running on null.
            if (Session["CampaignId"] == null)
            {
                if (Report_Type.Items[0].Selected == true || Report_Type.Items[1].Selected == true || Report_Type.Items[3].Selected == true || Report_Type.Items[4].Selected == true || Report_Type.Items[5].Selected == true || Report_Type.Items[6].Selected == true || Report_Type.Items[8].Selected == true || Report_Type.Items[9].Selected == true || Report_Type.Items[10].Selected == true || Report_Type.Items[10].Selected == true)
                {
                    lblMessage.Text = "One or more campaign name required.";
                    return;
                }
            }
        // Each block has its own key so several windows can be opened from one response; the
        // window name adds the campaign ids without commas, so "3,7" gives
        // "AgentStatusCampaignWise37" and a different campaign set opens a separate window.
        if (Report_Type.Items[0].Selected == true)   // AGENT STATUS(Campaign Wise)
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script0", "window.open('AgentStatusCampaignWise.aspx?Process=" + strProcessName + "','AgentStatusCampaignWise" + Session["CampaignId"].ToString().Replace(",", "") + "','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);

        if (Report_Type.Items[1].Selected == true)   // AGENT STATUS(Process Wise)
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script1", "window.open('AgentStatusProcessWise.aspx?Process=" + strProcessName + "','AgentStatusProcessWise" + Session["CampaignId"].ToString().Replace(",", "") + "','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);

        // Convert.ToString turns a null campaign id into an empty string, so this report works
        // with no campaign chosen.
        if (Report_Type.Items[2].Selected == true)   // AGENT STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script01", "window.open('AgentStatus.aspx?Process=" + strProcessName + "','AgentStatus" + Convert.ToString(Session["CampaignId"]).Replace(",", "") + "','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);

        // The dash-joined process ids go in the query string next to the encoded names.
        if (Report_Type.Items[3].Selected == true)   // EMAIL STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script2", "window.open('TicketStatus.aspx?ProcessId=" + strProcessId + "&Process=" + strProcessName + "','EmailStatus','height=400,width=500,resizable=yes,scrollbars=yes')", true);

        if (Report_Type.Items[7].Selected == true)   // CRM STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script6", "window.open('CRMStatus.aspx?Process=" + strProcessName + "','CRMStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        // Shares the window name CRMStatus with the previous report, so if both are selected the
        // second open loads into the same named window.
        if (Report_Type.Items[8].Selected == true)   // CRM STATUS (PIE CHART)
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script7", "window.open('CRMStatusPieChart.aspx?Process=" + strProcessName + "','CRMStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        if (Report_Type.Items[9].Selected == true)   // PBX STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script8", "window.open('PBXStatus.aspx?Process=" + strProcessName + "','PBXStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        // Shares the window name PBXStatus with the PBX STATUS report above.
        if (Report_Type.Items[10].Selected == true)   // PBX STATUS (PIE CHART)
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script9", "window.open('PBXStatusPieChart.aspx?Process=" + strProcessName + "','PBXStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        if (Report_Type.Items[11].Selected == true)   // IVR STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script10", "window.open('CallOnIVR.aspx?Process=" + strProcessName + "','CallOnIVR','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        if (Report_Type.Items[12].Selected == true)   // ACD STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script11", "window.open('ACDStatus.aspx?Process=" + strProcessName + "','ACDStatus','height=400,width=500,resizable=yes,scrollbars=yes')", true);

        // Like the agent status windows, the window name is made unique per campaign set.
        if (Report_Type.Items[13].Selected == true)  // QUEUE STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script13", "window.open('QueueStatus.aspx?Process=" + strProcessName + "','QueueStatus" + Convert.ToString(Session["CampaignId"]).Replace(",", "") + "','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        if (Report_Type.Items[14].Selected == true)   // CONFERENCE STATUS
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script14", "window.open('ConferenceStatus.aspx?Process=" + strProcessName + "','ConferenceStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

        // These reports are opened only when exactly one process is selected.
        if (Report_Type.Items[4].Selected == true || Report_Type.Items[5].Selected == true || Report_Type.Items[6].Selected == true || Report_Type.Items[15].Selected == true || Report_Type.Items[16].Selected==true)
        {
            if (ProcessCount == 1)
            {
                if (Report_Type.Items[4].Selected == true)   // DISPOSITION DETAILS
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script3", "window.open('DispositionDetails.aspx?ProcessId=" + strProcessId + "&Process=" + strProcessName + "','DispositionStatus','height=400,width=500,resizable=yes,scrollbars=yes')", true);

                if (Report_Type.Items[5].Selected == true)   // CAMPAIGN STATUS
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script4", "window.open('CampaignLogStatus.aspx?ProcessId=" + strProcessId + "&Process=" + strProcessName + "','CampaignStatus','height=400,width=600,resizable=yes,scrollbars=yes')", true);

                if (Report_Type.Items[6].Selected == true)   // LIST STATUS
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script5", "window.open('ListLogStatus.aspx?ProcessId=" + strProcessId + "&Process=" + strProcessName + "','ListStatus','height=400,width=760,resizable=yes,scrollbars=yes')", true);

                if (Report_Type.Items[15].Selected == true)   // Supervisor monitoring
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script12", "window.open('SuperviorMonitor.aspx?Process=" + strProcessName + "','SuperviorMonitor','height=400,width=600,resizable=yes,scrollbars=yes')", true);
                
                // SelectedValue returns the first selected item in each list, and the script key
                // is built from the campaign id.
                if (Report_Type.Items[16].Selected == true)   // Campaign Dashboard
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script" + Campaign_Name.SelectedValue + "", "window.open('CampaignDashboard.aspx?ProcessId=" + Process_Name.SelectedValue + "&CampaignId=" + Campaign_Name.SelectedValue + "','CampaignDashboard','height=400,width=600,resizable=yes,scrollbars=yes')", true);
            }
            else if (Report_Type.Items[4].Selected == true || Report_Type.Items[5].Selected == true || Report_Type.Items[6].Selected == true || Report_Type.Items[15].Selected == true)
            {
                lblMessage.Text = "Only one process at a time allowed.";
            }
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ResetAll();
    }

    public void ResetAll()
    {
        Campaign_Name.Items.Clear();
        Campaign_Name.SelectedIndex = Process_Name.SelectedIndex = 0;
        // Defaults the window to today at 00:00 in dd/MM/yyyy format, with no end date.
        From_Date.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
        To_Date.Text = string.Empty;
        Fromhh.SelectedValue = FromMM.SelectedValue = "00";
        // Only items 1 to 7 are cleared here; items from 8 onwards keep their current selection.
        Report_Type.Items[0].Selected = true;
        Report_Type.Items[1].Selected = Report_Type.Items[2].Selected = Report_Type.Items[3].Selected = Report_Type.Items[4].Selected = Report_Type.Items[5].Selected = Report_Type.Items[6].Selected = Report_Type.Items[7].Selected = false;
    }
}
