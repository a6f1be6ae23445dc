/*
 * Serves a tabbed SMS log report. The list tabs are all messages, messages whose Delivery_Status
 * contains "Sent Successfully", and an outbox of the rest. A fourth tab builds a summary report.
 * Each list handler builds a SQL string from its own date, hour, minute and phone controls, binds
 * the result to its grid, and shows that tab's print, export and resend buttons only when rows
 * come back. The summary handler does not bind a grid: it puts its query and heading in session
 * and opens PreviewReport.aspx in a new window. dtTemp holds the table most recently fetched by a
 * list handler, which the caller then checks for rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Implementing IRequiresSessionState gives the page read and write session access. The handlers
/// read UserId, UserName and UserCampaignId from session and write the summary query into it.
/// </summary>
public class SMSReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox FromDateAllSMS;
    protected DropDownList FromhhAllSMS;
    protected DropDownList FrommmAllSMS;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox ToDateAllSMS;
    protected DropDownList TohhAllSMS;
    protected DropDownList TommAllSMS;
    protected TextBox Phone_NoAllSMS;
    protected Button btnSubmitAllSMS;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected GridView gvSMS;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender3;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender4;
    protected HiddenField HiddenField1;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected TextBox FromDateSent;
    protected DropDownList FromhhSent;
    protected DropDownList FrommmSent;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox ToDateSent;
    protected DropDownList TOhhSent;
    protected DropDownList TommSent;
    protected TextBox Phone_NoSent;
    protected Button btnSubmitSent;
    protected ImageButton printButton1;
    protected ImageButton printExcel1;
    protected ImageButton printWord1;
    protected GridView gvSentSMS;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender5;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender6;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected TextBox FromDateOut;
    protected DropDownList FromhhOut;
    protected DropDownList FrommmOut;
    protected RequiredFieldValidator RequiredFieldValidatorOUT;
    protected TextBox ToDateOut;
    protected DropDownList TOhhOut;
    protected DropDownList TommOut;
    protected TextBox Phone_NoOut;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender7;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender8;
    protected Button btnSubmitOut;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected ImageButton ResendSMS;
    protected ImageButton refreshButton2;
    protected ImageButton printButton2;
    protected ImageButton printExcel2;
    protected ImageButton printWord2;
    protected GridView gvOutboxSMS;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator1;
    protected DropDownList Campaign_Name;
    protected CompareValidator CompareValidator2;
    protected TextBox FromDate;
    protected DropDownList Fromhh;
    protected DropDownList Frommm;
    protected TextBox ToDate;
    protected DropDownList Tohh;
    protected DropDownList Tomm;
    protected TextBox Phone_No;
    protected DropDownList Branch_Name;
    protected DropDownList Delivery_Status;
    protected DropDownList User_Name;
    protected RadioButtonList rdoReportType;
    protected RadioButtonList rdoDateWise;
    protected Button btnSubmit;
    protected Button btnReset;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected AjaxControlToolkit.TabPanel TabPanel4;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel2;
    protected ImageButton ImageButton13;
    protected Label lblSrNo;
    protected Label lblProcess;
    protected Label lblPhoneNo;
    protected Label lblUserName;
    protected Label lblDate;
    protected Label lblBranch;
    protected Label lblDeliveryStatus;
    protected Label lblMessage;
    protected UpdatePanel UpdatePanel1;
    protected HtmlGenericControl ShowDetails;

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    public string sqlString = "";
    
    private System.Web.Profile.DefaultProfile _Profile;
    /// <summary>
    /// Cast from Context.Profile on first access and cached in _Profile for the rest of the
    /// request.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile { get { return _Profile ?? (_Profile = ((System.Web.Profile.DefaultProfile)Context.Profile)); } }
    private ASP.global_asax _ApplicationInstance;
    /// <summary>
    /// Same lazy cast-and-cache pattern as Profile, applied to the application instance.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance { get { return _ApplicationInstance ?? (_ApplicationInstance = ((ASP.global_asax)Context.ApplicationInstance)); } }
    /// <summary>
    /// Typed view of the master page; the cast throws InvalidCastException if the page is ever
    /// given a master that is not a ReportMasterPage.
    /// </summary>
    public new ReportMasterPage Master
    {
        get { return ((ReportMasterPage)(base.Master)); }
    }
    /// <summary>
    /// The empty body stops ASP.NET from throwing when a control is rendered outside a form with
    /// runat=server. The standalone GridView built for the Excel export in bindData is such a
    /// control.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    #region =========== Events Handling ============
    /// <summary>
    /// Setup runs only on the first request. Postbacks keep the control state restored from view
    /// state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Page.IsPostBack == false)
        {
            // Export, print and resend buttons start hidden; the search handlers show them again
            // only when their query returns rows.
            printButton.Visible = printButton1.Visible = printButton2.Visible = false;
            printExcel.Visible = printExcel1.Visible = printExcel2.Visible = false;
            printWord.Visible = printWord1.Visible = printWord2.Visible = false;
            ResendSMS.Visible = refreshButton2.Visible = false;
            
            // Passes the page's file name with and without extension plus the session user id; the
            // add, edit and delete right labels are filled through ref parameters.
            IsAuthenticatedUser(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only processes on which the current user holds View_Process rights are offered.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");
            FunctionClassObj.BindDropDown(ref Delivery_Status, "SELECT DISTINCT Delivery_Status Delivery_StatusId,Delivery_Status FROM SMS_Log");
            // Convert.ToInt32 of a missing Active query value gives 0, so a plain visit opens the
            // first tab. refreshButton_Click and ResendSMS_Click pass the tab back through this
            // value.
            TabContainer1.ActiveTabIndex = Convert.ToInt32(Request.QueryString["Active"]);
            // Prefills today's date in the All SMS tab; with ToDate left empty the search has no
            // upper bound.
            FromDateAllSMS.Text = DateTime.Now.ToString("dd/MM/yyyy");
        }
        // Outside the IsPostBack check, so this runs on every request, postbacks included.
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
    }
    /// <summary>
    /// The "--Select--" placeholder leaves Campaign_Name and User_Name as they were; any real
    /// process rebinds both lists for that process.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(Object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            // The user named exactly "admin" sees every active campaign of the process. Everyone
            // else sees only campaigns granted through CAMPAIGN_RIGHTS with View_Campaign set.
            if (Convert.ToString(Session["UserName"]) == "admin")
            { FunciotnClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name"); }
            else
            { FunciotnClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name"); }
        
            // Agent_Name is both value and text, so the User_Name filter in btnSubmit_Click
            // compares agent names against SMS_Log.User_Name.
            FunctionClassObj.BindDropDown(ref User_Name, "SELECT Agent_Name AgentId,Agent_Name FROM Admin_Agent_Master WHERE Pid = '" + Process_Name.SelectedValue + "' ORDER BY Agent_Name");
        }
    }
    /// <summary>
    /// Only the header row gets the arrow image, placed in the cell of the column the grid is
    /// currently sorted by.
    /// </summary>
    protected void gvSMS_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            int SortColumnIndex = GetSortColumnIndex();
            if (SortColumnIndex != -1)
            {
                AddSortImage(SortColumnIndex, e.Row);
            }
        }
    }

    /// <summary>
    /// Returns the position of the first column whose SortExpression equals the grid's current one,
    /// or -1 when none matches; gvSMS_RowCreated then adds no image.
    /// </summary>
    private int GetSortColumnIndex()
    {
        // Iterate through the Columns collection to determine the index
        // of the column being sorted.


        foreach (DataControlField field in gvSMS.Columns) 
        {
            if (field.SortExpression == gvSMS.SortExpression) 
            {
                return gvSMS.Columns.IndexOf(field);
            }
        }
        return -1;
    }
    /// <summary>
    /// up.gif marks an ascending sort; anything else, that is descending, gets down.gif.
    /// </summary>
    private void AddSortImage(int columnIndex, GridViewRow headerRow) 
    {
        // Create the sorting image based on the sort direction.
        System.Web.UI.WebControls.Image sortImage = new System.Web.UI.WebControls.Image();
        if (gvSMS.SortDirection == SortDirection.Ascending) 
        {
            sortImage.ImageUrl = "~/Images/up.gif";
            sortImage.AlternateText = "Ascending Order";
        }
        else 
        {
            sortImage.ImageUrl = "~/Images/down.gif";
            sortImage.AlternateText = "Descending Order";
        }
        // Add the image to the appropriate header cell.
        headerRow.Cells[columnIndex].Controls.Add(sortImage);
    }
    /// <summary>
    /// Writes the text of the selected row's second cell straight into the response output.
    /// </summary>
    protected void gvSMS_SelectedIndexChanging(Object sender, GridViewSelectEventArgs e)
    {
        int rowindex = e.NewSelectedIndex;
        string s = gvSMS.Rows[rowindex].Cells[1].Text.ToString();
        Response.Write(s);
    }
    protected void printButton_Click(Object sender, ImageClickEventArgs e)
    {
    }
    /// <summary>
    /// Reruns the All SMS query from the current filter controls and sends it as smsreport.xls.
    /// </summary>
    protected void printExcel_Click(Object sender, ImageClickEventArgs e)
    {
        bindData("Excel");
    }

    protected void printWord_Click(Object sender, ImageClickEventArgs e)
    {
    }
    /// <summary>
    /// The clicked LinkButton's CommandArgument carries the Log_Id. The matching log row, joined to
    /// Process for its name, fills the detail labels shown in the modal popup.
    /// </summary>
    protected void lnkDeliveryStatus_Click(object sender, EventArgs e)
    {
        DataTable dt = FunciotnClassObj.GetData("SELECT Log_Id,Process_Name,SMS_Log.Pid,Log_Date,Phone_No,Delivery_Status,SMS_LOG.User_Name,SMS_Message FROM SMS_Log JOIN Process ON SMS_Log.Pid = Process.Pid WHERE Log_Id = " + ((LinkButton)sender).CommandArgument);
        if (dt.Rows.Count > 0)
        {
            lblSrNo.Text = dt.Rows[0]["Log_Id"].ToString();
            lblProcess.Text = dt.Rows[0]["Process_Name"].ToString();
            lblPhoneNo.Text = dt.Rows[0]["Phone_No"].ToString();
            lblUserName.Text = dt.Rows[0]["User_Name"].ToString();
            lblDate.Text = dt.Rows[0]["Log_Date"].ToString();
            // The branch comes from the per-process table named after the row's Pid, for example
            // Pid 7 reads Process_7_Master, matched on the phone number.
            lblBranch.Text = FunciotnClassObj.ExecuteScalarString("SELECT Branch_Name FROM Process_" + dt.Rows[0]["PId"].ToString() + "_Master JOIN Branch_Master ON Process_" + dt.Rows[0]["PId"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Phone_No = '" + dt.Rows[0]["Phone_No"].ToString() + "'");
            lblDeliveryStatus.Text = dt.Rows[0]["Delivery_Status"].ToString();
            lblMessage.Text = dt.Rows[0]["SMS_Message"].ToString();
        }
        // The popup opens even when no log row matched, in which case the labels keep whatever
        // they held before.
        ModalPopupExtender1.Show(); 
    }
    /// <summary>
    /// Each filter appends an " AND ..." clause to Condition and is skipped when its box is not a
    /// date, is empty, or shows "--Select--". The clauses land after "WHERE 1 = 1" in whichever
    /// query the report type picks.
    /// </summary>
    protected void btnSubmit_Click(Object sender, EventArgs e)
    {
        string Condition = "";
        string sql = "";

        // The time comes from the hour and minute lists. With Fromhh 09 and Frommm 30 the clause
        // ends in the ConvertMdy result followed by " 09:30'".
        if (FunctionClassObj.IsDate(FromDate.Text.Trim()) == true)
        { Condition += " AND Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim()) + " " + Fromhh.SelectedValue + ":" + Frommm.SelectedValue + "'"; }
        if (FunctionClassObj.IsDate(ToDate.Text.Trim()) == true)
        { Condition += " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim()) + " " + Tohh.SelectedValue + ":" + Tomm.SelectedValue + "'"; }
        // Phone and branch filters name the per-process master table, which each report query
        // below joins under the same name.
        if ((string.IsNullOrEmpty(Phone_No.Text) == false))
        { Condition += " AND Process_" + Process_Name.SelectedValue + "_Master.Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'"; }
        if (Branch_Name.SelectedValue != "--Select--")
        { Condition += " AND Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = '" + Branch_Name.SelectedValue + "'"; }
        if (Delivery_Status.SelectedValue != "--Select--")
        { Condition += " AND Delivery_Status = '" + Delivery_Status.SelectedValue + "'"; }
        if (User_Name.SelectedValue != "--Select--")
        { Condition += " AND User_Name = '" + User_Name.SelectedValue + "'"; }
        if (Campaign_Name.SelectedValue != "--Select--")
        { Condition += " AND Campaign_Id = '" + Campaign_Name.SelectedValue + "'"; }

        // A non-admin user who picked no campaign is limited to the campaigns in
        // Session["UserCampaignId"], a comma-separated id list, that belong to the chosen process.
        if (Campaign_Name.SelectedIndex <= 0 && Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            var row = FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_id IN (" + Process_Name.SelectedValue + ")").AsEnumerable();
            // Ids are joined with commas, so campaigns 3 and 8 give "3,8". An empty result becomes
            // "NULL", and IN (NULL) matches no row, so such a user gets an empty report.
            string ids = row.Select(row1 => row1["Campaign_Id"].ToString()).DefaultIfEmpty("NULL").Aggregate((a, b) => a + "," + b);
            Condition += " AND Campaign_Id IN (" + ids + ")";
        }

        // Index 0 is the placeholder entry, so the process filter applies only to a real
        // selection.
        if (Process_Name.SelectedIndex > 0)
        { Condition += " AND PId = '" + Process_Name.SelectedValue + "'"; }
        // Appends the branch restriction produced by BranchCondition for the Branch_Master table.
        Condition += BranchCondition("Branch_Master");
        
        // User groups counts by user, Branch by branch, Details lists single messages, and any
        // other value groups by delivery status.
        if (rdoReportType.SelectedValue == "User")
        {
            sql = "SELECT ";
            // Date-wise adds SMS_Date, SQL Server style 13, and also groups by Log_Date. Since
            // Log_Date is a full datetime, each distinct timestamp forms its own group rather than
            // each day.
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + "Convert(Varchar,Log_Date,13) SMS_Date,"; }
            // The LEFT JOINs keep log rows with no matching master or branch row, but a phone or
            // branch filter on those tables removes them again.
            sql = sql + "SMS_Log.User_Name [User Name],Count(User_Name) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id  WHERE 1 = 1 " + Condition + " GROUP BY User_Name";
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + ",Log_Date ORDER BY Log_Date"; }
        }
        else if (rdoReportType.SelectedValue == "Branch")
        {
            sql = "SELECT ";
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + "Convert(Varchar,Log_Date,13) SMS_Date,"; }
            sql = sql + "Branch_Name [Branch Name],Count(*) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id  WHERE 1 = 1 " + Condition + " GROUP BY Branch_Name";
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + ",Log_Date ORDER BY Log_Date"; }
        }
        else if (rdoReportType.SelectedValue == "Details")
        {
            // Details has no grouping; SrNo is a running number over the filtered rows in Log_Date
            // order.
            sql = "SELECT Row_Number() over (order by Log_Date) SrNo,Convert(Varchar,Log_Date,13) SMS_Date,SMS_Log.Phone_No Phone_No,SMS_Message SMS,Delivery_Status,User_Name FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id  WHERE 1 = 1 " + Condition;
        }
        else
        {
            sql = "SELECT ";
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + "Convert(Varchar,Log_Date,13) SMS_Date,"; }
            sql = sql + "Delivery_Status [Delivery Status],Count(*) SMS FROM SMS_Log LEFT JOIN Process_" + Process_Name.SelectedValue + "_Master ON Process_" + Process_Name.SelectedValue + "_Master.Phone_No = SMS_Log.Phone_No LEFT JOIN Branch_Master ON Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = Branch_Master.Branch_Id  WHERE 1 = 1 " + Condition + " GROUP BY Delivery_Status";
            if (rdoDateWise.SelectedValue == "Yes")
            { sql = sql + ",Log_Date ORDER BY Log_Date"; }
        }

        // These session values hand the process, query and heading to the report window opened
        // below.
        Session["Process_Name"] = Process_Name.SelectedItem.Text;
        Session["pid"] = Process_Name.SelectedValue;
        Session["searchQuery"] = sql;
        Session["reportHeading"] = "SMS Summary Report";
        // Registered through ScriptManager so the window.open script still runs when the click
        // arrives as a partial postback.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=0')", true);
    }
    protected void btnReset_Click(Object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Redirecting reloads the page as a first request, clearing grids and buttons, while the
    /// Active value restores the current tab.
    /// </summary>
    protected void refreshButton_Click(Object sender, ImageClickEventArgs e)
    {
        Response.Redirect("SMSReport.aspx?Active=" + TabContainer1.ActiveTabIndex);
    }
    /// <summary>
    /// Each checked row is sent again. The checkbox Text holds the row's Log_Id, and the second
    /// cell holds the phone number.
    /// </summary>
    protected void ResendSMS_Click(object sender, ImageClickEventArgs e)
    {
        for (int i = 0; i < gvOutboxSMS.Rows.Count; i++)
        {
            CheckBox chk1 = (CheckBox)gvOutboxSMS.Rows[i].Cells[0].FindControl("CheckBox1");
            if (chk1.Checked == true)
            {
                // The message text is read from the original log entry rather than from the grid.
                string SMSMessage = FunciotnClassObj.ExecuteScalarString("SELECT SMS_Message FROM SMS_Log WHERE Log_Id = '" + chk1.Text + "'");
                string SMSResult = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Authentication_String FROM Company_Setup"), gvOutboxSMS.Rows[i].Cells[1].Text.Trim(), SMSMessage);
                // A new log entry is written with the send result and the original entry's Pid;
                // the old entry is left as it was.
                FunciotnClassObj.generateSMSLog(gvOutboxSMS.Rows[i].Cells[1].Text.Trim(), SMSMessage, SMSResult, Convert.ToString(Session["UserName"]), FunciotnClassObj.ExecuteScalarString("SELECT Pid FROM SMS_Log WHERE Log_Id = '" + chk1.Text + "'"));
            }
        }
        // The redirect rebuilds the page, so the outbox must be searched again to see the new
        // statuses.
        Response.Redirect("SMSReport.aspx?Active=" + TabContainer1.ActiveTabIndex);
    }
    /// <summary>
    /// Print, Excel and Word buttons for this tab follow whether bindData found any rows.
    /// </summary>
    protected void btnSubmitAllSMS_Click(object sender, EventArgs e)
    {
        bindData("");
        if (dtTemp.Rows.Count > 0)
        { printButton.Visible = printExcel.Visible= printWord.Visible = true; }
        else
        { printButton.Visible = printExcel.Visible = printWord.Visible = false; }
    }

    /// <summary>
    /// Shared by the All SMS search, the Excel export and paging, so each of them rebuilds the
    /// query from the current filter controls. ReportType "Excel" additionally streams the result.
    /// </summary>
    public void bindData(string ReportType)
    {
        string sql = "SELECT Log_Id,convert(varchar,Log_Date,113) as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE 1 = 1";
        if (FunctionClassObj.IsDate(FromDateAllSMS.Text.Trim()) == true)
        { sql = sql + " AND  Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateAllSMS.Text.Trim()) + " " + FromhhAllSMS.SelectedValue + ":" + FrommmAllSMS.SelectedValue + "'"; }
        if (FunctionClassObj.IsDate(ToDateAllSMS.Text.Trim()) == true)
        { sql = sql + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateAllSMS.Text.Trim()) + " " + TohhAllSMS.SelectedValue + ":" + TommAllSMS.SelectedValue + "'"; }
        // Single quotes are stripped from the phone number before it is placed inside the quoted
        // literal.
        if ((string.IsNullOrEmpty(Phone_NoAllSMS.Text) == false))
        { sql = sql + " AND Phone_No = '" + Phone_NoAllSMS.Text.Trim().Replace("'", "") + "'"; }

        // Newest entries come first because Log_Id is ordered descending.
        sql = sql + " ORDER BY Log_Id DESC";
        dtTemp =  FunciotnClassObj.GetData(sql);
        gvSMS.DataSource = dtTemp;
        gvSMS.DataBind();
        if (ReportType == "Excel")
        {
            // A fresh GridView has paging off, so the export contains every fetched row, not just
            // the page shown in gvSMS.
            GridView IGV1 = new GridView();
            IGV1.DataSource = dtTemp;
            IGV1.DataBind();
            ExportData(IGV1, "smsreport.xls", "Excel");
        }
    }
    /// <summary>
    /// Keeps only rows whose Delivery_Status contains "Sent Successfully", with the same date and
    /// phone filters as the All SMS tab.
    /// </summary>
    protected void btnSubmitSent_Click(object sender, EventArgs e)
    {
        string sql = "SELECT Log_Id,convert(varchar,Log_Date,113)as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE Delivery_Status LIKE '%Sent Successfully%' ";
        if (FunctionClassObj.IsDate(FromDateSent.Text.Trim()) == true)
        { sql = sql + " AND  Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateSent.Text.Trim()) + " " + FromhhSent.SelectedValue + ":" + FrommmSent.SelectedValue + "'"; }
        if (FunctionClassObj.IsDate(ToDateSent.Text.Trim()) == true)
        { sql = sql + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateSent.Text.Trim()) + " " + TOhhSent.SelectedValue + ":" + TommSent.SelectedValue + "'"; }
        if ((string.IsNullOrEmpty(Phone_NoSent.Text) == false))
        { sql = sql + " AND Phone_No = '" + Phone_NoSent.Text.Trim().Replace("'", "") + "'"; }

        sql = sql + "ORDER BY Log_Id DESC";
        dtTemp = FunciotnClassObj.GetData(sql);
        gvSentSMS.DataSource = dtTemp;
        gvSentSMS.DataBind();
        
        if (dtTemp.Rows.Count > 0)
        { printButton1.Visible = printExcel1.Visible = printWord1.Visible = true; }
        else
        { printButton1.Visible = printExcel1.Visible = printWord1.Visible = false; }
    }
    /// <summary>
    /// The complement of the sent tab. A NULL Delivery_Status fails both LIKE and NOT LIKE, so such
    /// rows appear in neither tab.
    /// </summary>
    protected void btnSubmitOut_Click1(object sender, EventArgs e)
    {
        string sql = "SELECT Log_Id,convert(varchar,Log_Date,113) as Log_Date,Phone_No,Delivery_Status,SMS_Log.User_Name FROM SMS_Log WHERE Delivery_Status NOT LIKE '%Sent Successfully%' ";
        if (FunctionClassObj.IsDate(FromDateOut.Text.Trim()) == true)
        { sql = sql + " AND  Log_Date >= '" + FunctionClassObj.ConvertMdy(FromDateOut.Text.Trim()) + " " + FromhhOut.SelectedValue + ":" + FrommmOut.SelectedValue + "'"; }
        if (FunctionClassObj.IsDate(ToDateOut.Text.Trim()) == true)
        { sql = sql + " AND Log_Date <= '" + FunctionClassObj.ConvertMdy(ToDateOut.Text.Trim()) + " " + TOhhOut.SelectedValue + ":" + TommOut.SelectedValue + "'"; }
        if ((string.IsNullOrEmpty(Phone_NoOut.Text) == false))
        { sql = sql + " AND Phone_No = '" + Phone_NoOut.Text.Trim().Replace("'", "") + "'"; }

        sql = sql + "ORDER BY Log_Id DESC";
       dtTemp= FunciotnClassObj.GetData(sql);
        gvOutboxSMS.DataSource = dtTemp;
        gvOutboxSMS.DataBind();
        
        // Resend and refresh are offered only when the outbox search returned rows.
        if (dtTemp.Rows.Count > 0)
        { printButton2.Visible = printExcel2.Visible = printWord2.Visible = ResendSMS.Visible = refreshButton2.Visible = true; }
        else
        { printButton2.Visible = printExcel2.Visible = printWord2.Visible = ResendSMS.Visible = refreshButton2.Visible = false; }
    }

    /// <summary>
    /// The page index must be set before bindData rebinds the grid, otherwise the old page would be
    /// shown.
    /// </summary>
    protected void gvSMS_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvSMS.PageIndex = e.NewPageIndex;
        bindData("");
    }
    #endregion
}
