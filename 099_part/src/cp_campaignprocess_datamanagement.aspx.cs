using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web.Profile;
using AjaxControlToolkit.HTMLEditor;
using System.Drawing;
/// <summary>
/// Summary description for data_management
/// </summary>

public partial class cp_DataManagement : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// dtProcessMaster holds the Process_Master rows for the selected process. Page_Load loads it,
    /// GetTableFields builds one filter control per row from it, and searchCondition walks the same
    /// rows to read those controls back.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtSearch;
    /// <summary>
    /// The next five fields are scratch references that GetTableFields reassigns for every control
    /// it creates, so after a build each one points at the last control of its type. DropDownList1
    /// is reused the same way by DropDownList1_SelectedIndexChanged.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;
    /// <summary>
    /// Selected process id, set in Page_Load each time a process is selected.
    /// </summary>
    int pid;
    /// <summary>
    /// strCampaignId and strCampIds are built in ddlCampaign_SelectedIndexChanged and copied to
    /// Session. A page instance does not outlive one request, so the field values are gone on the
    /// next postback.
    /// </summary>
    string tableMaster, strCampaignId, strCampIds;
    /// <summary>
    /// Row cursors shared with SendTemplateSMS: btnSendSMS_Click loops with i over ViewState["sms"]
    /// in Apply_All mode and with gi over grid rows otherwise, and SendTemplateSMS reads
    /// dtTemp.Rows[i] or dtTemp.Rows[gi]. It must therefore only be called from inside those loops.
    /// </summary>
    public int i, gi;

    /// <summary>
    /// Left empty so the base ASP.NET check that a control renders inside a server form is not run
    /// for this page.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {
    }

    /// <summary>
    /// Hides both message panels first, so only messages raised in this request are visible.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ShowError.Visible = false;
        ShowMessage.Visible = false;
        try
        {
            // Rights lookup and lists that do not depend on the process are bound only on first
            // load. After that, their items come back through view state.
            if (!IsPostBack)
            {
                // Passes the page file name with and without its extension, plus the session user
                // id. The three rights labels are filled by reference; btnDeleteAll_Click and
                // btnDeleteFromCampaign_Click later read lblDelRight.
                IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                // Lists only processes the session user may view and that are not closed.
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id " +
                        "WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
                FunctionClassObj.BindDropDown(ref Email_Template, "SELECT Email_Template_Id,Template_Name FROM Email_Template ORDER BY Template_Name");
                FunctionClassObj.BindListBox(ref Hangup_Cause, "SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master ORDER BY Hangup_Cause");
            }

            // Runs on every request, postbacks included. Controls created in code must be
            // recreated on each request before their posted values and change events can be
            // matched by ID. This happens only when the selected process value converts to a
            // positive number.
            if (FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString()) > 0)
            {
                ViewState["Process_Name"] = ddlProcessName.SelectedItem.Text;
                pid = FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString());
                // Builds the per-process master table name, for example pid 7 gives
                // "Process_7_Master". It is kept in the processname label, and searchCondition and
                // all action queries use that text as the table name and column qualifier.
                processname.Text = tableMaster = "Process_" + pid + "_Master";
                // Leaves out I-Frame and Html Editor fields and the Label, Radio Button, Check Box
                // and Hyper Link control types. Only the remaining rows get filter controls, and
                // searchCondition iterates over the same set.
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link')");
                // Lays the filters out with No_Of_Master_Column fields per row, font size 9, as
                // the "Master" table type, which also adds the leading Phone No box.
                GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.ExecuteScalar("SELECT No_Of_Master_Column FROM Process WHERE Pid = " + pid), 9);
            }
            // Appends the first Company_Name row to the page title on every request.
            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup"); ;
        }
        catch (Exception ex)
        {
            // Any failure during load, including a failure while building dynamic controls, is
            // shown in the error panel instead of failing the page.
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Refills every list that depends on the chosen process. Lists already bound keep stale items
    /// until another process is chosen.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlProcessName.SelectedValue != "--Select--")
        {
            // SMS templates with Process_Id 0 are shared by all processes, so they are listed
            // together with this process's own templates.
            FunctionClassObj.BindDropDown(ref SMS_Template, "SELECT Template_Id,Template_Name FROM Template_Master WHERE Process_Id = 0 OR Process_Id = " + ddlProcessName.SelectedValue + " ORDER BY Template_Name");
            // The literal user name "admin" sees every active campaign of the process. Other users
            // see only campaigns joined to CAMPAIGN_RIGHTS with View_Campaign = 1 for their user
            // id.
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                // ddlCampaign is bound as a list box and can hold several source campaigns for
                // filtering. ddlCampaignName is the single target campaign used by
                // btnAllocateCampaign_Click.
                FunctionClassObj.BindListBox(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + ddlProcessName.SelectedValue + ") ORDER BY Campaign_Name");
                FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + ddlProcessName.SelectedValue + " ORDER BY Campaign_Name");
            }
            else
            {
                FunctionClassObj.BindListBox(ref ddlCampaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + ddlProcessName.SelectedValue + ") ORDER BY Campaign_Name");
                FunctionClassObj.BindDropDown(ref ddlCampaignName, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + ddlProcessName.SelectedValue + ") ORDER BY Campaign_Name");
            }
            // Both agent lists get the same items, with the agent name as value and text.
            // ddlAgentId filters the search, ddlAgentName is the allocation target, and
            // btnAllocate_Click refuses when the two are equal.
            FunctionClassObj.BindDropDown(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 Or Pid = " + ddlProcessName.SelectedValue + " ORDER BY Agent_Name");
            FunctionClassObj.BindDropDown(ref ddlAgentId, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 Or Pid = " + ddlProcessName.SelectedValue + " ORDER BY Agent_Name");
            // "WHERE 1 = 1" lets the fragment from BranchCondition start with AND. Branch_Name
            // filters the search, and BranchName is the target for btnAllocateBranch_Click.
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            FunctionClassObj.BindDropDown(ref BranchName, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            // Email accounts configured for this process; btnSendEmail_Click reads the chosen
            // account's SMTP settings.
            FunctionClassObj.BindDropDown(ref Email_Account, "SELECT Account_Id,Display_Name FROM Email_Accounts WHERE Process_Id = " + ddlProcessName.SelectedValue + " ORDER BY Display_Name");
        }
    }

    /// <summary>
    /// Turns the campaigns selected in the list box into two OR-filters and reloads the file and
    /// disposition lists for them.
    /// </summary>
    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlCampaign.SelectedValue != "--Select--")
        {
            // Two forms of the same filter are built. strCampaignId qualifies the column with the
            // Campaign_Mapping alias for joined queries, and strCampIds leaves it bare for
            // single-table updates by SrNo. With campaigns 3 and 5 selected, the first becomes "
            // AND ( Campaign_Mapping.Campaign_Id = '3' or Campaign_Mapping.Campaign_Id = '5')".
            strCampIds = " AND (";
            strCampaignId = " AND (";
            for (int i = 0; i < ddlCampaign.Items.Count; i++)
            {
                // Skips the placeholder even when it is selected along with real campaigns.
                if (ddlCampaign.Items[i].Selected && ddlCampaign.Items[i].Text != "--Select--")
                {
                    // strCampIds still equal to the bare prefix means nothing has been added yet,
                    // so the first term gets no leading "or".
                    if (strCampIds == " AND (")
                    {
                        strCampaignId += " Campaign_Mapping.Campaign_Id = '" + ddlCampaign.Items[i].Value + "'";
                        strCampIds += " Campaign_Id = '" + ddlCampaign.Items[i].Value + "'";
                    }
                    else
                    {
                        strCampaignId += " or Campaign_Mapping.Campaign_Id = '" + ddlCampaign.Items[i].Value + "'";
                        strCampIds += " or Campaign_Id = '" + ddlCampaign.Items[i].Value + "'";
                    }
                }
            }
            strCampaignId += ")";
            strCampIds += ")";
            // Kept in Session because the fields reset on every request. searchCondition calls
            // ToString on Session["strCampaignId"], so this handler must have run in the session
            // before any search or Apply_All action.
            Session["strCampaignId"] = strCampaignId;
            Session["strCampIds"] = strCampIds;
            // Lists only files that are mapped to one of the selected campaigns and not marked for
            // deletion. The file and mapping tables are per process, for example File_7_Master and
            // Campaign_7_Mapping.
            FunctionClassObj.BindListBox(ref ddlFileName, "SELECT DISTINCT t1.File_Id,File_Name FROM File_" + ddlProcessName.SelectedValue + "_Master t1 JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON t1.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 " + strCampaignId + " ORDER BY File_Name");
            // The same per-process call statuses fill the last-disposition filter and the
            // Disposition / Except_Disposition pair used for the log-order filter.
            FunctionClassObj.BindListBox(ref ddlLastDisposition, "SELECT Call_Status,Call_Status Callstatus1 From callstatus WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Call_Status");
            FunctionClassObj.BindDropDown(ref Disposition, "SELECT Call_Status,Call_Status Callstatus1 From callstatus WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Call_Status");
            FunctionClassObj.BindDropDown(ref Except_Disposition, "SELECT Call_Status,Call_Status Callstatus1 From callstatus WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Call_Status");
            // Replaces the first bound entry with three fixed choices at positions 0 to 2.
            // searchCondition treats "ALL" as no filter and turns "NULL" and "NOT NULL" into IS
            // tests instead of IN values.
            ddlLastDisposition.Items.RemoveAt(0);
            ListItem listItem = new ListItem("ALL", "ALL");
            ddlLastDisposition.Items.Insert(0, listItem);
            listItem = new ListItem("NULL", "NULL");
            ddlLastDisposition.Items.Insert(1, listItem);
            listItem = new ListItem("NOT NULL", "NOT NULL");
            ddlLastDisposition.Items.Insert(2, listItem);

            // ListItem equality compares text and value, so this finds an existing "Missed"
            // status. After the inserts, index 0 is "ALL", so the check is true only when "Missed"
            // is absent, and it is then added at index 3.
            if (ddlLastDisposition.Items.IndexOf(new ListItem("Missed")) <= 0)
            {
                listItem = new ListItem("Missed", "Missed");
                ddlLastDisposition.Items.Insert(3, listItem);
            }
        }
    }

    /// <summary>
    /// Returns a string of " AND ..." clauses, starting with the campaign filter from Session.
    /// Callers put it after a WHERE that already has a condition. The query it joins must alias the
    /// mapping table as Campaign_Mapping and include the table named in processname.Text. Every
    /// call rebuilds the string from the current control values.
    /// </summary>
    protected string searchCondition()
    {
        string strSearch = Session["strCampaignId"].ToString();
        string strFieldFileId = string.Empty;
        int i;
        // The operator comes from Attempts_Operator as is, and the number goes through
        // StringToInt. For example, ">" and "3" give " AND Campaign_Mapping.No_of_Attempts > 3".
        if (No_of_Attempts.Text.Trim() != string.Empty)
        {
            strSearch = strSearch + " AND Campaign_Mapping.No_of_Attempts " + Attempts_Operator.SelectedValue + " " + FunctionClassObj.StringToInt(No_of_Attempts.Text);
        }

        // Checked: matches a record flagged do-not-call in either the mapping row or the master
        // row's SAN_DNC. Unchecked: the OR means a record passes as long as either flag is 0 or
        // NULL.
        if (chkIsDND.Checked)
        {
            strSearch = strSearch + " AND (Campaign_Mapping.Do_Not_Call = 1 OR " + processname.Text + ".SAN_DNC = 1) ";
        }
        else
        {
            strSearch = strSearch + " AND (Campaign_Mapping.Do_Not_Call IS NULL OR Campaign_Mapping.Do_Not_Call = 0 OR " + processname.Text + ".SAN_DNC = 0 OR " + processname.Text + ".SAN_DNC IS NULL) ";
        }

        if (chkAgentDNC.Checked)
        {
            strSearch = strSearch + " AND " + processname.Text + ".isDNC = 1 ";
        }

        // The selected value is written straight after "IS", so the list's values have to be SQL
        // null tests such as NULL or NOT NULL.
        if (rdoType.SelectedValue != "All")
        {
            strSearch = strSearch + " AND Campaign_Mapping.Agent_Id IS " + rdoType.SelectedValue;
        }

        // "Call Back" is not a Dialed value. It is handled separately as "a callback time is set",
        // and "All" adds nothing.
        if (rdoCallType.SelectedValue != "All" && rdoCallType.SelectedValue != "Call Back")
        {
            strSearch = strSearch + " AND Campaign_Mapping.Dialed = '" + rdoCallType.SelectedValue + "'";
        }

        if (rdoCallType.SelectedValue == "Call Back")
        {
            strSearch += " AND Campaign_Mapping.Call_Again_Time IS NOT NULL";
        }

        if (rdoCallStatus.SelectedValue != "All")
        {
            strSearch = strSearch + " AND Campaign_Mapping.Call_Connected = '" + rdoCallStatus.SelectedValue + "' ";
        }
        // Filters on the agent's display text, which is also its value because both agent lists
        // bind Agent_Name to value and text.
        if (ddlAgentId.SelectedValue != "--Select--")
        {
            strSearch = strSearch + " AND Campaign_Mapping.Agent_Id = '" + ddlAgentId.SelectedItem.Text + "' ";
        }
        if (Call_Again_Type.SelectedValue != "--Select--")
        {
            strSearch = strSearch + " AND Campaign_Mapping.Call_Again_Type = '" + Call_Again_Type.SelectedValue + "' ";
        }

        strFieldFileId = string.Empty;
        // Starts at 1, so the list's first entry is never used as a file id. Selected ids are
        // joined with commas, for example ids 4 and 9 give "4,9" and the clause "File_Id IN
        // (4,9)".
        for (i = 1; i < ddlFileName.Items.Count; i++)
        {
            if (ddlFileName.Items[i].Selected && string.IsNullOrEmpty(strFieldFileId))
            {
                strFieldFileId = ddlFileName.Items[i].Value;
            }
            else if (ddlFileName.Items[i].Selected)
            {
                strFieldFileId = strFieldFileId + "," + ddlFileName.Items[i].Value;
            }
        }
        if (!string.IsNullOrEmpty(strFieldFileId))
        {
            strSearch = strSearch + " AND Campaign_Mapping.File_Id IN (" + strFieldFileId + ")";
        }

        // SelectedIndex is the lowest selected index, so the block runs when any entry other than
        // the first is selected. The loop also starts at 1 and collects the selected hangup codes
        // into an IN list.
        if (Hangup_Cause.SelectedIndex > 0)
        {
            string depCode = string.Empty;
            for (int m = 1; m < Hangup_Cause.Items.Count; m++)
            {
                if (Hangup_Cause.Items[m].Selected)
                {
                    depCode = depCode + (depCode == "" ? Hangup_Cause.Items[m].Value : "," + Hangup_Cause.Items[m].Value);
                }
            }
            if (!string.IsNullOrEmpty(depCode))
            {
                strSearch += " AND Campaign_Mapping.Hangup_Cause IN(" + depCode + ")";
            }
        }

        if (Branch_Name.SelectedValue != "--Select--")
        {
            strSearch = strSearch + " AND " + processname.Text + ".Branch_Id = " + Branch_Name.SelectedValue;
        }

        // Date boxes hold dd/MM/yyyy text. The three parts are reordered to yyyy-MM-dd and joined
        // with the hour and minute lists to form a literal, giving an inclusive lower bound on
        // SAN_InsertDate.
        if (!string.IsNullOrEmpty(txtFileDate.Text.Trim()))
        {
            string[] sanDate = SplitDate(txtFileDate.Text);
            // SplitDate returns an empty array when any part is not an integer. Entries with other
            // than three parts are also skipped, so a malformed date silently drops this filter.
            if (sanDate.Length == 3)
            {
                strSearch = strSearch + " AND SAN_InsertDate >= '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + filedateHr.SelectedValue + ":" + filedateMm.SelectedValue + ":00'";
            }
        }

        // Inclusive upper bound on SAN_InsertDate. It can be combined with the exclusive
        // SAN_InsertDate range built further down.
        if (!string.IsNullOrEmpty(txtFileDateTo.Text.Trim()))
        {
            string[] sanDate = SplitDate(txtFileDateTo.Text);
            if (sanDate.Length == 3)
            {
                strSearch = strSearch + " AND SAN_InsertDate <= '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + fileDateToHr.SelectedValue + ":" + fileDatetoMm.SelectedValue + ":00'";
            }
        }

        // Callback-time range, inclusive on both ends, built the same way as the insert-date
        // bounds.
        if (!string.IsNullOrEmpty(Call_Again_Time.Text.Trim()))
        {
            string[] sanDate = SplitDate(Call_Again_Time.Text);
            if (sanDate.Length == 3)
            {
                strSearch = strSearch + " AND Campaign_Mapping.Call_Again_Time >= '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + Call_Again_TimeHH.SelectedValue + ":" + Call_Again_TimeMM.SelectedValue + ":00 '";
            }
        }

        if (!string.IsNullOrEmpty(Call_Again_TimeTo.Text.Trim()))
        {
            string[] sanDate = SplitDate(Call_Again_TimeTo.Text);
            if (sanDate.Length == 3)
            {
                strSearch = strSearch + " AND Campaign_Mapping.Call_Again_Time <= '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + Call_Again_TimeToHH.SelectedValue + ":" + Call_Again_TimeToMM.SelectedValue + ":00 '";
            }
        }

        // The Phone_No box exists only after GetTableFields has built the Master controls, so this
        // method needs a selected process. Single quotes are removed from the number before it is
        // embedded.
        if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
            strSearch = strSearch + " AND " + processname.Text + ".Phone_No = '" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "' ";


        // Multi-select last-disposition filter. "ALL", or an empty value when nothing is selected,
        // adds no clause.
        if (ddlLastDisposition.SelectedValue != "ALL" && ddlLastDisposition.SelectedValue != "")
        {
            string whereStatus = string.Empty;
            string strCallStatus = string.Empty;

            // "NULL" and "NOT NULL" become IS tests joined by OR. Every other selected status goes
            // into a quoted IN list.
            for (i = 0; ddlLastDisposition.Items.Count > i; i++)
            {
                if (ddlLastDisposition.Items[i].Selected)
                {
                    if (ddlLastDisposition.Items[i].Value == "NULL")
                    {
                        whereStatus = whereStatus + (whereStatus == "" ? "" : " OR ") + "Campaign_Mapping.Disposition is NULL";
                    }
                    else if (ddlLastDisposition.Items[i].Value == "NOT NULL")
                    {
                        whereStatus = whereStatus + (whereStatus == "" ? "" : " OR ") + "Campaign_Mapping.Disposition is NOT NULL";
                    }
                    else
                    {
                        strCallStatus = strCallStatus + (strCallStatus == "" ? "" : ",") + "'" + ddlLastDisposition.Items[i].Value + "'";
                    }
                }
            }
            if (whereStatus != "" || strCallStatus != "")
            {
                // Joins the two parts. For example, NULL plus 'Busy' selected gives " AND
                // (Campaign_Mapping.Disposition is NULL OR Campaign_Mapping.Disposition IN
                // ('Busy')) ". With only statuses selected, the clause is a plain IN.
                whereStatus = (whereStatus == "" ? " AND Campaign_Mapping.Disposition IN (" + strCallStatus + ")" :
                    (strCallStatus == "" ? " AND (" + whereStatus + ") " : " AND (" + whereStatus + " OR Campaign_Mapping.Disposition IN (" + strCallStatus + ")) "));
            }

            strSearch = strSearch + whereStatus;
        }

        // Ticking chkLastCallTimeNull overrides the call-time range and selects records never
        // called. Otherwise, whichever bounds are filled are applied, both exclusive.
        if (!chkLastCallTimeNull.Checked)
        {

            if (calldateFrom.Text != string.Empty || calldateTo.Text != string.Empty)
            {
                if (calldateFrom.Text != string.Empty)
                {
                    string[] sanDate = SplitDate(calldateFrom.Text);
                    if (sanDate.Length == 3)
                    {
                        strSearch = strSearch + " AND Campaign_Mapping.Last_Call_Time > '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + fromHr.SelectedValue + ":" + fromMm.SelectedValue + ":00 '";
                    }
                }

                if (calldateTo.Text != string.Empty)
                {
                    string[] sanDate = SplitDate(calldateTo.Text);
                    if (sanDate.Length == 3)
                    {
                        strSearch = strSearch + " AND Campaign_Mapping.Last_Call_Time < '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + toHr.SelectedValue + ":" + toMm.SelectedValue + ":00 '";
                    }
                }
            }
        }
        else
        {
            strSearch += " AND Campaign_Mapping.Last_Call_Time is NULL ";
        }

        // Exclusive SAN_InsertDate bounds from a second pair of date boxes. They are added on top
        // of any inclusive bounds from txtFileDate and txtFileDateTo.
        if (SAN_InsertDate.Text != string.Empty || SAN_InsertDate_To.Text != string.Empty)
        {
            if (SAN_InsertDate.Text != string.Empty)
            {
                string[] sanDate = SplitDate(SAN_InsertDate.Text);
                if (sanDate.Length == 3)
                {
                    strSearch = strSearch + " AND SAN_InsertDate > '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + SAN_InsertDateHr.SelectedValue + ":" + SAN_InsertDateMM.SelectedValue + ":00 '";
                }
            }
            
            if (SAN_InsertDate_To.Text != string.Empty)
            {
                string[] sanDate = SplitDate(SAN_InsertDate_To.Text);
                if (sanDate.Length == 3)
                {
                    strSearch = strSearch + " AND SAN_InsertDate < '" + sanDate[2] + "-" + sanDate[1] + "-" + sanDate[0] + " " + SAN_InsertDate_To_Hr.SelectedValue + ":" + SAN_InsertDate_To_MM.SelectedValue + ":00 '";
                }
            }
        }

        // Reads back each metadata-driven control by the field name GetTableFields gave it. The
        // checks go in order, so a Decimal field always uses its From_/To_ boxes, whatever its
        // control type.
        for (int a = 0; a < dtProcessMaster.Rows.Count; a++)
        {
            string strFieldName = dtProcessMaster.Rows[a]["Field_Name"].ToString();
            string strControlType = dtProcessMaster.Rows[a]["Control_Type"].ToString();
            string strFieldType = dtProcessMaster.Rows[a]["Field_Type"].ToString();

            if (strFieldType == "Decimal")
            {
                // ToSqlNumber returns an empty string for text that is not a number, so a bad
                // entry just removes that bound. For example, From "10" with To empty gives ">=
                // 10", and both filled gives BETWEEN.
                string strFrom = ToSqlNumber(((TextBox)PlaceHolder_Master.FindControl("From" + "_" + strFieldName)).Text.Trim());
                string strTo = ToSqlNumber(((TextBox)PlaceHolder_Master.FindControl("To" + "_" + strFieldName)).Text.Trim());

                if (strFrom != "" && strTo != "")
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " BETWEEN " + strFrom + " AND " + strTo;
                }
                else if (strFrom != "")
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " >= " + strFrom;
                }
                else if (strTo != "")
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " <= " + strTo;
                }
            }
            else if (strControlType == "Text Box")
            {
                if (((TextBox)PlaceHolder_Master.FindControl(strFieldName)).Text.Trim() != string.Empty)
                {
                    // Substring match on the master column, with an N prefix for Unicode and
                    // single quotes removed from the input.
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " LIKE N'%" + ((TextBox)PlaceHolder_Master.FindControl(strFieldName)).Text.Trim().Replace("'", "") + "%' ";
                }
            }
            else if (strControlType == "Combo Box")
            {
                // Matches on the visible item text. The placeholder "--Select--" means no filter,
                // because literal-list combos store it as text with an empty value.
                string strValue = ((DropDownList)PlaceHolder_Master.FindControl(strFieldName)).SelectedItem.Text;
                if (strValue != "--Select--")
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " = N'" + strValue + "' ";
                }
            }
            else if (strControlType == "List Box")
            {
                // GetSelectedFromList produces the selection string, which is then matched as a
                // substring of the bracketed column. That column has no table qualifier.
                ListBox lb = (ListBox)PlaceHolder_Master.FindControl(strFieldName);
                string strValue = FunctionClassObj.GetSelectedFromList(ref lb);
                if (strValue != "--Select--" && strValue != "")
                {
                    strSearch = strSearch + " AND [" + strFieldName + "] LIKE N'%" + strValue + "%'";
                }
            }
            else if (strControlType == "Radio Button")
            {
                if (((RadioButtonList)PlaceHolder_Master.FindControl(strFieldName)).SelectedValue != null)
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(strFieldName)).SelectedValue + "' ";
                }
            }
            else if (strControlType == "Check Box")
            {
                strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " = '" + ((CheckBox)PlaceHolder_Master.FindControl(strFieldName)).Checked + "' ";
            }
            else if (strControlType == "Date Time Picker")
            {
                // Date picker text goes through DateToMDY and is compared for equality with the
                // column.
                if (((TextBox)PlaceHolder_Master.FindControl(strFieldName)).Text.Trim() != string.Empty)
                {
                    strSearch = strSearch + " AND " + processname.Text + "." + strFieldName + " = '" + FunctionClassObj.DateToMDY(((TextBox)PlaceHolder_Master.FindControl(strFieldName)).Text.Trim().Replace("'", "")) + "' ";
                }
            }
        }

        // Applied only for positive values, so 0 or non-numeric text adds no filter.
        if (FunctionClassObj.StringToInt(LastIVRDigit.Text.Trim()) > 0)
        {
            strSearch += " AND LastIVRDigit = " + FunctionClassObj.StringToInt(LastIVRDigit.Text.Trim());
        }
        // The branch restriction for the master table is appended last.
        strSearch += BranchCondition(processname.Text);

        return strSearch;
    }

    /// <summary>
    /// Splits on '/' and requires every part to parse as an integer, allowing surrounding
    /// whitespace and using the invariant culture. It returns the trimmed parts, or an empty array
    /// if any part fails. Only the format is checked, not whether the numbers form a real date, and
    /// callers also require exactly three parts.
    /// </summary>
    private static string[] SplitDate(string text)
    {
        string[] parts = text.Split('/');
        int value;
        for (int p = 0; p < parts.Length; p++)
        {
            if (!int.TryParse(parts[p], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out value))
            {
                return new string[0];
            }
            parts[p] = parts[p].Trim();
        }
        return parts;
    }

    /// <summary>
    /// Parses with NumberStyles.Number in the invariant culture, so a sign, thousands separators
    /// and a '.' decimal point are accepted. The value is then written back in invariant form, for
    /// example "1,250.50" becomes "1250.50", which can be embedded in SQL as a numeric literal.
    /// Text that does not parse returns an empty string.
    /// </summary>
    private static string ToSqlNumber(string text)
    {
        decimal value;
        if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        return string.Empty;
    }

    /// <summary>
    /// Linear scan that returns the index of the first row whose Master_Id, as text, equals
    /// masterId, or -1 when there is none. btnSendEmail_Click uses it to pair a grid row with its
    /// row in a fresh search result.
    /// </summary>
    private static int FindRowByMasterId(DataTable dt, string masterId)
    {
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            if (dt.Rows[r]["Master_Id"].ToString() == masterId)
            {
                return r;
            }
        }
        return -1;
    }

    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // SelectedIndex is the lowest selected index, so the search is refused when nothing is
        // selected or the first entry is among the selected ones.
        if (ddlCampaign.SelectedIndex <= 0)
        {
            DisplayError("Campaign name required.");
            ddlCampaign.Focus();
            return;
        }

        // Choosing a Disposition turns on the log-order filter in getSearchQuery, which needs a
        // second status to compare against.
        if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex == 0)
        {
            DisplayError("Except Disposition required.");
            Except_Disposition.Focus();
            return;
        }

        // The result is kept in view state so later postbacks (print, Word, column sorting, SMS
        // templating) reuse it without running the query again.
        ViewState["dtTemp"] = dtTemp = FunctionClassObj.GetData(getSearchQuery());

        GridView1.DataSource = dtTemp;
        GridView1.DataBind();
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Uses the last search result. If no search has run, ViewState has no entry and
        // Session["PrintMe"] is set to null.
        dtTemp = (DataTable)ViewState["dtTemp"];
        Session["PrintMe"] = dtTemp;
        // Registers a call to the client function PrintOpen, which runs after this postback's
        // response loads.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Same checks as the search button. Unlike print and Word, it stores the query text, not the
    /// data, so the export runs the query against the current filter.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        if (ddlCampaign.SelectedIndex <= 0)
        {
            DisplayError("Campaign name required.");
            ddlCampaign.Focus();
            return;
        }

        if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex == 0)
        {
            DisplayError("Except Disposition required.");
            Except_Disposition.Focus();
            return;
        }

        Session["searchQuery"] = getSearchQuery();
        Session["reportHeading"] = "DataManagement";
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "ExcelOpen()", true);
    }

    /// <summary>
    /// Same as printButton_Click, but it calls the client function WordOpen.
    /// </summary>
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        Session["PrintMe"] = dtTemp;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "WordOpen()", true);
    }

    /// <summary>
    /// Builds an HTML table of labelled filter controls, one per metadata row, l fields per visual
    /// row, and adds it to paraPlaceHolder. Each visual row is a pair of TableRows: labels first,
    /// then controls. The control IDs are the Field_Name values that searchCondition and the
    /// cascade handler look up. The "Master" type adds a leading Phone No box, and the "Log" type
    /// adds a chk_ checkbox beside each control.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        // k is the first metadata index of the current visual row and endRow the exclusive end.
        // The Master adjustment moves k to -1 so the first slot becomes the Phone No box.
        int k = 0;
        int endRow = l;

        Table tlPageTable = new Table();
        tlPageTable.HorizontalAlign = HorizontalAlign.Left;
        tlPageTable.CellPadding = 1;
        tlPageTable.CellSpacing = 0;
        tlPageTable.BorderWidth = 0;

        TableRow tlRow1, tlRow2;
        TableCell tlCell1;

        // Ceiling division: 20 fields with l = 9 give 2 + 1 = 3 rows. An l of 0 throws
        // DivideByZeroException, which Page_Load catches and shows.
        int noOfPageTableRow = paraDt.Rows.Count / l;
        if ((paraDt.Rows.Count % l) != 0)
        {
            noOfPageTableRow = noOfPageTableRow + 1;
        }
        // The phone box takes one slot of the first row, so that row shows only l - 1 fields and
        // one extra pass is added. With 20 fields and l = 9, the passes cover phone plus fields
        // 0-7, then 8-16, then 17-19, and the fourth pass finds k = 26 past endRow = 20 and adds
        // two empty rows.
        if (tableType == "Master")
        {
            k = -1;
            endRow = endRow - 1;
            endRow = Math.Min(endRow, paraDt.Rows.Count);
            noOfPageTableRow = noOfPageTableRow + 1;
        }
        for (int a = 0; a < noOfPageTableRow; a++)
        {
            tlRow1 = new TableRow();
            tlRow2 = new TableRow();

            for (int j = k; j < endRow; j++)
            {
                // Index -1 stands for the fixed phone filter. Its ID must stay "Phone_No" because
                // searchCondition looks it up by that name.
                if (j == -1)
                {
                    tlCell1 = new TableCell();
                    tlCell1.Text = "Phone No :";
                    tlCell1.Font.Bold = true;
                    tlCell1.Font.Size = Font_Size;
                    tlCell1.HorizontalAlign = HorizontalAlign.Left;
                    tlRow2.Cells.Add(tlCell1);

                    tlCell1 = new TableCell();
                    tlCell1.HorizontalAlign = HorizontalAlign.Left;
                    tlCell1.VerticalAlign = VerticalAlign.Top;

                    TextBox1 = new TextBox();
                    TextBox1.ID = "Phone_No";
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    tlRow1.Cells.Add(tlCell1);
                    tlCell1.Controls.Add(TextBox1);
                }
                else
                {
                    string fieldName = paraDt.Rows[j]["Field_Description"].ToString();
                    string controlName = paraDt.Rows[j]["Field_Name"].ToString();
                    string controlType = paraDt.Rows[j]["Control_Type"].ToString();
                    int controlWidth = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                    int controlLine = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                    String strDefaultValue = paraDt.Rows[j]["Default_Value"].ToString();
                    string strFieldValue = paraDt.Rows[j]["Combo_Value"].ToString();
                    string fieldType = paraDt.Rows[j]["Field_Type"].ToString();
                    // By_Other_DB must be a non-null boolean. Convert.ToBoolean throws on DBNull,
                    // and the exception stops the build and reaches Page_Load's catch.
                    Boolean otherDB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                    tlCell1 = new TableCell();
                    tlCell1.Text = fieldName + ":";
                    tlCell1.Font.Bold = true;
                    tlCell1.Font.Size = Font_Size;
                    tlCell1.HorizontalAlign = HorizontalAlign.Left;
                    tlCell1.VerticalAlign = VerticalAlign.Top;
                    tlRow2.Cells.Add(tlCell1);

                    tlCell1 = new TableCell();
                    tlCell1.HorizontalAlign = HorizontalAlign.Left;
                    tlCell1.VerticalAlign = VerticalAlign.Top;

                    // Decimal fields always get a From_/To_ pair of boxes for a range, which
                    // searchCondition reads through ToSqlNumber.
                    if (fieldType == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + controlName;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        tlCell1.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + controlName;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        tlCell1.Controls.Add(TextBox1);

                        // Only the "Log" table type adds the chk_ checkbox. The Master build
                        // called from Page_Load never does.
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + controlName;
                            CheckBox1.Style["Position"] = "Static";
                            tlCell1.Controls.Add(CheckBox1);
                        }
                    }
                    else
                    {
                        if (controlType == "Text Box")
                        {
                            TextBox1 = new TextBox();
                            TextBox1.ID = controlName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tlCell1.Controls.Add(TextBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }
                        }
                        else if (controlType == "Combo Box")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = controlName;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // The tool tip carries the table type.
                            // DropDownList1_SelectedIndexChanged reads it back to query the
                            // matching metadata table, for example "Process_" + "Master".
                            DropDownList1.ToolTip = tableType;
                            // Control_Lines = 2 marks a parent combo whose choice refills other
                            // fields. The handler is attached on every rebuild because the control
                            // is recreated each request, and AutoPostBack makes a change post back
                            // at once.
                            if (controlLine == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(this.DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }

                            // With By_Other_DB set, Combo_Value is a SQL query, not a list of
                            // values. Tokens of the form @@ControlId@@ are first replaced with the
                            // current value of the page control with that ID.
                            if (otherDB)
                            {
                                if (strFieldValue.Contains("@@"))
                                {
                                    // Lazy match with at least one character between the markers,
                                    // so "@@City@@" matches and yields the control ID "City" once
                                    // the markers are removed.
                                    String pattern = "@@.*?.@@";

                                    MatchCollection matches = Regex.Matches(strFieldValue, pattern);

                                    foreach (Match match in matches)
                                    {
                                        try
                                        {
                                            String expression = match.Value.Replace("@@", "");
                                            string controlName1 = Page.FindControl(expression).GetType().ToString();
                                            // Text box values are quoted with their single quotes
                                            // doubled. Any other control is cast to DropDownList
                                            // and its selected item text is quoted as is.
                                            if (controlName1 == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox TExtBox1 = (TextBox)Page.FindControl(expression);
                                                if (TExtBox1 != null)
                                                {
                                                    strFieldValue = strFieldValue.Replace(match.Value, "'" + TExtBox1.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList DropDownList1 = (DropDownList)Page.FindControl(expression);
                                                strFieldValue = strFieldValue.Replace(match.Value, "'" + DropDownList1.SelectedItem.Text + "'");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // If the control is missing or the cast fails, the
                                            // token becomes an empty SQL string, so the query
                                            // still runs.
                                            strFieldValue = strFieldValue.Replace(match.Value, "''");
                                        }
                                    }
                                }

                                //[Condition]
                                if (strFieldValue.Contains("#"))
                                {
                                    // A query with '#' keeps only the part after the first '#',
                                    // and [Condition] is replaced with the parent's last value
                                    // saved in ViewState["ddlSender"], quoted as N'...'. Before
                                    // any parent has changed, the value is empty, so the query
                                    // first runs with N''.
                                    String[] Conditions = strFieldValue.Split('#');
                                    string ddlSender = "";
                                    if (ViewState["ddlSender"] != null)
                                    {
                                        ddlSender = ViewState["ddlSender"].ToString();
                                    }

                                    strFieldValue = Conditions[1].Replace("[Condition]", "N'" + ddlSender + "'");
                                }

                                // BindDropDown runs the resolved query to fill the combo.
                                FunctionClassObj.BindDropDown(ref DropDownList1, strFieldValue);
                            }
                            else
                            {
                                // Literal comma list. The placeholder is given an empty value, but
                                // searchCondition checks its text, so choosing it means no filter.
                                String[] values = strFieldValue.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (String value in values)
                                {
                                    DropDownList1.Items.Add(value);
                                }
                            }
                            tlCell1.Controls.Add(DropDownList1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }

                        }
                        else if (controlType == "List Box")
                        {
                            ListBox1 = new ListBox();
                            ListBox1.ID = controlName;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = Font_Size;
                            // The list box has the same choice between a SQL query and a literal
                            // comma list as the combo, but it gets no placeholder and no @@ token
                            // replacement.
                            if (otherDB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, strFieldValue);
                            }
                            else
                            {
                                String[] values = strFieldValue.Split(',');
                                foreach (String value in values)
                                {
                                    ListBox1.Items.Add(value);
                                }
                            }

                            tlCell1.Controls.Add(ListBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }
                        }
                        else if (controlType == "Radio Button")
                        {
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = controlName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = Font_Size;
                            if (controlLine > 1)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                                RadioButtonList1.RepeatColumns = controlLine * 2;
                            }

                            String[] values = strFieldValue.Split(',');
                            foreach (String value in values)
                            {
                                RadioButtonList1.Items.Add(value);
                            }
                            tlCell1.Controls.Add(RadioButtonList1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }
                        }
                        else if (controlType == "Check Box")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = controlName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = Font_Size;
                            tlCell1.Controls.Add(CheckBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }
                        }
                        else if (controlType == "Date Time Picker")
                        {
                            // Date picker is a text box with a CalendarExtender producing
                            // dd/MM/yyyy, the format searchCondition passes to DateToMDY. The
                            // extender is added to UpdatePanel1's content container, not to the
                            // cell, and finds its target through TargetControlID.
                            TextBox1 = new TextBox();
                            TextBox1.ID = controlName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tlCell1.Controls.Add(TextBox1);

                            //calender
                            AjaxControlToolkit.CalendarExtender ce = new AjaxControlToolkit.CalendarExtender();
                            ce.ID = "Calender_" + controlName;
                            ce.Enabled = true;
                            ce.Format = "dd/MM/yyyy";
                            ce.TargetControlID = controlName;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(ce);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + controlName;
                                CheckBox1.Style["Position"] = "Static";
                                tlCell1.Controls.Add(CheckBox1);
                            }
                        }
                    }
                    tlRow1.Cells.Add(tlCell1);
                }
            }
            // The label row is added before the control row, so each label sits above its control.
            tlPageTable.Rows.Add(tlRow2);
            tlPageTable.Rows.Add(tlRow1);
            // Moves the window forward by l and caps the end at the row count. Once k reaches the
            // row count, later passes produce empty rows.
            k = k + l;
            if (endRow + l <= paraDt.Rows.Count)
            {
                endRow += l;
            }
            else
            {
                endRow = paraDt.Rows.Count;
            }
        }
        paraPlaceHolder.Controls.Add(tlPageTable);
    }

    /// <summary>
    /// Change handler for parent combos. Page_Load rebuilds all controls before change events run,
    /// so the value saved here only reaches GetTableFields on the next request; in this request,
    /// the children are refilled directly below.
    /// </summary>
    void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlSender = (DropDownList)sender;
        ViewState["ddlSender"] = ddlSender.SelectedValue;
        // The metadata table is picked by the sender's tool tip and the field by its ID. Is_Child
        // is the parent's By_Other_DB flag, which decides below whether a child drop-down is
        // refilled by SQL or from its literal pairs.
        string Is_Child = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + ddlSender.ToolTip.ToString() + " Where Pid = '" + ddlProcessName.SelectedValue + "' AND Field_Name = '" + ddlSender.ID + "'");
        // Java_Script holds the cascade rules, one per line, each written as
        // ChildFieldName#expression.
        string strFieldValue = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + ddlProcessName.SelectedValue + "' AND Field_Name = '" + ddlSender.ID + "'");
        // Splits on both CR and LF and drops empty entries, so CRLF line ends do not produce blank
        // rules.
        string[] filterRules = strFieldValue.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        foreach (String filterRule in filterRules)
        {
            string[] relatedRule = filterRule.Split('#');
            // The child's own Combo_Value is used only in the literal "parent-child" branch below.
            string Child_Field_Value = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + ddlProcessName.SelectedValue + "' AND Field_Name = '" + relatedRule[0].ToString() + "'");
            string Child_Name = relatedRule[0].ToString();
            string childType = "";
            // The child's control type is looked up only for Master-type parents. For any other
            // tool tip, childType stays empty and the child is treated as a drop-down.
            if (ddlSender.ToolTip.ToLower() == "master")
            {
                childType = PlaceHolder_Master.FindControl(Child_Name).GetType().ToString();
            }

            if (childType == "System.Web.UI.WebControls.TextBox")
            {
                TextBox childTextBox = (TextBox)Page.FindControl(Child_Name);
                if (childTextBox != null)
                {
                    // The expression is a scalar SQL query. [Condition] becomes the parent's value
                    // as N'...', and doubled single quotes are then collapsed to one.
                    string expression = relatedRule[1].ToString().Replace("[Condition]", "N'" + ddlSender.SelectedValue + "'").Replace("''", "'");

                    if (expression.Contains("@@"))
                    {
                        String pattern = "@@.*?.@@";

                        MatchCollection matches = Regex.Matches(expression, pattern);

                        foreach (Match match in matches)
                        {
                            String value = match.Value.Replace("@@", "");

                            // Same @@ControlId@@ replacement as in GetTableFields, but with no
                            // catch here. A token naming no control makes FindControl return null,
                            // and GetType throws out of the handler.
                            string controlName = Page.FindControl(value).GetType().ToString();
                            if (controlName == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox TExtBox1 = (TextBox)Page.FindControl(value);
                                if (TExtBox1 != null)
                                {
                                    expression = expression.Replace(match.Value, "'" + TExtBox1.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList dropDown = (DropDownList)Page.FindControl(value);
                                expression = expression.Replace(match.Value, "'" + dropDown.SelectedItem.Text + "'");
                            }
                        }
                    }

                    // The text box is set to the query's single result.
                    childTextBox.Text = FunctionClassObj.ExecuteScalarString(expression);
                }
            }
            else
            {
                DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(Child_Name);

                // When Is_Child is false, the child's Combo_Value is a list of "parent-child"
                // pairs, and only pairs whose parent part matches the selection, ignoring case and
                // spaces, are kept. For example, "A-1,A-2,B-3" with "a" selected gives the
                // placeholder, "1" and "2". A pair without '-' throws on values[1].
                if (!Convert.ToBoolean(Is_Child))
                {
                    string[] field = Child_Field_Value.Split(',');
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";

                    foreach (string value in field)
                    {
                        string[] values = value.Split('-');
                        if (values[0].ToLower().Trim() == ddlSender.SelectedValue.ToLower().Trim())
                        {
                            DropDownList1.Items.Add(values[1].Trim());
                        }
                    }
                }
                else
                {
                    // Choosing the parent's first entry resets the child to a lone placeholder
                    // with an empty value.
                    if (ddlSender.SelectedIndex != 0)
                    {
                        string PreSelected = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = PreSelected;
                        // SQL-driven child: the expression gets the same [Condition] and @@
                        // replacement as the text box branch, and its result supplies the items,
                        // with column 0 as value and column 1 as text.
                        string expression = relatedRule[1].ToString();
                        expression = expression.Replace("[Condition]", "N'" + ddlSender.SelectedValue + "'").Replace("''", "'");

                        if (expression.Contains("@@"))
                        {
                            String pattern = "@@.*?.@@";

                            MatchCollection matches = Regex.Matches(expression, pattern);

                            foreach (Match match in matches)
                            {
                                String value = match.Value.Replace("@@", "");

                                string controlName = Page.FindControl(value).GetType().ToString();
                                if (controlName == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox TExtBox1 = (TextBox)Page.FindControl(value);
                                    if (TExtBox1 != null)
                                    {
                                        expression = expression.Replace(match.Value, "'" + TExtBox1.Text.Replace("'", "''") + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList dropDown = (DropDownList)Page.FindControl(value);
                                    expression = expression.Replace(match.Value, "'" + dropDown.SelectedItem.Text + "'");
                                }
                            }
                        }

                        dtTemp = FunctionClassObj.GetData(expression);
                        DropDownList1.Items.Clear();
                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                        try
                        {
                            // AppendDataBoundItems was set to true, so the placeholder inserted
                            // before DataBind stays ahead of the bound rows. Any binding error is
                            // swallowed, which leaves just the placeholder.
                            DropDownList1.Items.Insert(0, "--Select--");
                            DropDownList1.Items[0].Value = "--Select--";
                            DropDownList1.DataBind();
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigns the selected agent (ddlAgentName) to the matching records and sets Map_To_Agent. It
    /// is refused when the target equals the agent filter, which includes both still showing the
    /// placeholder.
    /// </summary>
    protected void btnAllocate_Click(object sender, EventArgs e)
    {
        if (ddlAgentName.SelectedValue == ddlAgentId.SelectedValue)
        {
            DisplayError("Agent Name can't be same.");
            return;
        }

        try
        {
            string strQuery = "";
            int AllocateValue, j;
            CheckBox cb;
            bool IsChecked;

            // Apply_All path: one UPDATE joined to the master table and narrowed by
            // searchCondition. When requiredCheck fails, it only shows an error and execution
            // continues to the checked-row loop below.
            if (Apply_All.Checked && requiredCheck())
            {
                strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Map_To_Agent=1,Agent_Id = '" + ddlAgentName.SelectedValue + "' FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                // ExecuteCommand's return value is reported as the record count.
                AllocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                // searchCondition is called again only to record the filter text in the user log.
                // It rebuilds the same string from the unchanged controls.
                AddUserLog(AllocateValue.ToString() + " Records Allocated to " + ddlAgentName.SelectedItem.Text + " Search Condition" + searchCondition());
                DisplayMessage(AllocateValue.ToString() + " Records Allocated to " + ddlAgentName.SelectedItem.Text);
                return;
            }

            AllocateValue = 0;
            // Row mode does nothing unless a target agent is chosen. The count and message then
            // show 0.
            if (ddlAgentName.SelectedValue != "--Select--")
            {
                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    // Each grid row carries a SelectAll checkbox in cell 0, and its ToolTip holds
                    // the mapping SrNo used in the WHERE clause. The bare campaign filter from
                    // Session limits the update to the selected campaigns.
                    cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");
                    IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        AllocateValue++;
                        //update query
                        strQuery += " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Map_To_Agent=1,Agent_Id = '" + ddlAgentName.SelectedValue + "' WHERE SrNo = '"
                                + cb.ToolTip + "'" + Session["strCampIds"].ToString() + ";";

                        AddUserLog(" Agent Name Changed to '" + ddlAgentName.SelectedValue + "' for SrNo : " + cb.ToolTip + "' AND Campaign " + GridView1.Rows[j].Cells[10].Text.ToString());

                        // Statements are concatenated with ';' and sent once the batch passes
                        // 10000 characters. Whatever remains is sent after the loop, so each round
                        // trip stays bounded.
                        if (strQuery.Length > 10000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(AllocateValue.ToString() + " Records Allocated to " + ddlAgentName.SelectedItem.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Clears the agent and Map_To_Agent on the matching records. It uses the same Apply_All and
    /// checked-row modes as allocation but has no target list to check.
    /// </summary>
    protected void btnDeallocate_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int DeallocateValue = 0, j;
            CheckBox cb;
            bool IsChecked;
            if (Apply_All.Checked && requiredCheck())
            {
                strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Map_To_Agent=0,Agent_Id = NULL FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                DeallocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                AddUserLog(DeallocateValue.ToString() + " Records Deallocated successfully Search Condition : " + searchCondition());
                DisplayMessage(DeallocateValue.ToString() + " Records Deallocated successfully!!");
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");
                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    DeallocateValue++;
                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Map_To_Agent=0,Agent_Id = NULL WHERE SrNo = '" + cb.ToolTip + "' "
                        + Session["strCampIds"] + ";";

                    AddUserLog("Agent Name Deallocated FROM SrNo : " + cb.ToolTip + " AND Campaign " + GridView1.Rows[j].Cells[10].Text.ToString());

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }

            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(DeallocateValue.ToString() + " Records Deallocated successfully!!");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Marks records as dialed, clears connection state and callback time, and sets Do_Not_Call on
    /// the mapping row and SAN_DNC on the master row.
    /// </summary>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int StopValue = 0, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked && requiredCheck())
            {
                //update query
                strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'True',Call_Connected = NULL,Call_Again_Time = NULL,Do_Not_Call = 'True' FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                // The count from this mapping UPDATE is overwritten below, so the message reports
                // the rows touched by the master SAN_DNC update.
                StopValue = FunctionClassObj.ExecuteCommand(strQuery);

                strQuery = " UPDATE " + processname.Text + " SET SAN_DNC = 1 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                StopValue = FunctionClassObj.ExecuteCommand(strQuery);

                AddUserLog(StopValue.ToString() + " Records Set Not to call Search Condition : " + searchCondition());
                DisplayMessage(StopValue.ToString() + " Records Set Not to call");
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");
                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    // Row mode uses the mapping SrNo from the checkbox tool tip and the campaign
                    // id from cell 12, then flags the master row whose Master_Id is in cell 2.
                    StopValue++;
                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'True',Call_Connected = NULL,Call_Again_Time = NULL,Do_Not_Call = 'True' WHERE SrNo = '"
                        + cb.ToolTip + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                    strQuery += ";UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET SAN_DNC = 1 WHERE Master_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "'";

                    AddUserLog("SrNo : " + cb.ToolTip + " in Campaign : " + GridView1.Rows[j].Cells[10].Text.ToString() + " Set To Do Not Call");

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(StopValue.ToString() + " Records Set Not to call");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Makes records dialable again: clears Dialed, Stop_Calling and Do_Not_Call, and in some modes
    /// SAN_DNC on the master row.
    /// </summary>
    protected void btnDialAgain_Click(object sender, EventArgs e)
    {
        try
        {

            string strQuery = "";
            int AgainValue = 0, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked && requiredCheck())
            {
                // With both dispositions chosen, the temp table #ABC collects SrNos whose log has
                // a Disposition entry with a higher Log_Id than an Except_Disposition entry,
                // meaning the first status was logged after the second. In the subqueries the
                // master table is aliased PM, so searchCondition's references to it are rewritten
                // to PM.
                if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex > 0)
                {
                    strQuery = "SELECT DISTINCT t1.SrNo INTO #ABC FROM (SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id JOIN Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                        "AND CallStatus = '" + Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") +
                        ") AS t1 ,(" +
                        "SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id  JOIN Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                        "AND CallStatus = '" + Except_Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") + ") AS t2 WHERE t1.SrNo = t2.SrNo AND t1.Log_Id > t2.Log_Id;";

                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'False',Stop_Calling = 0,Do_Not_Call = 0 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + ",#ABC WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id AND #ABC.SrNo = Campaign_Mapping.SrNo " + searchCondition();
                }
                else
                {
                    //update query
                    strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'False',Stop_Calling = 0,Do_Not_Call = 0 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                    //update query
                    strQuery += " UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET SAN_DNC = 0 FROM Campaign_"
                        + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping WHERE Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();
                }

                // In this branch, the first statement builds #ABC and the second updates only
                // mapping rows whose SrNo is in it. Otherwise, the batch is two UPDATEs over the
                // same matched records, the second clearing SAN_DNC on the master rows.
                AgainValue = FunctionClassObj.ExecuteCommand(strQuery);

                // Counts above 1 are halved because each record is treated as counted twice by the
                // batch. For example, 40 returned gives 20 reported, while 1 stays 1.
                if (AgainValue > 1)
                    AgainValue = AgainValue / 2;

                DisplayMessage(AgainValue.ToString() + " Records Set to call again.");
                AddUserLog(AgainValue.ToString() + " Records Set to call again. Search Condition : " + searchCondition());
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    // Row mode clears the mapping flags for the row's SrNo and campaign (cell 12)
                    // and SAN_DNC for its Master_Id (cell 2). The record count shown is the number
                    // of ticked rows.
                    AgainValue++;
                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'False',Stop_Calling = 0,Do_Not_Call = 0 WHERE SrNo = '"
                        + cb.ToolTip + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                    strQuery += ";UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET SAN_DNC = 0 WHERE Master_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "'";

                    AddUserLog("SrNo : " + cb.ToolTip + " in Campaign " + GridView1.Rows[j].Cells[10].Text.ToString() + " Set to call again");

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }

            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(AgainValue.ToString() + " Records Set to call again.");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Wires the header SelectAll checkbox to the client function SelectAll, passing its own client
    /// ID and the grid's, so it can tick the row checkboxes.
    /// </summary>
    protected void GridView1_RowDataBound(Object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            CheckBox chkAll = (CheckBox)e.Row.FindControl("SelectAll");
            chkAll.Attributes.Add("onclick", "javascript:SelectAll('" + ((CheckBox)e.Row.FindControl("SelectAll")).ClientID + "','" + GridView1.ClientID + "')");
        }
    }

    /// <summary>
    /// Moves matching records from the selected source campaigns to the single campaign in
    /// ddlCampaignName. The move is refused when that campaign, compared by name, is one of the
    /// selected sources.
    /// </summary>
    protected void btnAllocateCampaign_Click(object sender, EventArgs e)
    {
        try
        {
            for (int i = 0; i < ddlCampaign.Items.Count; i++)
            {
                if (ddlCampaign.Items[i].Selected && ddlCampaign.Items[i].Text == ddlCampaignName.SelectedItem.Text)
                {
                    DisplayError("Campaign Name can't be same.");
                    return;
                }
            }
            string strQuery = "";
            int AllocateValue = 0, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked && requiredCheck())
            {
                // Apply_All needs at least one file selected in ddlFileName. Only those files'
                // rows already in the target campaign are deleted before the move.
                string strFieldFileId = string.Empty;
                for (int i = 1; i < ddlFileName.Items.Count; i++)
                {
                    if (ddlFileName.Items[i].Selected && string.IsNullOrEmpty(strFieldFileId))
                    {
                        strFieldFileId = ddlFileName.Items[i].Value;
                    }
                    else if (ddlFileName.Items[i].Selected)
                    {
                        strFieldFileId = strFieldFileId + "," + ddlFileName.Items[i].Value;
                    }
                }

                if (string.IsNullOrEmpty(strFieldFileId))
                {
                    DisplayError("At least one file required to move data from one campaign to another.");
                    return;
                }

                // Runs three statements in order. First, delete matched customers' rows that
                // already exist in the target campaign for the chosen files, which avoids a second
                // copy of a customer in that campaign after the move. Second, re-point those
                // customers' log rows to the target campaign. Third, re-point the mapping rows.
                // The reported count is whatever ExecuteCommand returns for the whole batch.
                strQuery = "DELETE Campaign_" + ddlProcessName.SelectedValue + "_Mapping FROM " + processname.Text + ",(SELECT DISTINCT Customer_Id FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition() + ") t1 WHERE " + processname.Text + ".Master_Id = Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping.Customer_Id AND Campaign_" + ddlProcessName.SelectedValue + "_Mapping.Campaign_Id = " + ddlCampaignName.SelectedValue + " AND File_Id IN (" + strFieldFileId + ") AND t1.Customer_Id = Campaign_"
                        + ddlProcessName.SelectedValue + "_Mapping.Customer_Id;" + "UPDATE Process_" + ddlProcessName.SelectedValue + "_Log SET Campaign_Id = '" + ddlCampaignName.SelectedValue + "' FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + ",Process_" + ddlProcessName.SelectedValue + "_Log WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id AND Process_" + ddlProcessName.SelectedValue + "_Log.Master_ID = " + processname.Text + ".Master_Id " + searchCondition() + ";" +
                              "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Campaign_Id = '" + ddlCampaignName.SelectedValue + "' FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition() + ";";

                AllocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                DisplayMessage(AllocateValue.ToString() + " Records updated to " + ddlCampaignName.SelectedItem.Text);
                AddUserLog(AllocateValue.ToString() + " Records updated to " + ddlCampaignName.SelectedItem.Text + " Search Condition " + searchCondition());
                return;
            }

            if (ddlCampaignName.SelectedValue != "--Select--")
            {
                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");
                    IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        AllocateValue++;
                        //update query
                        strQuery += "If Exists(SELECT Campaign_Id FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Customer_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "' AND Campaign_Id = "
                            + GridView1.Rows[j].Cells[12].Text.ToString() + " ) If Not Exists(SELECT Campaign_Id FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Customer_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "' AND Campaign_Id = " + ddlCampaignName.SelectedValue + " ) UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Campaign_Id = '" + ddlCampaignName.SelectedValue + "' WHERE Customer_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString()
                            + ";UPDATE Process_" + ddlProcessName.SelectedValue + "_Log SET Campaign_Id = '" + ddlCampaignName.SelectedValue + "' WHERE Master_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                        AddUserLog("Campaign set to " + ddlCampaignName.SelectedItem.Text + " for Master Id " + GridView1.Rows[j].Cells[2].Text.ToString() + " where Campaign is " + GridView1.Rows[j].Cells[10].Text.ToString());

                        // These statements are longer, so the batch is sent at 5000 characters
                        // rather than 10000.
                        if (strQuery.Length > 5000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(AllocateValue.ToString() + " Records updated to " + ddlCampaignName.SelectedItem.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Deletes nothing itself. After the campaign check and the delete-right label, it records the
    /// mode in Delete_Option and opens the password popup, and btnOk_Click does the deleting.
    /// </summary>
    protected void btnDeleteAll_Click(object sender, EventArgs e)
    {
        if (requiredCheck())
        {
            if (FunctionClassObj.StringToBoolean(lblDelRight.Text))
            {
                Delete_Option.Text = "Delete All";
                Modalpopupextender2.Show();
            }
            else
            {
                DisplayError("You don't have delete right");
            }
        }
    }

    /// <summary>
    /// Same as btnDeleteAll_Click but selects the "Delete From Campaign" mode, which removes
    /// mapping rows only.
    /// </summary>
    protected void btnDeleteFromCampaign_Click(object sender, EventArgs e)
    {
        if (requiredCheck())
        {
            if (FunctionClassObj.StringToBoolean(lblDelRight.Text))
            {
                Delete_Option.Text = "Delete From Campaign";
                Modalpopupextender2.Show();
            }
            else
            {
                DisplayError("You don't have delete right");
            }
        }
    }

    /// <summary>
    /// Sends the chosen SMS template to each matched record. The template's Max_Length caps the
    /// text, and the process's Authentication_String is passed to SendSMS; when that string is
    /// empty, nothing is sent.
    /// </summary>
    protected void btnSendSMS_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = string.Empty, strSMS = string.Empty, strSrNo = "";
            int SMSValue = 0;
            int SMS_MaxLength = FunctionClassObj.ExecuteScalar("SELECT Max_Length FROM Template_Master WHERE Template_Id = " + FunctionClassObj.StringToInt(SMS_Template.SelectedValue));
            string AuthenticationString = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + "'");
            if (!string.IsNullOrEmpty(AuthenticationString))
            {
                if (Apply_All.Checked)
                {
                    //data query
                    string strSMSFields = GetFieldsFromSMS().Trim();
                    if (strSMSFields.Length > 2)
                    {
                        strSMSFields = "," + strSMSFields.Replace(" ", ",");
                    }

                    strQuery = "SELECT ";
                    if (txtNoofRecords.Text.Trim() != string.Empty)
                    {
                        // An optional TOP limit from txtNoofRecords caps how many records receive
                        // the message.
                        strQuery = strQuery + "TOP " + FunctionClassObj.StringToInt(txtNoofRecords.Text.Trim());
                    }

                    strQuery = strQuery + " row_number() OVER (ORDER BY SrNo) AS SrNo,Phone_No" + strSMSFields + " FROM " + processname.Text + " JOIN Campaign_"
                                + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id LEFT JOIN Branch_Master ON "
                                + processname.Text + ".Branch_Id = Branch_Master.Branch_Id WHERE 1 = 1 ";

                    // Saved in ViewState["sms"] because SendTemplateSMS reads that table in
                    // Apply_All mode, indexing it with the field i set by the loop below.
                    ViewState["sms"] = dtTemp = FunctionClassObj.GetData(strQuery + searchCondition());
                    if (dtTemp.Rows.Count > 0)
                    {
                        // Loops with the field i, not a local variable, because SendTemplateSMS
                        // reads the row index from that field.
                        for (i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            strSMS = SendTemplateSMS();
                            // A Max_Length of 0 means no limit. Otherwise a longer message is cut,
                            // for example 200 characters with a limit of 160 keeps the first 160.
                            if (SMS_MaxLength != 0)
                            {
                                if (strSMS.Trim().Length > SMS_MaxLength)
                                {
                                    strSMS = strSMS.Substring(0, SMS_MaxLength);
                                }
                            }
                            SMSValue++;

                            strSrNo = dtTemp.Rows[i]["Phone_No"].ToString();

                            string strResult = FunctionClassObj.SendSMS(AuthenticationString, strSrNo, strSMS);

                            FunctionClassObj.generateSMSLog(strSrNo, strSMS, strResult, Session["UserName"].ToString(), ddlProcessName.SelectedValue);

                            AddUserLog(" SMS Sent to " + strSrNo);

                            strSrNo = string.Empty;
                        }
                    }
                }
                else
                {
                    // Loops with the field gi, because in row mode SendTemplateSMS fills
                    // placeholders from row gi of the saved search table, pairing grid row gi with
                    // table row gi. The phone number comes from cell 3.
                    for (gi = 0; gi < GridView1.Rows.Count; gi++)
                    {
                        CheckBox cb = (CheckBox)GridView1.Rows[gi].Cells[0].FindControl("SelectAll");
                        Boolean IsChecked = cb != null && (cb.Checked == true);
                        if (IsChecked)
                        {
                            strSMS = SendTemplateSMS();
                            if (SMS_MaxLength != 0)
                            {
                                if (strSMS.Trim().Length > SMS_MaxLength)
                                {
                                    strSMS = strSMS.Substring(0, SMS_MaxLength);
                                }
                            }
                            SMSValue++;

                            strSrNo = GridView1.Rows[gi].Cells[3].Text.ToString();

                            string strResult = FunctionClassObj.SendSMS(AuthenticationString, strSrNo, strSMS);

                            FunctionClassObj.generateSMSLog(strSrNo, strSMS, strResult, Session["UserName"].ToString(), ddlProcessName.SelectedValue);

                            AddUserLog(" SMS Sent to " + strSrNo);

                            strSrNo = string.Empty;
                        }
                    }
                }
                DisplayMessage(SMSValue.ToString() + " SMS sent successfully!!");
            }
            else
            {
                DisplayError("Invalid Authentication String");
            }
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Loads the template text into the message box and shows the SMS popup again after the
    /// postback.
    /// </summary>
    protected void SMS_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (SMS_Template.SelectedValue != "--Select--")
        {
            SMS_Message.Text = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = " + SMS_Template.SelectedValue);
        }
        ModalPopupExtender1.Show();
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        SMS_Message.Text = "";
        SMS_Template.SelectedValue = "--Select--";
    }

    /// <summary>
    /// Sets the master rows' Branch_Id to the target branch (BranchName). It is refused when the
    /// target equals the branch filter. Apply_All mode here does not call requiredCheck.
    /// </summary>
    protected void btnAllocateBranch_Click(object sender, EventArgs e)
    {
        if (Branch_Name.SelectedValue == BranchName.SelectedValue)
        {
            DisplayError("Branch Name can't be same.");
            return;
        }
        try
        {
            string strQuery = "";
            int BranchValue, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked)
            {
                strQuery = " UPDATE " + processname.Text + " SET Branch_Id = '" + BranchName.SelectedValue + "' FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                BranchValue = FunctionClassObj.ExecuteCommand(strQuery);

                DisplayMessage(BranchValue.ToString() + " Records Update to " + BranchName.SelectedItem.Text);
                AddUserLog(BranchValue.ToString() + " Records Update to " + BranchName.SelectedItem.Text + " Search Conidtion " + searchCondition());
                return;
            }

            BranchValue = 0;
            if (BranchName.SelectedValue != "--Select--")
            {
                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                    IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        BranchValue++;
                        //update query
                        strQuery += " UPDATE " + processname.Text + " SET Branch_Id = '" + BranchName.SelectedValue + "' WHERE SrNo = '" + cb.ToolTip + "' ;";

                        AddUserLog("Branch is set to " + BranchName.SelectedItem.Text + "' where SrNo " + cb.ToolTip);

                        if (strQuery.Length > 10000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            // The count is shown through the error panel, not the message panel.
            DisplayError(BranchValue.ToString() + " Records Allocated to " + BranchName.SelectedItem.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    protected void Deallocate_Branch_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Confirms the password entered in the popup by comparing its GetHash value with the stored
    /// User_Pwd of the session user, then deletes in the mode set by the button that opened the
    /// popup.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]) + "'"))
        {
            string strQuery = "", strQuery1 = string.Empty, strQuery2 = string.Empty;
            int DeleteValue = 0, i, j;
            // "Delete All" works only on ticked rows; Apply_All is not checked. Each row deletes
            // its mapping row (customer in cell 2, campaign in cell 12), and the customer is added
            // to OR-lists for deleting its log and master rows.
            if (Delete_Option.Text == "Delete All")
            {
                for (i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].Cells[0].FindControl("SelectAll");

                    Boolean IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        DeleteValue++;
                        //update query
                        strQuery += " DELETE Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Customer_Id = '" + GridView1.Rows[i].Cells[2].Text.ToString() + "' AND Campaign_Id = "
                        + GridView1.Rows[i].Cells[12].Text.ToString() + ";";

                        if (string.IsNullOrEmpty(strQuery1))
                        {
                            strQuery1 = " DELETE Process_" + ddlProcessName.SelectedValue + "_Master WHERE Master_Id = '"
                            + GridView1.Rows[i].Cells[2].Text.ToString() + "' ";
                        }
                        else
                        {
                            strQuery1 += " OR Master_Id = '" + GridView1.Rows[i].Cells[2].Text.ToString() + "' ";
                        }

                        if (string.IsNullOrEmpty(strQuery2))
                        {
                            strQuery2 = " DELETE Process_" + ddlProcessName.SelectedValue + "_Log WHERE Master_Id = '"
                            + GridView1.Rows[i].Cells[2].Text.ToString() + "' ";
                        }
                        else
                        {
                            strQuery2 += " OR Master_Id = '" + GridView1.Rows[i].Cells[2].Text.ToString() + "' ";
                        }

                        if (strQuery.Length > 10000)
                        {
                            // The batch order is mapping deletes, then log deletes, then master
                            // deletes, so rows that refer to a master record go before the record.
                            // All three builders restart after each flush.
                            FunctionClassObj.ExecuteCommand(strQuery + ";" + strQuery2 + ";" + strQuery1);
                            strQuery = "";
                            strQuery1 = string.Empty;
                            strQuery2 = string.Empty;
                        }
                    }
                }
                if (strQuery != string.Empty && strQuery.Length > 0)
                {
                    FunctionClassObj.ExecuteCommand(strQuery + ";" + strQuery2 + ";" + strQuery1);
                }
                DisplayMessage(DeleteValue.ToString() + " Records Deleted");
                AddUserLog(DeleteValue.ToString() + " Records Deleted from Campaign Mapping,Process_" + ddlProcessName.SelectedValue + "_Master or Process_" + ddlProcessName.SelectedValue + "_Log");
            }
            else
            {
                // "Delete From Campaign" removes only mapping rows, either all rows matched by the
                // filter (Apply_All) or the ticked rows. Master and log rows are kept.
                if (Apply_All.Checked)
                {
                    //update query
                    strQuery = " DELETE Campaign_Mapping FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                    DeleteValue = FunctionClassObj.ExecuteCommand(strQuery);

                    DisplayMessage(DeleteValue.ToString() + " Records Deleted");
                    AddUserLog(DeleteValue.ToString() + " Records Deleted Search Query " + searchCondition());
                    return;
                }

                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                    Boolean IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        DeleteValue++;
                        //update query
                        strQuery += " DELETE Campaign_" + ddlProcessName.SelectedValue + "_Mapping WHERE Customer_Id = '" + GridView1.Rows[j].Cells[2].Text.ToString() + "' AND Campaign_Id = "
                        + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                        AddUserLog(" Customer Id " + GridView1.Rows[j].Cells[2].Text.ToString() + "' in Campaign " + GridView1.Rows[j].Cells[10].Text.ToString());

                        if (strQuery.Length > 10000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
                if (strQuery != string.Empty && strQuery.Length > 0)
                {
                    FunctionClassObj.ExecuteCommand(strQuery);
                }
                DisplayMessage(DeleteValue.ToString() + " Records Deleted");
            }
        }
        else
        {
            DisplayMessage("Invalid Password.Unable to delete records.");
        }
    }

    /// <summary>
    /// Checks the process and campaign lists in that order, shows the first missing one and returns
    /// false. Callers test it after Apply_All.Checked, so a false result skips only the Apply_All
    /// branch and the checked-row loop still runs.
    /// </summary>
    public bool requiredCheck()
    {
        if (ddlProcessName.SelectedValue == "--Select--")
        {
            DisplayError("Process Name required.");
            return false;
        }
        if (ddlCampaign.SelectedValue == "--Select--")
        {
            DisplayError("Campaign Name required.");
            return false;
        }

        return true;
    }

    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }

    public override void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    /// <summary>
    /// Sorting by CallBackTime queries the database again and orders by the raw Call_Again_Time
    /// column, because the grid shows it as text from CONVERT style 13, which would not sort in
    /// time order. Other columns sort the saved result in memory.
    /// </summary>
    protected void GridView1_Sorting(object sender, GridViewSortEventArgs e)
    {
        if (e.SortExpression == "CallBackTime")
        {
            string strSearch = "SELECT ";
            if (txtNoofRecords.Text.Trim() != string.Empty)
            {
                strSearch = strSearch + "TOP " + FunctionClassObj.StringToInt(txtNoofRecords.Text.Trim());
            }
            strSearch = strSearch + " row_number() OVER (ORDER BY SrNo) AS SrNo, ";

            if (chkDisplayAll.Checked)
                strSearch = strSearch + processname.Text + ".*,";
            else
                strSearch = strSearch + "Master_Id,Phone_No,";

            strSearch = strSearch + " CASE WHEN Dialed = 1 THEN 'Yes' ELSE 'No' END Dialed,Agent_Id Agent_Name,CONVERT(varchar,Call_Again_Time,13) CallBackTime, Disposition Last_Disposition," +
                                "No_Of_Attempts,Branch_Name FROM "
                                + processname.Text + " JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id LEFT JOIN Branch_Master ON "
                                + processname.Text + ".Branch_Id = Branch_Master.Branch_Id WHERE 1 = 1 ";

            // ViewState["SortOrder"] is null (ascending) or " DESC", and a null concatenates as an
            // empty string.
            dtTemp = FunctionClassObj.GetData(strSearch + searchCondition() +
                    " ORDER BY Call_Again_Time " + ViewState["SortOrder"]);
            GridView1.DataSource = dtTemp;
            GridView1.DataBind();
        }
        else if (ViewState["dtTemp"] != null)
        {
            dtTemp = (DataTable)ViewState["dtTemp"];
            // The sort expression is the column name plus the optional " DESC", for example
            // "Phone_No DESC".
            GridView1.DataSource = FunctionClassObj.SortDataTable(dtTemp, e.SortExpression + ViewState["SortOrder"]);
            GridView1.DataBind();
        }

        // Toggles the direction after each sort: the first click sorts ascending and stores "
        // DESC" for the next one.
        if (ViewState["SortOrder"] == null)
        {
            ViewState["SortOrder"] = " DESC";
        }
        else
        {
            ViewState["SortOrder"] = null;
        }
    }

    /// <summary>
    /// Schedules a callback: clears Dialed, sets Call_Again_Time from CallbackDate (converted by
    /// ConvertMdy) plus the hour and minute lists, and tags Call_Again_Type as 'Admin User'.
    /// </summary>
    protected void Allocate_CallBack_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int AllocateValue, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked)
            {
                strQuery = "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'False',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(CallbackDate.Text.Trim().Replace("'", "")) + " " + CallbackTimehh.SelectedValue + ":"
                    + CallbackTimeMM.SelectedValue + "',Call_Again_Type = 'Admin User' FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                AllocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                DisplayMessage(AllocateValue.ToString() + " Records set to call back at " + CallbackDate.Text);
                AddUserLog(AllocateValue.ToString() + " set to call back at " + CallbackDate.Text + " Search Conidtion " + searchCondition());
                return;
            }

            AllocateValue = 0;
            // Row mode needs a callback date and updates by the SrNo in the checkbox tool tip. The
            // Apply_All path above checks neither the date nor requiredCheck.
            if (!string.IsNullOrEmpty(CallbackDate.Text))
            {
                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                    IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        AllocateValue++;
                        //update query
                        strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'False',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(CallbackDate.Text.Trim().Replace("'", "")) + " " + CallbackTimehh.SelectedValue + ":"
                            + CallbackTimeMM.SelectedValue + "',Call_Again_Type = 'Admin User' WHERE SrNo = '" + cb.ToolTip + "' ;";

                        AddUserLog("callback is set to " + CallbackDate.Text + "' where SrNo " + cb.ToolTip);

                        if (strQuery.Length > 10000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayError(AllocateValue.ToString() + " Records set to callback at : " + CallbackDate.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Cancels callbacks by setting Dialed back to true and clearing Call_Again_Time. Only the
    /// Apply_All statement also clears Call_Again_Type.
    /// </summary>
    protected void Deallocate_Callback_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int AllocateValue, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked)
            {
                strQuery = "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_Type = NULL FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                AllocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                DisplayMessage(AllocateValue.ToString() + " Records set not to call back at " + CallbackDate.Text);
                AddUserLog(AllocateValue.ToString() + " set not to call back at " + CallbackDate.Text + " Search Conidtion " + searchCondition());
                return;
            }

            AllocateValue = 0;
            // Row mode runs only when CallbackDate has text, even though the date is used only in
            // the log and message.
            if (!string.IsNullOrEmpty(CallbackDate.Text))
            {
                for (j = 0; j < GridView1.Rows.Count; j++)
                {
                    cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                    IsChecked = cb != null && (cb.Checked == true);
                    if (IsChecked)
                    {
                        AllocateValue++;
                        //update query
                        strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL WHERE SrNo = '" + cb.ToolTip + "' ;";

                        AddUserLog("callback is set not to " + CallbackDate.Text + "' where SrNo " + cb.ToolTip);

                        if (strQuery.Length > 10000)
                        {
                            FunctionClassObj.ExecuteCommand(strQuery);
                            strQuery = "";
                        }
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayError(AllocateValue.ToString() + " Records set not to callback at : " + CallbackDate.Text);
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Clears Stop_Calling and Do_Not_Call on the matching mapping rows. Row mode targets each
    /// ticked row's SrNo and its campaign id from cell 12.
    /// </summary>
    protected void btnStartCalling_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int StartCalling = 0, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked && requiredCheck())
            {
                //update query
                strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Stop_Calling = 'False',Do_Not_Call = 0 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                StartCalling = FunctionClassObj.ExecuteCommand(strQuery);

                AddUserLog(StartCalling.ToString() + " Records Set Not to call Search Condition : " + searchCondition());
                DisplayMessage(StartCalling.ToString() + " Records Set to Start Calling");
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    StartCalling++;
                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Stop_Calling = 'False',Do_Not_Call = 0 WHERE SrNo = '"
                        + cb.ToolTip + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                    AddUserLog("SrNo : " + cb.ToolTip + " in Campaign : " + GridView1.Rows[j].Cells[10].Text.ToString() + " Set to Start Calling");

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(StartCalling.ToString() + " Records Set to Start Calling");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Sets Stop_Calling on the matching mapping rows and leaves Do_Not_Call and Dialed as they
    /// are.
    /// </summary>
    protected void btnStopCalling_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int StopCalling = 0, j;
            CheckBox cb;
            bool IsChecked;

            if (Apply_All.Checked && requiredCheck())
            {
                //update query
                strQuery = " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Stop_Calling = 'True' FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping," + processname.Text + " WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();

                StopCalling = FunctionClassObj.ExecuteCommand(strQuery);

                AddUserLog(StopCalling.ToString() + " Records Set Not to call Search Condition : " + searchCondition());
                DisplayMessage(StopCalling.ToString() + " Records Set to Stop Calling");
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");

                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    StopCalling++;
                    //update query
                    strQuery += "UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Stop_Calling = 'True' WHERE SrNo = '"
                        + cb.ToolTip + "' AND Campaign_Id = " + GridView1.Rows[j].Cells[12].Text.ToString() + ";";

                    AddUserLog("SrNo : " + cb.ToolTip + " in Campaign : " + GridView1.Rows[j].Cells[10].Text.ToString() + " Set to Stop Calling");

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }
            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(StopCalling.ToString() + " Records Set to Stop Calling");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Replaces each &lt;&lt;Field&gt;&gt; placeholder in the message with that column's value from
    /// the current row. For example, "Hi &lt;&lt;Name&gt;&gt;" with Name "Ann" gives "Hi Ann". A
    /// placeholder with no matching column is removed.
    /// </summary>
    public string SendTemplateSMS()
    {
        string strFields = GetFieldsFromSMS();
        string strSMS = SMS_Message.Text.Trim();

        string[] field = strFields.Split(' ');
        if (field.Length > 0)
        {
            // Row mode reads the last search result saved by imgBtnSearch_Click. Apply_All reads
            // the SMS query result saved by btnSendSMS_Click.
            if (!Apply_All.Checked && ViewState["dtTemp"] != null)
            {
                dtTemp = (DataTable)ViewState["dtTemp"];
            }
            else
            {
                dtTemp = (DataTable)ViewState["sms"];
            }

            for (int j = 0; field.Length > j; j++)
            {
                Boolean IsExists = false;

                if (Apply_All.Checked)
                {
                    // Splitting the space-separated field list leaves an empty first entry, which
                    // this check skips.
                    if (field[j].ToString().Trim() != "")
                    {
                        IsExists = dtTemp.Columns.Contains(field[j].ToString());
                        if (IsExists)
                        {
                            strSMS = strSMS.Replace("<<" + field[j].ToString() + ">>", dtTemp.Rows[i][field[j].ToString()].ToString());
                        }
                        else
                        {
                            strSMS = strSMS.Replace("<<" + field[j].ToString() + ">>", "");
                        }
                    }
                }
                else
                {
                    if (field[j].ToString().Trim() != "")
                    {
                        IsExists = dtTemp.Columns.Contains(field[j].ToString());
                        if (IsExists)
                        {
                            strSMS = strSMS.Replace("<<" + field[j].ToString() + ">>", dtTemp.Rows[gi][field[j].ToString()].ToString());
                        }
                        else
                        {
                            strSMS = strSMS.Replace("<<" + field[j].ToString() + ">>", "");
                        }
                    }
                }
            }
        }

        return strSMS;
    }

    /// <summary>
    /// Scans the message for placeholders and returns their names, each with a leading space. For
    /// example, "Dear &lt;&lt;Name&gt;&gt;, due &lt;&lt;Amount&gt;&gt;" gives " Name Amount".
    /// </summary>
    public string GetFieldsFromSMS()
    {
        string strResult = string.Empty;
        string strSMS = SMS_Message.Text.Trim();

        int lastIndex = 0;
        int firstIndex = 0;
        int endIndex = 0;

        while (strSMS.Length > lastIndex)
        {
            firstIndex = strSMS.IndexOf("<", lastIndex);
            if (firstIndex >= 0)
            {
                // A single '<' is found and two characters are skipped, so the name is taken to
                // start after "<<" and end at the next '>'.
                firstIndex = firstIndex + 2;
                endIndex = strSMS.IndexOf(">", firstIndex);
                if (endIndex > 0)
                {
                    strResult = strResult + " " + strSMS.Substring(firstIndex, (endIndex - firstIndex));
                }
            }
            if (firstIndex == -1 || endIndex == -1)
            {
                break;
            }
            // Moves past ">>" before looking for the next placeholder. The loop stops when no
            // further '<' or '>' is found.
            lastIndex = endIndex + 2;
        }

        return strResult;
    }

    /// <summary>
    /// Loads the selected template's subject and HTML-decoded content into the editor, then shows
    /// the email popup again after the postback.
    /// </summary>
    protected void Email_Template_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Email_Template.SelectedIndex > 0)
        {
            DataTable dt = FunctionClassObj.GetData("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Email_Template_Id = " + Email_Template.SelectedValue);
            Email_Subject.Text = dt.Rows[0]["Email_Subject"].ToString();
            Email_Content.Content = Server.HtmlDecode(dt.Rows[0]["Email_Content"].ToString());
        }
        Modalpopupextender3.Show();
    }

    /// <summary>
    /// Emails each matched record with the chosen account's SMTP settings. The recipients are all
    /// non-empty values in the process's Field_Type 'EMail' columns, joined with commas.
    /// </summary>
    protected void btnSendEmail_Click(object sender, EventArgs e)
    {
        try
        {
            string strMessage = string.Empty;
            DataTable dtAccount = FunctionClassObj.GetData("SELECT Email_Id,Display_Name,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Email_Account.SelectedValue) + "'");
            if (dtAccount.Rows.Count == 0)
            {
                DisplayMessage("Not a valid email account for sending email.");
                return;
            }

            // dtTemp is reused here to hold the email field names, not a search result.
            dtTemp = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Field_Type = 'EMail' AND pid = " + ddlProcessName.SelectedValue);
            if (dtTemp.Rows.Count == 0)
            {
                DisplayMessage("No email id field found in Process.");
                return;
            }

            int strEmailValue = 0;

            string strQuery2 = "SELECT ";
            if (txtNoofRecords.Text.Trim() != string.Empty)
            {
                strQuery2 = strQuery2 + "TOP " + FunctionClassObj.StringToInt(txtNoofRecords.Text.Trim());
            }
            // Selects every master column, so both the email fields and any ##Column## placeholder
            // can be read from each result row.
            strQuery2 = strQuery2 + " row_number() OVER (ORDER BY SrNo) AS SrNo," + processname.Text + ".*";

            strQuery2 = strQuery2 + " FROM " + processname.Text + " JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id LEFT JOIN Branch_Master ON "
                + processname.Text + ".Branch_Id = Branch_Master.Branch_Id WHERE 1 = 1 ";

            DataTable dtSearch = FunctionClassObj.GetData(strQuery2 + searchCondition());

            if (Apply_All.Checked)
            {
                for (i = 0; i < dtSearch.Rows.Count; i++)
                {
                    // Single quotes in the content are doubled before sending and logging, and the
                    // subject has them removed.
                    strMessage = Email_Content.Content.Replace("'", "''");

                    // ##Column## placeholders are filled only when a template is selected;
                    // free-typed content is sent as entered.
                    if (Email_Template.SelectedIndex > 0)
                    {
                        for (int col = 0; col < dtSearch.Columns.Count; col++)
                        {
                            strMessage = strMessage.Replace("##" + dtSearch.Columns[col].ColumnName.ToString() + "##", dtSearch.Rows[i][dtSearch.Columns[col].ColumnName.ToString()].ToString());
                        }
                    }

                    string strEmailId = string.Empty;
                    for (int j = 0; j < dtTemp.Rows.Count; j++)
                    {
                        if (!string.IsNullOrEmpty(dtSearch.Rows[i][dtTemp.Rows[j][0].ToString()].ToString()))
                        {
                            if (string.IsNullOrEmpty(strEmailId))
                            {
                                strEmailId = dtSearch.Rows[i][dtTemp.Rows[j][0].ToString()].ToString();
                            }
                            else
                            {
                                strEmailId = strEmailId + "," + dtSearch.Rows[i][dtTemp.Rows[j][0].ToString()].ToString();
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(strEmailId))
                    {
                        // DataRow lookups by name ignore case when no exact match exists, so
                        // "SMTP_isSSL" and "EMail_Id" resolve to the selected SMTP_IsSSl and
                        // Email_Id columns.
                        string strResult = FunctionClassObj.SendMail(strEmailId, dtAccount.Rows[0]["Display_Name"].ToString(), dtAccount.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", ""), strMessage,
                                            dtAccount.Rows[0]["SMTP_Server"].ToString(), true, dtAccount.Rows[0]["User_Name"].ToString(), dtAccount.Rows[0]["Password"].ToString(), dtAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtAccount.Rows[0]["SMTP_isSSL"].ToString()));

                        FunctionClassObj.generateEMailLog(dtAccount.Rows[0]["EMail_Id"].ToString(), strEmailId, Email_Subject.Text.Replace("'", ""), strMessage, strResult, Convert.ToString(Session["UserName"]), Email_Account.SelectedValue);

                        AddUserLog(" Email Sent to " + strEmailId);

                        strEmailValue++;
                    }
                }
            }
            else
            {
                for (i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].Cells[0].FindControl("SelectAll");
                    Boolean IsChecked = cb != null && (cb.Checked == true);
                    // A ticked row is paired with the fresh result by its Master_Id in cell 2.
                    // Rows absent from that result, for example because of the TOP limit, are
                    // skipped.
                    int r = IsChecked ? FindRowByMasterId(dtSearch, GridView1.Rows[i].Cells[2].Text) : -1;

                    if (r >= 0)
                    {
                        strMessage = Email_Content.Content.Replace("'", "''");

                        if (Email_Template.SelectedIndex > 0)
                        {
                            for (int col = 0; col < dtSearch.Columns.Count; col++)
                            {
                                strMessage = strMessage.Replace("##" + dtSearch.Columns[col].ColumnName.ToString() + "##", dtSearch.Rows[r][dtSearch.Columns[col].ColumnName.ToString()].ToString());
                            }
                        }

                        string strEmailId = string.Empty;
                        for (int j = 0; j < dtTemp.Rows.Count; j++)
                        {
                            if (!string.IsNullOrEmpty(dtSearch.Rows[r][dtTemp.Rows[j][0].ToString()].ToString()))
                            {
                                if (string.IsNullOrEmpty(strEmailId))
                                {
                                    strEmailId = dtSearch.Rows[r][dtTemp.Rows[j][0].ToString()].ToString();
                                }
                                else
                                {
                                    strEmailId = strEmailId + "," + dtSearch.Rows[r][dtTemp.Rows[j][0].ToString()].ToString();
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(strEmailId))
                        {
                            string strResult = FunctionClassObj.SendMail(strEmailId, dtAccount.Rows[0]["Display_Name"].ToString(), dtAccount.Rows[0]["Email_Id"].ToString(), Email_Subject.Text.Replace("'", ""), strMessage,
                                                dtAccount.Rows[0]["SMTP_Server"].ToString(), true, dtAccount.Rows[0]["User_Name"].ToString(), dtAccount.Rows[0]["Password"].ToString(), dtAccount.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtAccount.Rows[0]["SMTP_isSSL"].ToString()));

                            FunctionClassObj.generateEMailLog(dtAccount.Rows[0]["EMail_Id"].ToString(), strEmailId, Email_Subject.Text.Replace("'", ""), strMessage, strResult, Convert.ToString(Session["UserName"]), Email_Account.SelectedValue);

                            AddUserLog(" Email Sent to " + strEmailId);

                            strEmailValue++;
                        }
                    }
                }
            }
            DisplayMessage(strEmailValue.ToString() + " Email sent successfully!!");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    protected void btnBulkEmail_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Creates a new file batch and copies the matching or ticked customers into it as fresh,
    /// undialed mapping rows in the campaign returned by ddlCampaign.SelectedValue.
    /// </summary>
    protected void btnFileName_Ok_Click(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(txtNewFileName.Text.Trim()))
        {
            string fileName = txtNewFileName.Text.Replace("'", "").Trim();

            if (fileName.Contains("."))
            {
                // Drops everything from the last dot, so "list.v2.xlsx" becomes "list.v2". The
                // name is always stored with ".xls" appended.
                fileName = fileName.Remove(fileName.LastIndexOf("."));
            }

            // The name is compared with LIKE, so any '_' or '%' in it acts as a wildcard.
            if (FunctionClassObj.ExecuteScalar("SELECT File_Id FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name LIKE '" + fileName + ".xls'") > 0)
            {
                DisplayMessage("File name already exists.");
                return;
            }

            // IF NOT EXISTS repeats the name check in the same statement. It returns the new
            // File_Id through SCOPE_IDENTITY, or 0 when the name is already taken.
            int FileId = FunctionClassObj.ExecuteScalar("if not Exists(SELECT File_Id FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name LIKE '" + fileName + ".xls') " +
                                                        "BEGIN  INSERT INTO File_" + ddlProcessName.SelectedValue + "_Master(File_Name,Inserted_On,Updated_On,isActive,Mark_For_Deletion,File_Priority)  " +
                                                        "Values('" + fileName + ".xls',GETDATE(),GETDATE(),0,0,0);SELECT SCOPE_IDENTITY()  END  ELSE SELECT 0");

            if (FileId > 0)
            {
                int RecordProcessed = 0;

                if (Apply_All.Checked)
                {
                    // Apply_All copies every matched mapping row as a new row with the new File_Id
                    // and Dialed 0. The source rows stay as they are.
                    RecordProcessed = FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + ddlProcessName.SelectedValue + "_Mapping(Customer_Id,Campaign_Id,[File_Id],Dialed)  " +
                                                                        "SELECT Master_Id," + ddlCampaign.SelectedValue + " Campaign_Id," + FileId + " [File_Id],0 Dialed FROM Process_" + ddlProcessName.SelectedValue + "_Master " +
                                                                        "JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping AS Campaign_Mapping ON Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id = Campaign_Mapping.Customer_Id LEFT JOIN Branch_Master ON " +
                                                                        "Process_" + ddlProcessName.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id  WHERE 1 = 1  " + searchCondition());
                    DisplayMessage(RecordProcessed + " record(s) processed successfuly.");
                }
                else
                {
                    string strQuery = "";
                    int gi;
                    for (gi = 0; gi < GridView1.Rows.Count; gi++)
                    {
                        CheckBox cb = (CheckBox)GridView1.Rows[gi].Cells[0].FindControl("SelectAll");

                        Boolean IsChecked = cb != null && (cb.Checked == true);
                        if (IsChecked)
                        {
                            RecordProcessed++;
                            //update query
                            strQuery += "INSERT INTO Campaign_" + ddlProcessName.SelectedValue + "_Mapping(Customer_Id,Campaign_Id,[File_Id],Dialed) Values("
                                + GridView1.Rows[gi].Cells[2].Text.ToString() + "," + ddlCampaign.SelectedValue + "," + FileId + ",0)";

                            AddUserLog(" Agent Name Changed to '" + ddlAgentName.SelectedValue + "' for Customer Id : " + GridView1.Rows[gi].Cells[2].Text.ToString() + "' AND Campaign " + GridView1.Rows[gi].Cells[10].Text.ToString());

                            if (strQuery.Length > 10000)
                            {
                                FunctionClassObj.ExecuteCommand(strQuery);
                                strQuery = "";
                            }
                        }
                    }
                    if (strQuery != string.Empty && strQuery.Length > 0)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                    }

                }
                DisplayMessage(RecordProcessed + " record(s) processed successfuly.");
            }
        }
        else
        {
            // Reached when the new file name box is empty.
            DisplayMessage("This file already exists.New file name required for creating calling batch.");
        }
    }

    /// <summary>
    /// Same checks as the search button, then stores the query in Session and opens the Excel
    /// preview report in a new window.
    /// </summary>
    protected void btnExcelDownload_Click(object sender, EventArgs e)
    {
        if (ddlCampaign.SelectedIndex <= 0)
        {
            DisplayError("Campaign name required.");
            ddlCampaign.Focus();
            return;
        }

        if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex == 0)
        {
            DisplayError("Except Disposition required.");
            Except_Disposition.Focus();
            return;
        }

        Session["searchQuery"] = getSearchQuery();
        Session["reportHeading"] = "DataManagement";
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReportExcel.aspx?recordPerPageQ=0&contentTypeQ=Excel')", true);
    }

    /// <summary>
    /// Builds the full search SQL shared by the grid search and the exports. An optional TOP, a
    /// fixed set of display columns, and, when both dispositions are chosen, a leading statement
    /// that builds #ABC and a join to it.
    /// </summary>
    protected string getSearchQuery()
    {
        string strSearch = "SELECT ";
        if (FunctionClassObj.StringToInt(txtNoofRecords.Text) > 0)
        {
            strSearch = strSearch + "TOP " + FunctionClassObj.StringToInt(txtNoofRecords.Text.Trim());
        }
        // SrNo in the result is a display number from 1 to n, ordered by the mapping SrNo. The
        // real mapping SrNo is returned separately as CSrNo.
        strSearch = strSearch + " row_number() OVER (ORDER BY Campaign_Mapping.SrNo) AS SrNo, ";

        if (chkDisplayAll.Checked)
            strSearch = strSearch + processname.Text + ".*,";
        else
            strSearch = strSearch + "Master_Id,Phone_No,";

        // With chkDisplayAll unchecked and the checkbox in grid cell 0, this column order puts
        // Master_Id in cell 2, Phone_No in 3, Campaign_Name in 10 and Campaign_Id in 12, the cell
        // indexes the row-mode handlers read.
        strSearch = strSearch + " CASE WHEN Dialed = 1 THEN 'Yes' ELSE 'No' END Dialed,Agent_Id Agent_Name,CONVERT(varchar,Call_Again_Time,13) CallBackTime, " +
                                "Disposition Last_Disposition,No_Of_Attempts,Branch_Name,Campaign_Name,[File_Name],Campaign_Mapping.Campaign_Id," +
                                "CASE WHEN (Do_Not_Call = 0 OR Do_Not_Call IS NULL) THEN 'No' ELSE 'Yes' END Do_Not_Call," +
                                "CASE WHEN (isDNC = 0 OR isDNC IS NULL) THEN 'No' ELSE 'Yes' END DNC_SetByAgent,Call_Again_Type CallbackSetBy,Campaign_Mapping.SrNo CSrNo FROM "
                                + processname.Text + " JOIN Campaign_" + ddlProcessName.SelectedValue
                                + "_Mapping AS Campaign_Mapping ON " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id LEFT JOIN File_" + ddlProcessName.SelectedValue
                                + "_Master ON Campaign_Mapping.File_Id = File_" + ddlProcessName.SelectedValue + "_Master.File_Id LEFT JOIN Branch_Master ON "
                                + processname.Text + ".Branch_Id = Branch_Master.Branch_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id ";

        // Example: a record whose log has status 'Busy' at Log_Id 12 and 'Callback' at Log_Id 8 is
        // kept when Disposition is Busy and Except_Disposition is Callback, because 12 > 8.
        if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex > 0)
        {

            string strTempQuery = "SELECT DISTINCT t1.SrNo INTO #ABC FROM (SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id JOIN Campaign_"
                + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                    "AND CallStatus = '" + Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") +
                    ") AS t1 ,(" +
                    "SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id  JOIN Campaign_"
                + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                    "AND CallStatus = '" + Except_Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") + ") AS t2 WHERE t1.SrNo = t2.SrNo AND t1.Log_Id > t2.Log_Id;";

            // The filter appears three times: once in each log subquery, rewritten to the PM
            // alias, and once on the outer query.
            strSearch = strTempQuery + strSearch +
                    " JOIN #ABC ON #ABC.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " + searchCondition();
        }
        else
        {
            strSearch = strSearch + " WHERE 1 = 1 " + searchCondition();
        }

        return strSearch;
    }

    /// <summary>
    /// Clears the agent-set isDNC flag on master rows. It uses the same #ABC log-order narrowing as
    /// btnDialAgain_Click when both dispositions are chosen.
    /// </summary>
    protected void RemoveDNCByAgent_Click(object sender, EventArgs e)
    {
        try
        {
            string strQuery = "";
            int DeallocateValue = 0, j;
            CheckBox cb;
            bool IsChecked;
            if (Apply_All.Checked && requiredCheck())
            {
                if (Disposition.SelectedIndex > 0 && Except_Disposition.SelectedIndex > 0)
                {
                    strQuery = "SELECT DISTINCT t1.SrNo INTO #ABC FROM (SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id JOIN Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                        "AND CallStatus = '" + Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") + 
                        ") AS t1 ,(" +
                        "SELECT Log_Id,PL.Master_Id,PL.SrNo,CallStatus FROM Process_" + ddlProcessName.SelectedValue + "_Master PM LEFT JOIN Branch_Master ON PM.Branch_Id = Branch_Master.Branch_Id  JOIN Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping ON PM.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Log PL ON PL.SrNo = Campaign_Mapping.SrNo WHERE 1 = 1 " +
                        "AND CallStatus = '" + Except_Disposition.SelectedValue + "' " + searchCondition().Replace("Process_" + ddlProcessName.SelectedValue + "_Master", "PM") + ") AS t2 WHERE t1.SrNo = t2.SrNo AND t1.Log_Id > t2.Log_Id;";

                    //update query
                    strQuery += "UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET isDNC = 0 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping, #ABC WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id AND #ABC.SrNo = Campaign_Mapping.SrNo " + searchCondition();
                }
                else
                {
                    //update query
                    strQuery = " UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET isDNC = 0 FROM Campaign_"
                    + ddlProcessName.SelectedValue + "_Mapping Campaign_Mapping WHERE " + processname.Text + ".Master_Id = Campaign_Mapping.Customer_Id " + searchCondition();
                }

                DeallocateValue = FunctionClassObj.ExecuteCommand(strQuery);

                DisplayMessage(DeallocateValue.ToString() + " Records processed to removed from DNC set by agent.");
                AddUserLog(DeallocateValue.ToString() + " Records processed to removed from DNC set by agent. Search Condition : " + searchCondition());
                return;
            }

            for (j = 0; j < GridView1.Rows.Count; j++)
            {
                cb = (CheckBox)GridView1.Rows[j].Cells[0].FindControl("SelectAll");
                IsChecked = cb != null && (cb.Checked == true);
                if (IsChecked)
                {
                    DeallocateValue++;
                    //update query
                    strQuery += "UPDATE Process_" + ddlProcessName.SelectedValue + "_Master SET isDNC = 0 WHERE isDNC = 1 AND Master_Id = '"
                        + GridView1.Rows[j].Cells[2].Text.ToString() + "';";

                    AddUserLog("Master Id : " + GridView1.Rows[j].Cells[2].Text.ToString() + " in Campaign " + GridView1.Rows[j].Cells[10].Text.ToString() + " removed from DNC set by agent.");

                    if (strQuery.Length > 10000)
                    {
                        FunctionClassObj.ExecuteCommand(strQuery);
                        strQuery = "";
                    }
                }
            }

            if (strQuery != string.Empty && strQuery.Length > 0)
            {
                FunctionClassObj.ExecuteCommand(strQuery);
            }
            DisplayMessage(DeallocateValue.ToString() + " Records processed to removed from DNC set by agent.");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }
}
