/*
 * Runs a single-record editor for call-center agents stored in Admin_Agent_Master, plus a search
 * tab, a bulk-edit grid and the agent's linked campaigns, processes, report, custom report and
 * dashboard rights, and per-campaign skill levels. Page_Load sets the table name, sort column and
 * process-filtered query used by the inherited paging, then on the first request fills the lookup
 * lists and shows one record through DisplayData. Toolbar commands arrive in MyRefresh. There,
 * Save runs SaveCheck and then rewrites the master row and each child table by deleting the
 * agent's rows and inserting the current ones. The rights and skill grids are edited against
 * DataTables kept in Session, which their RowDataBound handlers read by row index. The current
 * position, row id, loaded name and mode live in hidden labels so they survive postbacks.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

public partial class cp_AgentMaster : MyDataPage
{
    /// <summary>
    /// Returns the request's application object cast to the site's typed global class; the cast
    /// throws if the application instance is of another type.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Exposes the master page as Administrator_MasterPage so this page can call its DisplayError,
    /// DisplayMessage and registerpostback members directly.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    /// <summary>
    /// Gives typed access to the current user's profile by casting Context.Profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Runs on every request, postbacks included: the table settings and position are restored
    /// first because the toolbar, search and save paths later in the request build their queries
    /// from them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Admin_Agent_Master";
        TableOrderBy = "Agent_Name";
        // Limits paged records to the processes listed in Session["UserProcessId"], a
        // comma-separated list spliced into IN (...). row_id is the row's time_stamp as an int,
        // which SaveCheck uses for its concurrency test, and row_no numbers the records in
        // Agent_Name order.
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where Pid IN ("+ Convert.ToString(Session["UserProcessId"])+ ")";
        // currentPosition is read back from the hidden label because the field itself is not kept
        // between requests; the label must always hold an integer or Convert.ToInt32 throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // Lookup lists and the first record are loaded only on the first request; on postbacks the
        // controls keep their items and selections through view state.
        if (!Page.IsPostBack)
        {
            // Fills the three hidden right labels for this page and user; MyRefresh later compares
            // their text with "False" to block Add, Save and Delete.
            base.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), (Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath)), Convert.ToString(Session["UserId"]),ref lblAddRight,ref lblEditRight,ref lblDelRight);
            FunctionClassObj.BindDropDown(ref dtProcessName, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            // User id 1 gets every extension; any other user gets only extensions of their own PBX
            // group, found by joining extensions, PBX groups and users on Group_Id.
            if (Session["UserId"].ToString()== "1")
            {
                FunctionClassObj.BindDropDown(ref Extention_No, "SELECT Extention_No,Extention_No FROM Admin_Extention_Master ORDER BY 1");
            }
            else
            {
                FunctionClassObj.BindDropDown(ref Extention_No, "SELECT Extention_No,Extention_No FROM Admin_Extention_Master JOIN PBXGroup_Master ON "
                    + "Admin_Extention_Master.Group_Id=PBXGroup_Master.Group_Id JOIN User_Master ON User_Master.Group_Id=PBXGroup_Master.Group_Id "
                    + "WHERE USER_ID=" + FunctionClassObj.StringToInt(Session["UserId"].ToString()) + "  ORDER BY 1");
            }
           
            // Only processes with IsBackend 0 and process_status 1 can be linked to the agent, and
            // they are further limited to the user's own processes.
            FunctionClassObj.BindListBox(ref Progressive_Process, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") AND IsBackend=0 and process_status=1 ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref searchProcessName, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            // User_Id > 1 keeps user id 1 out of the team-leader choices.
            FunctionClassObj.BindDropDown(ref ddlTeamLead, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
            FunctionClassObj.BindDropDown(ref searchTeamLeader, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
            FunctionClassObj.BindDropDown(ref searchGroup, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
            FunctionClassObj.BindDropDown(ref Search_Agent_Name, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master ORDER BY 1");

            FunctionClassObj.BindDropDown(ref dtProcessName, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref searchProcessName, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref ddlTeamLead, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
            FunctionClassObj.BindDropDown(ref searchTeamLeader, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
            FunctionClassObj.BindDropDown(ref searchGroup, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
            FunctionClassObj.BindDropDown(ref Search_Agent_Name, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master ORDER BY 1");

            // These are the header dropdowns of the bulk-edit grid; changing one copies its value
            // into every grid row through the searchProcessId0 to searchExtensionId0 handlers.
            FunctionClassObj.BindDropDown(ref searchProcessId0, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref searchTeamLeaderId0, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
            FunctionClassObj.BindDropDown(ref searchExtensionId0, "SELECT Extention_No,Extention_No FROM Admin_Extention_Master ORDER BY 1");
            FunctionClassObj.BindDropDown(ref searchGroupId0, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");

            // With an Id in the query string, GetData is given Agent_Name and that value so the
            // named agent opens directly; without one GetData is called with no filter.
            if (Request.QueryString["Id"] != null)
            {
                GetData("Agent_Name", Request.QueryString["Id"].ToString());
            }
            else
            {
                GetData();
            }
            
            // DisplayData copies the first row of dtMain into the form, or clears the form when
            // dtMain is empty.
            DisplayData();

            // With no records the mode is blanked, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        // Appends Company_Name from the first Company_Setup row to the page title on every
        // request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // The Excel and Word export buttons are handed to the master's registerpostback on every
        // request, postbacks included.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Page_Load runs before control click handlers, so MyRefresh repeats this call after it
        // changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    #region "Subs & Functions"
    /// <summary>
    /// Fills the editor from the first row of dtMain, then reloads the agent's campaigns,
    /// processes, rights and skill rows keyed by the name now in txtAgentName. txtAgentName is set
    /// near the top, before those loaders read it.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            // Keeps the name dropdown in step with the record being shown, so it follows
            // navigation as well.
            FunctionClassObj.SelectValue(ref Search_Agent_Name, dtMain.Rows[0]["Agent_Name"].ToString());
            txtAgentName.Text = dtMain.Rows[0]["Agent_Name"].ToString();
            Emp_Code.Text = dtMain.Rows[0]["Emp_Code"].ToString();
            // The main process is selected here, before CampaignWiseSkillLevel binds the skill
            // grid below, because gvSkillLevel_RowDataBound filters its campaign choices by
            // dtProcessName.
            FunctionClassObj.SelectValue(ref dtProcessName, dtMain.Rows[0]["Pid"].ToString());

            // Campaign choices come from the processes linked to the agent in Admin_Agent_Process,
            // not from the main Pid, matching the list Progressive_Process_SelectedIndexChanged
            // builds when those links change.
            FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id IN"
                + "(" + "SELECT PID FROM Admin_Agent_Process WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'" + ")");
            FunctionClassObj.SelectValue(ref Extention_No, dtMain.Rows[0]["ExtentionNo"].ToString());

            // lblRowId keeps the time_stamp value used by SaveCheck and Delete; lblAgentName keeps
            // the name as loaded, so an update can still find the row after txtAgentName has been
            // edited.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            lblAgentName.Text = dtMain.Rows[0]["Agent_Name"].ToString();
            Skill_Level.Text = dtMain.Rows[0]["Skill_Level"].ToString();
            Contact_No.Text = dtMain.Rows[0]["Contact_No"].ToString();
            aGSM_SMS_PORT.Text = dtMain.Rows[0]["aGSM_SMS_PORT"].ToString();
            Agent_Desc.Text = dtMain.Rows[0]["Agent_Desc"].ToString();
            FunctionClassObj.SelectValue(ref ddlTeamLead, dtMain.Rows[0]["Team_Leader_Id"].ToString());
            // The flag columns are passed as text to SelectValue; Save writes the same columns
            // back as the text 'True' or 'False'.
            FunctionClassObj.SelectValue(ref chkDisable, dtMain.Rows[0]["Disable"].ToString());
            FunctionClassObj.SelectValue(ref chkChangePassw, dtMain.Rows[0]["Change_Pasw"].ToString());
            FunctionClassObj.SelectValue(ref chkViewReport, dtMain.Rows[0]["View_Report"].ToString());
            FunctionClassObj.SelectValue(ref chkShow_All_Process_Call, dtMain.Rows[0]["Show_all_process_call"].ToString());
            FunctionClassObj.SelectValue(ref chkEdit_Calllog, dtMain.Rows[0]["Edit_Calllog"].ToString());
            FunctionClassObj.SelectValue(ref chkExport_Report, dtMain.Rows[0]["Export_Report"].ToString());
            FunctionClassObj.SelectValue(ref chkAnswer_Email, dtMain.Rows[0]["Answer_Email"].ToString());
            FunctionClassObj.SelectValue(ref chkView_Custom_Report, dtMain.Rows[0]["View_Custom_Report"].ToString());
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            Agent_Target.Text = dtMain.Rows[0]["Agent_Target"].ToString();
            
            IMEI_NO.Text = dtMain.Rows[0]["IMEI"].ToString();
            GSM_IP.Text = dtMain.Rows[0]["GSM_IP"].ToString();

            // Clears every selection first so campaigns of the previously shown agent do not stay
            // selected. Then each Campaign_Id in Admin_Agent_Campaign selects the item with the
            // same value; ids with no matching item are ignored.
            foreach (ListItem lst in Campaign_Name.Items)
            {
                lst.Selected = false;
            }
            dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'");
            foreach (DataRow chkDr in dtTemp.Rows)
            {
                foreach (ListItem lst in Campaign_Name.Items)
                {
                    if (lst.Value.ToString() == chkDr[0].ToString())
                        lst.Selected = true;
                }
            }
            // The same clear-then-mark pass for linked processes, driven by the PID rows in
            // Admin_Agent_Process.
            foreach (ListItem lst in Progressive_Process.Items)
            {
                lst.Selected = false;
            }
            dtTemp = FunctionClassObj.GetData("SELECT PID FROM Admin_Agent_Process WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'");
            foreach (DataRow chkDr in dtTemp.Rows)
            {
                foreach (ListItem lst in Progressive_Process.Items)
                {
                    if (lst.Value.ToString() == chkDr[0].ToString())
                        lst.Selected = true;
                }
            }

            // Each loader stores its table in Session before binding, because the grid's
            // RowDataBound handler reads that Session table by row index during DataBind.
            ReportRights();
            CustomReportRights();
            DashboardRights();
            CampaignWiseSkillLevel();
            FunctionClassObj.SelectValue(ref Attachment_Mandatory, dtMain.Rows[0]["Attachment_Mandatory"].ToString());
        }
        else
        {
            ClearData();
        }

        // Runs in both branches so the links to related pages always follow the current dropdown
        // selections.
        BindExternalLinks();
    }

    /// <summary>
    /// Resets the editor for a new agent: Agent_Target 0, Skill_Level 1, the first item in each
    /// dropdown and every flag unchecked. It then reloads the rights and skill grids for the now
    /// blank name and rebuilds the related-page links.
    /// </summary>
    public override void ClearData()
    {
        Agent_Target.Text = "0";
        GSM_IP.Text = IMEI_NO.Text = Agent_Desc.Text = aGSM_SMS_PORT.Text = txtAgentName.Text = lblAgentName.Text = Emp_Code.Text = Contact_No.Text= String.Empty;
        // On the multi-select Campaign_Name list, SelectedIndex = 0 selects the first item only;
        // the loop below then clears that selection along with every other.
        dtProcessName.SelectedIndex = ddlTeamLead.SelectedIndex = Campaign_Name.SelectedIndex = Group_Id.SelectedIndex = 0;
        chkAnswer_Email.Checked = chkChangePassw.Checked = chkDisable.Checked = chkViewReport.Checked = false;
        Attachment_Mandatory.Checked= chkShow_All_Process_Call.Checked = chkEdit_Calllog.Checked = chkExport_Report.Checked = chkView_Custom_Report.Checked = false;
        Skill_Level.Text = "1";
        Extention_No.SelectedIndex = 0;
        foreach (ListItem lst in Campaign_Name.Items)
        {
            lst.Selected = false;
        }
        
        // Same loader order as in DisplayData, so each Session table is replaced before its grid
        // binds.
        ReportRights();
        CustomReportRights();
        DashboardRights();
        CampaignWiseSkillLevel();

        BindExternalLinks();
    }

    /// <summary>
    /// Handles the toolbar commands. Rights checks use the labels filled in Page_Load, and unless a
    /// check returns early the method ends by updating the buttons from the resulting mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case ("Add"):
                // A right is denied only when its label holds exactly "False"; any other text,
                // including empty, lets the command through.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    // A denied Add also calls cancel(); denied Delete and Save only show the
                    // error. All three return early and skip the button update at the end.
                    this.cancel();
                    return;
                }
                else
                {
                    lblMode.Text = "Add";
                    txtAgentName.Focus();
                }
                break;
            case ("Delete"):
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is refreshed from the hidden label before the inherited delete is invoked.
                rowId = Convert.ToInt32(lblRowId.Text);

                // Campaign links are removed before the master row, using the name shown in the
                // form.
                FunctionClassObj.ExecuteCommand("DELETE Admin_Agent_Campaign WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'");

                base.MyRefresh("Delete");
                Master.DisplayMessage("Record delete sucessfully!!");
                base.AddUserLog("Agent : " + txtAgentName.Text + " Deleted.");

                // When the last record is gone, mode, row id and position are reset to their empty
                // values, and the Delete button gets a client-side alert.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    imgBtnDelete.Attributes.Add("onclick", "alert('No record to delete.')");
                }
                break;
            case ("Save"):
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // An empty mode means no record is open, so Save does nothing.
                if (lblMode.Text == "")
                    return;
                // SaveCheck also copies the four grids into their Session tables, which the insert
                // loops below read, so it must run first.
                if (!SaveCheck())
                    return;

                if (lblMode.Text == "Add")
                {

                    // Checked values are concatenated as C# bool text, so the flag columns receive
                    // 'True' or 'False'. Numeric fields pass through StringToInt before being
                    // spliced in. The initial Agent_Pwd is GetHash of the agent name, the same
                    // value btnResetPswd_Click writes.
                    command = "INSERT INTO Admin_Agent_Master(Agent_Name,Agent_Pwd,Emp_Code,Pid,Show_All_Process_Call,Change_Pasw,View_Report,Edit_Calllog,Disable,Team_Leader_Id,Answer_Email,Skill_Level,ExtentionNo,Contact_No,Group_Id,Export_Report,View_Custom_Report,aGSM_SMS_PORT,Agent_Desc,Agent_Target,Attachment_Mandatory,IMEI,GSM_IP) VALUES('"
                        + txtAgentName.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.GetHash(txtAgentName.Text.Trim().Replace("'", "''")) + "','" + Emp_Code.Text.Trim().Replace("'", "") + "',"
                        + FunctionClassObj.StringToInt(dtProcessName.SelectedValue) + ",'" + chkShow_All_Process_Call.Checked + "','" + chkChangePassw.Checked
                        + "','" + chkViewReport.Checked + "','" + chkEdit_Calllog.Checked + "','" + chkDisable.Checked + "'," + FunctionClassObj.StringToInt(ddlTeamLead.SelectedValue)
                        + ",'" + chkAnswer_Email.Checked + "'," + FunctionClassObj.StringToInt(Skill_Level.Text) + ",'" + Extention_No.SelectedValue + "','"
                        + Contact_No.Text.Replace("'", "") + "','" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "','" + chkExport_Report.Checked + "','" + chkView_Custom_Report.Checked 
                        + "','" + FunctionClassObj.StringToInt(aGSM_SMS_PORT.Text) + "','" + Agent_Desc.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(Agent_Target.Text.Trim().Replace("'", "''"))
                        + "','" + Attachment_Mandatory.Checked + "','" + IMEI_NO.Text.Replace("'", "") + "','" + GSM_IP.Text.Replace("'", "") + "')";
                    FunctionClassObj.ExecuteCommand(command);
                    base.AddUserLog("Agent : " + txtAgentName.Text + " Added.Agent Target=" + Agent_Target.Text.Trim().Replace("'", "''"));
                }
                else
                {
                    // The row is found by lblAgentName, the name as loaded, so changing
                    // txtAgentName renames the agent rather than missing the row. The new values
                    // go into the same columns the INSERT above fills, except Agent_Pwd.
                    command = "UPDATE Admin_Agent_Master SET Agent_Name = '" + txtAgentName.Text.Trim().Replace("'", "") + "',Emp_Code = '" + Emp_Code.Text.Trim().Replace("'", "")
                        + "',Pid = " + FunctionClassObj.StringToInt(dtProcessName.SelectedValue) + ",Show_all_process_call = '" + chkShow_All_Process_Call.Checked
                        + "',Change_Pasw = '" + chkChangePassw.Checked + "',View_Report = '" + chkViewReport.Checked + "',Edit_Calllog = '" + chkEdit_Calllog.Checked
                        + "',Disable = '" + chkDisable.Checked + "',Team_Leader_Id = " + FunctionClassObj.StringToInt(ddlTeamLead.SelectedValue) + ",Answer_Email = '"
                        + chkAnswer_Email.Checked + "',Skill_Level = " + FunctionClassObj.StringToInt(Skill_Level.Text) + ",ExtentionNo = '" + Extention_No.SelectedValue + "'"
                        + ",Contact_No = '" + Contact_No.Text.Replace("'", "") + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "',Export_Report = '" + chkExport_Report.Checked
                        + "',View_Custom_Report = '" + chkView_Custom_Report.Checked + "',aGSM_SMS_PORT='" + FunctionClassObj.StringToInt(aGSM_SMS_PORT.Text) + "',Agent_Desc='"  
                        + Agent_Desc.Text.Trim().Replace("'", "''") + "',Agent_Target='" + FunctionClassObj.StringToInt(Agent_Target.Text.Trim().Replace("'", "''")) + "',Attachment_Mandatory='"
                        + Attachment_Mandatory.Checked + "',IMEI='" + IMEI_NO.Text.Replace("'", "") + "',GSM_IP='" + GSM_IP.Text.Replace("'", "")
                        + "' WHERE Agent_Name = '" + lblAgentName.Text.Trim().Replace("'", "''") + "'";
                    FunctionClassObj.ExecuteCommand(command);
                    base.AddUserLog("Agent : " + txtAgentName.Text + " Edited.Agent Target=" + Agent_Target.Text.Trim().Replace("'", "''") );
                }
                //Update Campaign Table
                FunctionClassObj.ExecuteCommand("DELETE Admin_Agent_Campaign WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'");
                // Each selected campaign other than the "--Select--" item becomes one
                // Admin_Agent_Campaign row. For example, two selected campaigns give two inserts
                // after the delete above.
                foreach (ListItem lst in Campaign_Name.Items)
                {
                    if (lst.Selected == true && lst.Value != "--Select--")
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Campaign_Id,Agent_Name) Values(" + lst.Value + ",'" + txtAgentName.Text.Replace("'", "").Trim() + "')");
                    }
                }
                //Update Report Rights
                FunctionClassObj.ExecuteCommand("DELETE Report_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
                // SaveCheck refreshed this Session table from gvReportRights. Rows with
                // "--Select--" or an empty first column are skipped, including the blank row
                // FillGrid adds to an empty table.
                dtTemp = (DataTable)Session["ProcessReportRights"];
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Report_Rights_Agent(Agent_Name,Report_Id) Values('" + txtAgentName.Text.Replace("'", "") + "'," + dtTemp.Rows[i]["Report_Id"] + ")");
                    }
                }
                //Update Custom Report Rights
                FunctionClassObj.ExecuteCommand("DELETE Custom_Report_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
                // The same delete-then-reinsert pass for custom report rights, using the table
                // SaveCheck refreshed from gvCustomReportRights.
                dtTemp = (DataTable)Session["CustomReportRights"];
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Custom_Report_Rights_Agent(Agent_Name,Report_Id) Values('" + txtAgentName.Text.Replace("'", "") + "'," + dtTemp.Rows[i]["Report_Id"] + ")");
                    }
                }

                //Update Dashboard Rights
                FunctionClassObj.ExecuteCommand("DELETE Dashboard_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
                // Dashboard rights are stored by Dashboard_Id; the first-column test again skips
                // the blank row of an empty grid.
                dtTemp = (DataTable)Session["DashboardRights"];
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Dashboard_Rights_Agent(Agent_Name,Dashboard_Id) Values('" + txtAgentName.Text.Replace("'", "") + "'," + dtTemp.Rows[i]["Dashboard_Id"] + ")");
                    }
                }

                //Update Skill Level
                FunctionClassObj.ExecuteCommand("DELETE Agent_Campaign_Skill_Level WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
                // Each skill row inserts Campaign_Id, Skill_Level, Incoming_Calls and Call_limit.
                // The three numbers pass through StringToInt, and SaveCheck has already required
                // Skill_Level to be from 0 to 10.
                dtTemp = (DataTable)Session["SkillLevel"];
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Agent_Campaign_Skill_Level(Agent_Name,Campaign_Id,Skill_Level,Incoming_Calls,Call_limit) Values('" + txtAgentName.Text.Replace("'", "") + "',"
                            + dtTemp.Rows[i]["Campaign_Id"] + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Skill_Level"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Incoming_Calls"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Call_limit"].ToString()) + ")");
                    }
                }

                //Update Process Table
                FunctionClassObj.ExecuteCommand("DELETE Admin_Agent_Process WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "").Trim() + "'");
                // Linked processes are rewritten from the Progressive_Process selections in the
                // same way as campaigns.
                foreach (ListItem lst in Progressive_Process.Items)
                {
                    if (lst.Selected == true && lst.Value != "--Select--")
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Admin_Agent_Process(PID,Agent_Name) Values(" + lst.Value + ",'" + txtAgentName.Text.Replace("'", "").Trim() + "')");
                    }
                }

                //NotifyToTMS
                if (lblMode.Text == "Add")
                {
                    // The CreateAgent request goes only to new agents, and only when SW_Modules,
                    // passed through EncryptString and StringToInt, is at least 1. The target host
                    // is read from TMS_IP in the first Company_Setup row. lblMode still reads
                    // "Add" here because it switches to "Edit" only further down.
                    dtTemp = FunctionClassObj.GetData("SELECT SW_Modules,TMS_IP FROM Company_Setup");
                    if(FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(dtTemp.Rows[0]["SW_Modules"].ToString())) >= 1)
                    {
                        // The agent name goes into the request's query string, trimmed and with
                        // single quotes removed.
                        FunctionClassObj.ExecuteURLInBackground("http://" + dtTemp.Rows[0]["TMS_IP"] + "/API/API.aspx?RequestFor=CreateAgent&Name=" + txtAgentName.Text.Trim().Replace("'", ""));
                    }
                } 

                Master.DisplayMessage("Record saved sucessfully!!");
                // Recomputes the saved agent's ordinal in Agent_Name order so the following
                // GetData lands on it. For example, saving "Bob" between "Alice" and "Carl" gives
                // position 2.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a successful save, Add or Edit, the record stays open in Edit mode.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case ("Cancel"):
                // Cancel goes back to Edit when there is a record to show, and otherwise to the
                // empty mode.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            // Navigation only copies currentPosition into the label, where Page_Load reads it on
            // the next request.
            case ("First"):
            case ("Next"):
            case ("Previous"):
            case ("Last"):
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates the form before Save and, along the way, copies each grid into its Session table.
    /// It returns false at the first failing rule, after showing that rule's message.
    /// </summary>
    private bool SaveCheck()
    {
        // lblRowId holds the loaded row's time_stamp as an int, or 0 after a delete has emptied
        // the table.
        rowId = Convert.ToInt32(lblRowId.Text);
        
        if (lblMode.Text == "Edit")
        {
            // In Edit mode CheckTimeStamp receives the table and the row_id captured at load time;
            // a false result is reported as an edit or delete by another user and stops the save.
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }

        // Agent names must be unique. The mode and rowId are passed to CheckExisting along with
        // the name condition.
        if (FunctionClassObj.CheckExisting(TableName, "agent_name = '" + txtAgentName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Record already Exists.");
            return false;
        }
        // Extension uniqueness is checked only when an item after the first is chosen, so several
        // agents may share the first item's value.
        if (Extention_No.SelectedIndex > 0)
        {
            if (FunctionClassObj.CheckExisting(TableName, "ExtentionNo = '" + Extention_No.SelectedValue + "'", lblMode.Text, rowId))
            {
                Master.DisplayError("Extention no. already Exists.");
                return false;
            }
        }
        // A blank skill level becomes 0 and is written back to the text box, then the 0 to 10
        // range is enforced. For example, "" becomes 0 and passes, while "11" is rejected.
        if (String.IsNullOrEmpty(Skill_Level.Text.Trim()))
        {
            Skill_Level.Text = "0";
        }
        if (FunctionClassObj.StringToInt(Skill_Level.Text) < 0 || FunctionClassObj.StringToInt(Skill_Level.Text) > 10)
        {
            Master.DisplayError("Agent Skill Level Should be between 0 to 10.");
            return false;
        }

        // The grid is copied into the Session table, and the table stored again, before the
        // duplicate scan so that Save reads the same rows. Each row is compared with every later
        // row. With Report_Id values 3, 5, 3, rows 1 and 3 match and "Row No 3" is reported, the
        // 1-based index of the later row.
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        Session["ProcessReportRights"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < (dtTemp.Rows.Count); i++)
            {
                string itemValue = dtTemp.Rows[i]["Report_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (itemValue == dtTemp.Rows[j]["Report_ID"].ToString())
                    {
                        Master.DisplayError("Call Log Report Name Already Exist at Row No " + (j + 1));
                        return false;
                    }
                }
            }
        }

        // The same sync and pairwise duplicate scan for custom report rights.
        dtTemp = (DataTable)Session["CustomReportRights"];
        UpdateDtWithGridView(gvCustomReportRights, dtTemp);
        Session["CustomReportRights"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < (dtTemp.Rows.Count); i++)
            {
                string itemValue = dtTemp.Rows[i]["Report_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (itemValue == dtTemp.Rows[j]["Report_ID"].ToString())
                    {
                        Master.DisplayError("Custom Report Name Already Exist at Row No " + (j + 1));
                        return false;
                    }
                }
            }
        }

        // The same sync and duplicate scan, keyed by Dashboard_Id.
        dtTemp = (DataTable)Session["DashboardRights"];
        UpdateDtWithGridView(gvDashboardRights, dtTemp);
        Session["DashboardRights"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < (dtTemp.Rows.Count); i++)
            {
                string itemValue = dtTemp.Rows[i]["Dashboard_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (itemValue == dtTemp.Rows[j]["Dashboard_Id"].ToString())
                    {
                        Master.DisplayError("Dashboard Name Already Exist at Row No " + (j + 1));
                        return false;
                    }
                }
            }
        }

        // Besides rejecting a campaign listed twice, each skill row needs a Skill_Level from 0 to
        // 10, and a failure reports that row's own 1-based number.
        dtTemp = (DataTable)Session["SkillLevel"];
        UpdateDtWithGridView(gvSkillLevel, dtTemp);
        Session["SkillLevel"] = dtTemp;
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < (dtTemp.Rows.Count); i++)
            {
                string itemValue = dtTemp.Rows[i]["Campaign_Id"].ToString();
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (itemValue == dtTemp.Rows[j]["Campaign_Id"].ToString())
                    {
                        Master.DisplayError("Campaign Name Already Exist at Row No " + (j + 1));
                        return false;
                    }
                }
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Skill_Level"].ToString()) < 0 || FunctionClassObj.StringToInt(dtTemp.Rows[i]["Skill_Level"].ToString()) > 10)
                {
                    Master.DisplayError("Skill Level should be between 0-10 at Row No " + (i + 1));
                    return false;
                }
            }
        }
        return true;
    }
    #endregion

    #region EVENTS
    /// <summary>
    /// The eight toolbar handlers differ only in the command string, which must match a case label
    /// in MyRefresh.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    /// <summary>
    /// Maps the mode label to toolbar states: "Add" allows only Save and Cancel, "Edit" enables
    /// every button, and any other value, empty included, allows only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case ("Add"):
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
            case ("Edit"):
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                break;
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
        }
    }
    #endregion

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second search value is required only while a second search column is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }

    /// <summary>
    /// Tab 2 holds the search results: switching to it clears the first search text and reruns the
    /// search, so every record is listed. Toolbar buttons are enabled on tab 0 whatever the mode
    /// and disabled elsewhere, and ImageButton1 is disabled only on tab 1.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = String.Empty;
            searchRecords();
        }
        if (TabContainer1.ActiveTabIndex == 0)
        {
            imgBtnAdd.Enabled = imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = imgBtnNext.Enabled = imgBtnPrevious.Enabled = imgBtnLast.Enabled = ImageButton1.Enabled = true;
        }
        else
        {
            imgBtnAdd.Enabled = imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = imgBtnNext.Enabled = imgBtnPrevious.Enabled = imgBtnLast.Enabled = false;
        }
        if (TabContainer1.ActiveTabIndex == 1)
        {
            ImageButton1.Enabled = false;
        }
        else
        {
            ImageButton1.Enabled = true;
        }
    }

    /// <summary>
    /// Builds a listing over every column offered in ddSearch, adds up to two conditions from the
    /// search controls, binds the hits to dgvSearchGrid and moves the editor to the first hit.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string scolumn = "";
            int ColumnCount = 0;

            // Each ddSearch value carries a one-character type prefix in front of the column
            // expression, and Substring(1) drops it. For example, a value "nSkill_Level" gives the
            // column Skill_Level, and its "n" prefix triggers the numeric check below. Every item
            // except "--Select--" becomes an output column.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {

                    if (scolumn == "")
                    {
                        scolumn = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        scolumn = scolumn + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    ColumnCount += 1;
                }
            }
            // SrNo uses the same Agent_Name ordering as row_no, so a hit's SrNo can serve as the
            // editor position, and ExtentionNo '0' is shown blank. The inner query is aliased with
            // the table name so the WHERE appended below refers to its columns.
            string query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + scolumn + ",CASE WHEN ExtentionNo = '0' THEN '' ELSE ExtentionNo END ExtentionNo"
                + " FROM " + TableName + " Left JOIN Process ON Process.Pid = " + TableName + ".Pid WHERE " + TableName + ".Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ")) AS " + TableName;
            // Without search text or a chosen column, every record in the user's processes is
            // returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                query = query + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // Numeric columns reject non-decimal text: the error is shown, the current record
                // is reloaded and the search stops.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
                    if (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                }
                // Start With, End With and Like wrap the text in LIKE wildcards; for example, "Ra"
                // with Start With gives Like 'Ra%'. Any other operator value is placed as-is
                // between the column and the quoted text. Single quotes are removed from the text.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    query = query + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    query = query + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                // The radio list's value goes straight in front of the second column and joins the
                // two conditions; the previous fragment ends with a space, which keeps the words
                // apart.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    query = query + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        query = query + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        query = query + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(query);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the position, so the editor below shows that agent.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";

                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }

            // Runs whether or not anything matched: the editor reloads at the label's position,
            // unchanged when nothing was found, and the view switches to the results tab.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 2;
        }
        catch (Exception ex)
        {
            // Any exception in building or running the search is shown as a page error instead of
            // propagating.
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// A result row's Edit command takes the row number from the row's second cell, reloads the
    /// editor at that position and returns to the editor tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    /// <summary>
    /// Sets the agent's password column back to GetHash of the trimmed name, the same value a new
    /// agent receives, and clears Pwd_Change_On; a blank name is refused.
    /// </summary>
    protected void btnResetPswd_Click(object sender, EventArgs e)
    {
        if (txtAgentName.Text.Trim() == "")
        {
            Master.DisplayError("Agent Name can not be left blank.");
            return;
        }
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Pwd_Change_On=NULL,Agent_Pwd = '" + FunctionClassObj.GetHash(txtAgentName.Text.Trim()) + "' WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "''") + "'");
        base.AddUserLog("Agent Password reset :" + txtAgentName.Text.Replace("'", ""));
    }

    /// <summary>
    /// Hides the first grid column so it is left out of the output, renders the grid to HTML in
    /// Session["PrintMe"], and registers the client call PrintOpen().
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Exports the search grid, without its first column, through the inherited ExportData under an
    /// Excel file name; the Word handler below does the same with a .doc name.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AgentMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AgentMaster.doc", "Word");
    }

    /// <summary>
    /// Changing the main process rebinds the campaign list to that process's campaigns alone,
    /// replacing a list built from the linked processes.
    /// </summary>
    protected void dtProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(dtProcessName.SelectedValue));
    }

    /// <summary>
    /// Loads the agent chosen in the name dropdown by wrapping TableQuery, or an unfiltered default
    /// when it is empty, and filtering on Agent_Name; index 0 is ignored. rowId comes from row_id,
    /// or is 0 when no row matches, in which case DisplayData clears the form.
    /// </summary>
    protected void Search_Agent_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Search_Agent_Name.SelectedIndex > 0)
        {
            string query = "SELECT * FROM (";
            if (!String.IsNullOrEmpty(TableQuery))
            {
                query = query + TableQuery;
            }
            else
            {
                query = query + "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no FROM " + TableName;
            }
            query = query + ") as " + TableName + " WHERE Agent_Name = '" + Search_Agent_Name.SelectedValue.Replace("'", "''") + "'";
            dtMain = FunctionClassObj.GetData(query);
            if (dtMain.Rows.Count > 0)
            {
                rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
            }
            else
            {
                rowId = 0;
            }
            DisplayData();
        }
    }
    /// <summary>
    /// Fills the bulk-edit campaign filter with the campaigns of the chosen process.
    /// </summary>
    protected void searchProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref searchCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(searchProcessName.SelectedValue));
    }
    /// <summary>
    /// Starts from WHERE 1 = 1 so each chosen filter can simply append AND; a filter applies only
    /// when its dropdown is past the first item. For example, process 4 and group 2 give WHERE 1 =
    /// 1 AND Pid = 4 AND Group_Id = 2.
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        string tmpQuery = "SELECT Emp_Code,Agent_Name,pid,Team_Leader_Id,Campaign_Id,Group_Id,ExtentionNo FROM Admin_Agent_Master " 
                            +" WHERE 1 = 1";
        if (searchProcessName.SelectedIndex > 0)
        {
            tmpQuery = tmpQuery + " AND Pid = " + FunctionClassObj.StringToInt(searchProcessName.SelectedValue);
        }
        if (searchCampaignName.SelectedIndex > 0)
        {
            tmpQuery = tmpQuery + " AND Campaign_Id = " + FunctionClassObj.StringToInt(searchCampaignName.SelectedValue);
        }
        if (searchTeamLeader.SelectedIndex > 0)
        {
            tmpQuery = tmpQuery + " AND Team_Leader_Id = " + FunctionClassObj.StringToInt(searchTeamLeader.SelectedValue);
        }
        if (searchGroup.SelectedIndex > 0)
        {
            tmpQuery = tmpQuery + " AND Group_Id = " + FunctionClassObj.StringToInt(searchGroup.SelectedValue);
        }

        DataTable Dt = FunctionClassObj.GetData(tmpQuery); 
        // The result is stored in ViewState before DataBind, because gvAgentMaster_RowDataBound
        // reads each row's values from it by row index.
        ViewState["dtAgentData"] = Dt;
        gvAgentMaster.DataSource = Dt;
        gvAgentMaster.DataBind();


        // The header dropdowns go back to their first item after every query.
        searchProcessId0.SelectedIndex = 0;
        searchCampaignId0.SelectedIndex = 0;
        searchTeamLeaderId0.SelectedIndex = 0;
        searchGroupId0.SelectedIndex = 0;
        searchExtensionId0.SelectedIndex = 0;
    }
    /// <summary>
    /// For each data row, binds the five editors and selects the row's stored values from the
    /// ViewState table. The campaign list is bound from the process dropdown selected just before
    /// it, so the process block must come first.
    /// </summary>
    protected void gvAgentMaster_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataTable Dt = (DataTable)ViewState["dtAgentData"];

            DropDownList ddProcessId = (DropDownList)e.Row.FindControl("searchProcessId");
            if (ddProcessId != null)
            {
                FunctionClassObj.BindDropDown(ref ddProcessId, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
                FunctionClassObj.SelectValue(ref ddProcessId, Dt.Rows[e.Row.RowIndex]["Pid"].ToString());
            }

            DropDownList ddCampaignId = (DropDownList)e.Row.FindControl("searchCampaignId");
            if (ddCampaignId != null)
            {
                FunctionClassObj.BindDropDown(ref ddCampaignId, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(ddProcessId.SelectedValue));
                FunctionClassObj.SelectValue(ref ddCampaignId, Dt.Rows[e.Row.RowIndex]["Campaign_Id"].ToString());
            }

            DropDownList ddTeamLeaderId = (DropDownList)e.Row.FindControl("searchTeamLeaderId");
            if (ddTeamLeaderId != null)
            {
                FunctionClassObj.BindDropDown(ref ddTeamLeaderId, "SELECT User_Id,User_Name FROM User_Master WHERE User_Id > 1 ORDER BY User_Name");
                FunctionClassObj.SelectValue(ref ddTeamLeaderId, Dt.Rows[e.Row.RowIndex]["Team_Leader_Id"].ToString());
            }

            DropDownList ddGroupId = (DropDownList)e.Row.FindControl("searchGroupId");
            if (ddGroupId != null)
            {
                FunctionClassObj.BindDropDown(ref ddGroupId, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
                FunctionClassObj.SelectValue(ref ddGroupId, Dt.Rows[e.Row.RowIndex]["Group_Id"].ToString());
            }

            DropDownList ddExtensionId = (DropDownList)e.Row.FindControl("searchExtensionId");
            if (ddExtensionId != null)
            {
                FunctionClassObj.BindDropDown(ref ddExtensionId, "SELECT Extention_No,Extention_No FROM Admin_Extention_Master ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddExtensionId, Dt.Rows[e.Row.RowIndex]["ExtentionNo"].ToString());
            }
        }
    }

    /// <summary>
    /// Applies the header process to every row and rebuilds each row's campaign list for the
    /// selected process. The header campaign list is also refilled for that process.
    /// </summary>
    protected void searchProcessId0_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref searchCampaignId0, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(searchProcessId0.SelectedValue));
        foreach (GridViewRow r in gvAgentMaster.Rows)
        {
            DropDownList ddProcessId = (DropDownList)r.FindControl("searchProcessId");
            if (ddProcessId != null)
            {
                FunctionClassObj.BindDropDown(ref ddProcessId, "SELECT Pid, Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
                FunctionClassObj.SelectValue(ref ddProcessId, searchProcessId0.SelectedValue);
            }

            DropDownList ddCampaignId = (DropDownList)r.FindControl("searchCampaignId");
            if (ddProcessId != null)
            {
                FunctionClassObj.BindDropDown(ref ddCampaignId, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + FunctionClassObj.StringToInt(ddProcessId.SelectedValue));
            }
            
        }
    }
    /// <summary>
    /// Copies the header campaign choice into every row's campaign dropdown through SelectValue.
    /// </summary>
    protected void searchCampaignId0_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvAgentMaster.Rows)
        {
            DropDownList ddCampaignId = (DropDownList)r.FindControl("searchCampaignId");
            if (ddCampaignId != null)
            {
                FunctionClassObj.SelectValue(ref ddCampaignId, searchCampaignId0.SelectedValue);
            }
        }
    }
    /// <summary>
    /// Copies the header team-leader choice into every row.
    /// </summary>
    protected void searchTeamLeaderId0_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvAgentMaster.Rows)
        {
            DropDownList ddTeamLeaderId = (DropDownList)r.FindControl("searchTeamLeaderId");
            if (ddTeamLeaderId != null)
            {
                FunctionClassObj.SelectValue(ref ddTeamLeaderId, searchTeamLeaderId0.SelectedValue);
            }
        }
    }
    /// <summary>
    /// Copies the header group choice into every row.
    /// </summary>
    protected void searchGroupId0_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvAgentMaster.Rows)
        {
            DropDownList ddGroupId = (DropDownList)r.FindControl("searchGroupId");
            if (ddGroupId != null)
            {
                FunctionClassObj.SelectValue(ref ddGroupId, searchGroupId0.SelectedValue);
            }
        }
    }
    /// <summary>
    /// Copies the header extension choice into every row.
    /// </summary>
    protected void searchExtensionId0_SelectedIndexChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow r in gvAgentMaster.Rows)
        {
            DropDownList ddExtensionId = (DropDownList)r.FindControl("searchExtensionId");
            if (ddExtensionId != null)
            {
                FunctionClassObj.SelectValue(ref ddExtensionId, searchExtensionId0.SelectedValue);
            }
        }
    }
    /// <summary>
    /// Writes each grid row back: the master row's Pid, Team_Leader_Id, Campaign_Id, Group_Id and
    /// ExtentionNo, then the agent's Admin_Agent_Campaign link. Rows without all six controls are
    /// skipped, and the agent is matched by the row's name text with single quotes removed.
    /// </summary>
    protected void btnUpdateData_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (GridViewRow r in gvAgentMaster.Rows)
            {
                TextBox searchAgentName = (TextBox)r.FindControl("searchAgentName");
                DropDownList ddProcessId = (DropDownList)r.FindControl("searchProcessId");
                DropDownList ddCampaignId = (DropDownList)r.FindControl("searchCampaignId");
                DropDownList ddTeamLeaderId = (DropDownList)r.FindControl("searchTeamLeaderId");
                DropDownList ddGroupId = (DropDownList)r.FindControl("searchGroupId");
                DropDownList ddExtensionId = (DropDownList)r.FindControl("searchExtensionId");

                if (searchAgentName != null && ddProcessId != null && ddCampaignId != null && ddTeamLeaderId != null && ddGroupId != null && ddExtensionId != null)
                {
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Pid = '" + FunctionClassObj.StringToInt(ddProcessId.SelectedValue) + "'," 
                                                                                    +" Team_Leader_Id = '" + FunctionClassObj.StringToInt(ddTeamLeaderId.SelectedValue) + "'," 
                                                                                    +" Campaign_Id = '" + FunctionClassObj.StringToInt(ddCampaignId.SelectedValue) + "'," 
                                                                                    +" Group_Id = '" + FunctionClassObj.StringToInt(ddGroupId.SelectedValue)+ "'" 
                                                                                    +" ,ExtentionNo = '" + FunctionClassObj.StringToInt(ddExtensionId.SelectedValue) + "'"
                                                                                    +" WHERE Agent_Name = '" + searchAgentName.Text.Replace("'", "") + "'");

                    // When the agent already has campaign links, every one is set to the chosen
                    // campaign; otherwise a single link is inserted. A scalar result above 0 marks
                    // an existing link.
                    if(FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = '" + searchAgentName.Text.Replace("'", "") + "'") > 0)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Campaign  SET Campaign_Id =" + FunctionClassObj.StringToInt(ddCampaignId.SelectedValue) + " WHERE Agent_Name = '" + searchAgentName.Text.Replace("'", "") + "'");
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Admin_Agent_Campaign  (Campaign_Id ,Agent_NAme) VALUES(" + FunctionClassObj.StringToInt(ddCampaignId.SelectedValue) + ",'" + searchAgentName.Text.Replace("'", "") + "')");
                    }
                }
            }
            // Rows handled before an exception keep their changes; the catch only reports the
            // message.
            Master.DisplayMessage("Updated successfully!!");
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error:" + ex.Message);
        }
    }


    /// <summary>
    /// Adds a report row with Report_Id "0". The grid is synced into the Session table before the
    /// row is appended and the grid rebound, the same order SaveCheck uses.
    /// </summary>
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Report_Id"] = "0";
        dtTemp.Rows.Add(dr);
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }

    /// <summary>
    /// Binds each data row's dropdown to agent reports (IsAgentReport = 1) and selects the
    /// Report_Id at the same index in the Session table, so grid rows and table rows must stay in
    /// step.
    /// </summary>
    protected void gvReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList searchReportName = (DropDownList)e.Row.FindControl("Report_Id");
            if (searchReportName != null)
            {
                FunctionClassObj.BindDropDown(ref searchReportName, "SELECT Report_Id,Report_Name FROM Report_Master WHERE IsAgentReport = 1 ORDER BY Report_Name");
                searchReportName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }
    }

    /// <summary>
    /// After syncing, RemoveAt takes the clicked row out of the Session table at the grid's index,
    /// and the table is stored and rebound.
    /// </summary>
    protected void gvReportRights_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }
    /// <summary>
    /// The Edit command is used to insert a blank row with Report_Id "0" at the clicked index,
    /// pushing the clicked row down one place.
    /// </summary>
    protected void gvReportRights_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["ProcessReportRights"];
        UpdateDtWithGridView(gvReportRights, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["Report_Id"] = "0";
        dtTemp.Rows.InsertAt(drNew, e.NewEditIndex);
        Session["ProcessReportRights"] = dtTemp;
        FillGrid(ref gvReportRights, dtTemp);
    }

    /// <summary>
    /// Binds the table as is when it has rows. For an empty table it adds one blank row so the grid
    /// renders a body, then replaces that row's cells with a single cell spanning every column and
    /// reading "No Report Added.". The blank row stays in the table, so the save loops skip rows
    /// with an empty first column.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int totCell = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = totCell;
                gvPara.Rows[0].Cells[0].Text = "No Report Added.";
            }
        }
    }

    /// <summary>
    /// Loads the agent's report ids and stores them in Session before binding, because
    /// gvReportRights_RowDataBound reads that table. Unlike FillGrid, it binds an empty table
    /// without adding a message row.
    /// </summary>
    public void ReportRights()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Report_Id FROM Report_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
        Session["ProcessReportRights"] = dtTemp;
        gvReportRights.DataSource = dtTemp;
        gvReportRights.DataBind();
    }

    /// <summary>
    /// Works like the report grid, but the choices come from Custom_Report_Master without the
    /// agent-report filter.
    /// </summary>
    protected void gvCustomReportRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["CustomReportRights"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList searchReportName = (DropDownList)e.Row.FindControl("Report_Id");
            if (searchReportName != null)
            {
                FunctionClassObj.BindDropDown(ref searchReportName, "SELECT Report_Id,Report_Name FROM Custom_Report_Master ORDER BY Report_Name");
                searchReportName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }
    }

    /// <summary>
    /// Syncs, removes the clicked row at its grid index, stores the table and rebinds, as for
    /// report rights.
    /// </summary>
    protected void gvCustomReportRights_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["CustomReportRights"];
        UpdateDtWithGridView(gvCustomReportRights, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["CustomReportRights"] = dtTemp;
        FillGrid(ref gvCustomReportRights, dtTemp);
    }
    /// <summary>
    /// Inserts a blank row at the clicked index, then stores and rebinds, as in
    /// gvReportRights_RowEditing.
    /// </summary>
    protected void gvCustomReportRights_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["CustomReportRights"];
        UpdateDtWithGridView(gvCustomReportRights, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["Report_Name"] = "0";
        dtTemp.Rows.InsertAt(drNew, e.NewEditIndex);
        Session["CustomReportRights"] = dtTemp;
        FillGrid(ref gvCustomReportRights, dtTemp);
    }

    /// <summary>
    /// Appends a custom report row with Report_Id "0" after syncing the grid.
    /// </summary>
    protected void LinkButtonAddLink2_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["CustomReportRights"];
        UpdateDtWithGridView(gvCustomReportRights, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Report_Id"] = "0";
        dtTemp.Rows.Add(dr);
        Session["CustomReportRights"] = dtTemp;
        FillGrid(ref gvCustomReportRights, dtTemp);
    }

    /// <summary>
    /// Uses the same store-then-bind order as ReportRights, reading Custom_Report_Rights_Agent.
    /// </summary>
    public void CustomReportRights()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Report_Id FROM Custom_Report_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
        Session["CustomReportRights"] = dtTemp;
        gvCustomReportRights.DataSource = dtTemp;
        gvCustomReportRights.DataBind();
    }

    /// <summary>
    /// Binds each row's dropdown to Dashboard_Master and selects the Dashboard_Id at the same index
    /// in the Session table.
    /// </summary>
    protected void gvDashboardRights_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["DashboardRights"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList searchDashboardName = (DropDownList)e.Row.FindControl("Dashboard_Id");
            if (searchDashboardName != null)
            {
                FunctionClassObj.BindDropDown(ref searchDashboardName, "SELECT Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY 2");
                searchDashboardName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Dashboard_Id"].ToString();
            }
        }
    }

    /// <summary>
    /// Syncs, removes the clicked row, stores the table and rebinds.
    /// </summary>
    protected void gvDashboardRights_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["DashboardRights"];
        UpdateDtWithGridView(gvDashboardRights, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["DashboardRights"] = dtTemp;
        FillGrid(ref gvDashboardRights, dtTemp);
    }
    /// <summary>
    /// Inserts a blank row at the clicked index before storing and rebinding.
    /// </summary>
    protected void gvDashboardRights_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["DashboardRights"];
        UpdateDtWithGridView(gvDashboardRights, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["Dashboard_Name"] = "0";
        dtTemp.Rows.InsertAt(drNew, e.NewEditIndex);
        Session["DashboardRights"] = dtTemp;
        FillGrid(ref gvDashboardRights, dtTemp);
    }

    /// <summary>
    /// Appends a dashboard row with Dashboard_Id "0" after syncing the grid.
    /// </summary>
    protected void LinkButtonAddLink4_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["DashboardRights"];
        UpdateDtWithGridView(gvDashboardRights, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Dashboard_Id"] = "0";
        dtTemp.Rows.Add(dr);
        Session["DashboardRights"] = dtTemp;
        FillGrid(ref gvDashboardRights, dtTemp);
    }

    /// <summary>
    /// Loads the agent's dashboard ids into Session before binding gvDashboardRights, for its
    /// RowDataBound handler.
    /// </summary>
    public void DashboardRights()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Dashboard_Id FROM Dashboard_Rights_Agent WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
        Session["DashboardRights"] = dtTemp;
        gvDashboardRights.DataSource = dtTemp;
        gvDashboardRights.DataBind();
    }

    /// <summary>
    /// Appends a skill row with Campaign_Id "0" and Skill_Level 0, a level that passes the 0 to 10
    /// check in SaveCheck.
    /// </summary>
    protected void LinkButtonAddLink3_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["SkillLevel"];
        UpdateDtWithGridView(gvSkillLevel, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Campaign_Id"] = "0";
        dr["Skill_Level"] = 0;
        dtTemp.Rows.Add(dr);
        Session["SkillLevel"] = dtTemp;
        FillGridSkillLevel(ref gvSkillLevel, dtTemp);
    }

    /// <summary>
    /// Offers only the selected main process's campaigns when a process past the first item is
    /// chosen, and every campaign otherwise. dtProcessName must therefore be set before this grid
    /// binds, as DisplayData does.
    /// </summary>
    protected void gvSkillLevel_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["SkillLevel"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList searchDashboardName = (DropDownList)e.Row.FindControl("Campaign_Id");
            if (searchDashboardName != null)
            {
                if (dtProcessName.SelectedIndex > 0)
                {
                    FunctionClassObj.BindDropDown(ref searchDashboardName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + dtProcessName.SelectedValue + "   ORDER BY Campaign_Name");
                }
                else
                {
                    FunctionClassObj.BindDropDown(ref searchDashboardName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master ORDER BY Campaign_Name");
                }
                FunctionClassObj.SelectValue(ref searchDashboardName, dtTemp.Rows[e.Row.RowIndex]["Campaign_Id"].ToString());
            }
        }
    }

    /// <summary>
    /// Syncs, removes the clicked skill row, stores the table and rebinds through
    /// FillGridSkillLevel.
    /// </summary>
    protected void gvSkillLevel_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["SkillLevel"];
        UpdateDtWithGridView(gvSkillLevel, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["SkillLevel"] = dtTemp;
        FillGridSkillLevel(ref gvSkillLevel, dtTemp);
    }
    /// <summary>
    /// Inserts a blank skill row with Campaign_Id "0" at the clicked index.
    /// </summary>
    protected void gvSkillLevel_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["SkillLevel"];
        UpdateDtWithGridView(gvSkillLevel, dtTemp);
        DataRow drNew = dtTemp.NewRow();
        drNew["Campaign_Id"] = "0";
        dtTemp.Rows.InsertAt(drNew, e.NewEditIndex);
        Session["SkillLevel"] = dtTemp;
        FillGridSkillLevel(ref gvSkillLevel, dtTemp);
    }

    /// <summary>
    /// Handles an empty table the same way as FillGrid, with the message "No Skill Level Added." in
    /// the spanning cell.
    /// </summary>
    public void FillGridSkillLevel(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
                int totCell = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = totCell;
                gvPara.Rows[0].Cells[0].Text = "No Skill Level Added.";
            }
        }
    }

    /// <summary>
    /// Loads the per-campaign rows with the four columns the save loop writes back, and stores them
    /// in Session before binding for gvSkillLevel_RowDataBound.
    /// </summary>
    public void CampaignWiseSkillLevel()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id,Skill_Level,Call_limit,Incoming_Calls FROM Agent_Campaign_Skill_Level WHERE Agent_Name = '" + txtAgentName.Text.Replace("'", "") + "'");
        Session["SkillLevel"] = dtTemp;
        gvSkillLevel.DataSource = dtTemp;
        gvSkillLevel.DataBind();
    }

    /// <summary>
    /// Points the three related-page links at the selected process, group and extension. Process
    /// and group pass through StringToInt, while the extension value is used exactly as selected.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(dtProcessName.SelectedValue);
        ExternalLinkGroupName.NavigateUrl = "AgentGroupMaster.aspx?Id=" + FunctionClassObj.StringToInt(Group_Id.SelectedValue);
        ExternalLinkExtentionNo.NavigateUrl = "ExtentionMaster.aspx?Id=" + Extention_No.SelectedValue;
    }

    /// <summary>
    /// Rebuilds the campaign list from every selected linked process. The id list starts with "0"
    /// so the IN clause is never empty: selecting processes 4 and 7 gives IN( 0,4,7), and with none
    /// selected it is IN( 0).
    /// </summary>
    protected void Progressive_Process_SelectedIndexChanged(object sender, EventArgs e)
    {
        string tmpString = "0";
        foreach (ListItem li in Progressive_Process.Items)
        {
            if (li.Selected)
            {
                tmpString = tmpString + "," + li.Value;
            }
        }
        FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id IN( " + tmpString + ")");
    }
}
