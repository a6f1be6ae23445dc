/*
 * Code-behind for a one-record-at-a-time editor of scheduled e-mail reports in
 * Report_Schedular_Master, where each record holds a process, a SQL query, recipients, subject,
 * body, sender account and schedule time. Page state survives postbacks in hidden labels:
 * lblCurrentPosition holds the record position, lblMode holds "", "Add" or "Edit", lblRowId and
 * lblUniqueId identify the shown row, and three labels hold the user's add, edit and delete
 * rights. Toolbar handlers pass a command name to MyButtonClick, and the MyRefresh override
 * handles those same names, checking rights, writing to the table and reloading the record through
 * GetData then DisplayData. A search tab builds a numbered, filtered listing, and picking a row
 * from it jumps back to that position on the edit tab.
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


public class ReportScheduler : MyDataPage
{
    protected ImageButton imgBtnAdd;
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected ImageButton imgBtnDelete;
    protected ImageButton imgBtnFirst;
    protected ImageButton imgBtnPrevious;
    protected ImageButton imgBtnNext;
    protected ImageButton imgBtnLast;
    protected ImageButton ImageButton1;
    protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected DropDownList ddSearch;
    protected DropDownList Search_Opr1;
    protected TextBox txtSearch;
    protected RadioButtonList RadioButtonList1;
    protected DropDownList ddSearch1;
    protected DropDownList Search_Opr2;
    protected TextBox txtSearch1;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected Button BtnSearch;
    protected Panel Panel2;
    protected UpdatePanel UpdatePanel2;
    protected Label lblUniqueId;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator3_ValidatorCalloutExtender;
    protected DropDownList Process_Name;
    protected CheckBox IsActive;
    protected RequiredFieldValidator RequiredFieldValidator7;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator7_ValidatorCalloutExtender;
    protected DropDownList Email_Acc;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox Report_Name;
    protected TextBox Mail_Subject;
    protected DropDownList Schedule_Time;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator4_ValidatorCalloutExtender;
    protected TextBox Mail_To;
    protected TextBox Mail_Body;
    protected RequiredFieldValidator RequiredFieldValidator5;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator5_ValidatorCalloutExtender;
    protected TextBox Mail_CC;
    protected RequiredFieldValidator RequiredFieldValidator6;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator6_ValidatorCalloutExtender;
    protected TextBox Report_Query;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;

    /// <summary>
    /// Hides the base Master with a typed cast, so the page must run under Administrator_MasterPage
    /// or every use of Master throws InvalidCastException.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }


    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Table and sort column are set on every request, postbacks included, because the event
        // handlers that run after Page_Load build their SQL from them.
        TableName = "Report_Schedular_Master";
        TableOrderBy = "Report_Name";
        // Reads back the position saved in the label on the previous request; a non-numeric label
        // text makes Convert.ToInt32 throw here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Rights are resolved once per page visit and kept in lblAddRight, lblEditRight and
            // lblDelRight, which MyRefresh later compares with "False".
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only processes the session user may view reports for, and which are not closed, are
            // offered; Process_Name's values are Pid values, later written to the PID column.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Email_Acc, "select Account_Id,Email_Id from Email_Accounts ORDER BY 2");
            GetData();
            DisplayData();
            // An empty table leaves the page in no mode, so ButtonEnableDisable below enables only
            // Add.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Runs on every request so the toolbar always reflects lblMode, including after a search
        // changed it.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows only row 0 of dtMain; currentPosition is set before each GetData call, and this method
    /// copies whatever row that leaves first into the form.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();           
            Report_Name.Text = dtMain.Rows[0]["Report_Name"].ToString();
            Mail_To.Text = dtMain.Rows[0]["Mail_To"].ToString();
            Mail_CC.Text = dtMain.Rows[0]["Mail_CC"].ToString();
            Report_Query.Text = dtMain.Rows[0]["Report_Query"].ToString();
            Mail_Body.Text = dtMain.Rows[0]["Mail_Body"].ToString();
            Mail_Subject.Text = dtMain.Rows[0]["Mail_Subject"].ToString();
            lblUniqueId.Text = dtMain.Rows[0]["Report_Id"].ToString();
            // Drop-downs are set by value rather than index, so Pid, Email_Acc and Schedule_Time
            // from the row must match item values bound in Page_Load or listed in the markup.
            FunctionClassObj.SelectValue(ref Process_Name,dtMain.Rows[0]["PId"].ToString());
            FunctionClassObj.SelectValue(ref Email_Acc, dtMain.Rows[0]["Email_Acc"].ToString());
            FunctionClassObj.SelectValue(ref Schedule_Time, dtMain.Rows[0]["Schedule_Time"].ToString());
            IsActive.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["IsActive"].ToString());
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Resets the form for a new record: text boxes empty, process and account unselected (-1),
    /// schedule on its first item, and IsActive on by default.
    /// </summary>
    public override void ClearData()
    {
        Mail_Subject.Text=Mail_Body.Text=Report_Name.Text = Mail_To.Text = Report_Query.Text = Mail_CC.Text = string.Empty;
        Email_Acc.SelectedIndex = Process_Name.SelectedIndex = -1;
        Schedule_Time.SelectedIndex = 0;
        IsActive.Checked = true;
    }

    public override void MyRefresh(string command)
    {
        // lblMode drives this switch's outcome: Save does nothing while it is empty, inserts while
        // it is "Add" and updates otherwise; successful saves and non-empty cancels leave it at
        // "Edit".
        switch (command)
        {
            // Without the add right the form is returned through cancel() instead of entering Add
            // mode.
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();                    
                    return;
                }
                else            
                {
                    lblMode.Text = "Add";
                    Report_Name.Focus();
                }
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                
                // rowId comes from lblRowId, which DisplayData set from the shown row, so the
                // delete targets the record currently on screen.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                AddUserLog("Report scheduler : " + Report_Name.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // When the last record is gone, the position, row id and mode labels are reset to
                // the empty-table state, matching what Page_Load does for an empty table.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;

            case "Save":
                // Both inserting and updating require the edit right; there is no separate
                // add-right check at save time.
                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                if (lblMode.Text == "")
                {
                    return;
                }

                // SaveCheck runs before any write; any failure returns early with lblMode
                // unchanged, so the user stays in Add or Edit to correct the input.
                if (SaveCheck() == false)
                {
                    return;
                }

                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new
                    // Report_Id comes back as the scalar and lands in lblUniqueId. Text fields are
                    // trimmed and have single quotes doubled; IsActive.Checked is written as the
                    // text True or False.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Pid,Report_Name,Mail_To,Mail_CC,Report_Query,IsActive,Mail_Subject,Mail_Body,Schedule_Time,Email_Acc) VALUES('" + Process_Name.SelectedValue + "','" + Report_Name.Text.Trim().Replace("'", "''") + "','" + Mail_To.Text.Trim().Replace("'", "''")+ "','" + Mail_CC.Text.Trim().Replace("'", "''") + "','" + Report_Query.Text.Trim().Replace("'", "''") + "','" + IsActive.Checked + "','" + Mail_Subject.Text.Trim().Replace("'", "''") + "','" + Mail_Body.Text.Trim().Replace("'", "''") + "','" + Schedule_Time.SelectedValue + "','" + Email_Acc.SelectedValue + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Report scheduler: " + Report_Name.Text + " Added.");
                   
                }
                else
                {
                    // Updates by Report_Id taken from lblUniqueId, the key DisplayData filled when
                    // the record was shown.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Report_Name = '" + Report_Name.Text.Trim().Replace("'", "''") + "',PID='"+Process_Name.SelectedValue+"',Mail_CC='"+Mail_CC.Text.Trim().Replace("'", "''")+ "',Mail_To='" + Mail_To.Text.Trim().Replace("'", "''") + "',Report_Query='" + Report_Query.Text.Trim().Replace("'", "''") + "',IsActive='" + IsActive.Checked + "',Mail_Subject='" + Mail_Subject.Text.Trim().Replace("'", "''") + "',Mail_Body='" + Mail_Body.Text.Trim().Replace("'", "''") + "',Schedule_Time='" + Schedule_Time.SelectedValue + "',Email_Acc='" + Email_Acc.SelectedValue + "' WHERE Report_Id=" + lblUniqueId.Text.Trim());
                    AddUserLog("Report scheduler : " + Report_Name.Text + " Edited.");
                }


                DisplayMessage("Record saved sucessfully!!");

                // Finds the saved record's position among all rows numbered in Report_Name order,
                // e.g. names Alpha, Beta, Gamma with Beta saved gives row_no 2, so the reload
                // shows the record just written.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Report_Name.Text.Trim().Replace("'", "''") + "'");    
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";

                GetData();
                DisplayData();
                break;

            case "Cancel":
                // Cancel only changes the mode; the next reload or navigation fills the form
                // again.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;

            // The navigation cases copy currentPosition into the label so the next request's
            // Page_Load reads the same position back.
            case "First":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;

            case "Next":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;

            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;

            case "Previous":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false after showing an error on the first failed rule: stale or removed record in
    /// Edit mode, a duplicate name within the same process, or a forbidden keyword in the query.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            // CheckTimeStamp is only applied in Edit mode, since a new record has no stored
            // version to compare with.
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        // Uniqueness is per report name and process pair; the mode and rowId are passed on so that
        // an edited record is not matched against itself.
        if (FunctionClassObj.CheckExisting(TableName, "Report_Name = '" + Report_Name.Text.Trim().Replace("'", "''") + "' AND PID=" + Process_Name.SelectedValue, lblMode.Text, rowId) == true)
        {
            DisplayError("Record already Exists with same process.");
            return false;
        }

        // A plain substring test on the lowercased query text, so a keyword is found anywhere,
        // including inside longer words; e.g. a query containing "Exec" in any case is rejected.
        if (Report_Query.Text.ToLower().Contains("insert") || Report_Query.Text.ToLower().Contains("update") || Report_Query.Text.ToLower().Contains("delete") || Report_Query.Text.ToLower().Contains("drop") || Report_Query.Text.ToLower().Contains("truncate") || Report_Query.Text.ToLower().Contains("exec"))
        {
            DisplayError("dangerious keywords not allowed.");
            return false;
        }
        
        return true;
    }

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
    /// Maps lblMode to toolbar state: "Add" allows only Save and Cancel, "Edit" enables every
    /// button, and any other value, including "", enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
            case "Edit":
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

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The validator tied to the second search condition is only active while a second search
    /// column is chosen, so single-condition searches pass validation.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else { RequiredFieldValidator2.Enabled = false; }

    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Tab index 1 is the search tab; clearing the first search text before searching lists
        // every record unfiltered.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each ddSearch item value is a one-letter type prefix followed by a column name, where "n"
    /// marks a numeric column; e.g. items "sReport_Name" and "nReport_Id" give the column list
    /// "Report_Name, Report_Id".
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string fildsName = string.Empty;
            int headerCount = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (fildsName == String.Empty)
                    {
                        fildsName = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        fildsName = fildsName + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    headerCount = headerCount + 1;
                }
            }
            // Wraps the columns in a subquery that adds SrNo, numbered in the same TableOrderBy
            // order the editor uses, so a SrNo value can be used directly as a record position.
            string SrchSQLStr = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + fildsName + " FROM " + TableName + ") " + TableName + "";
            // A filter is added only when the first box has text and a column is chosen; the
            // second condition sits inside this block, so it is ignored when the first is empty.
            if (txtSearch.Text != String.Empty && ddSearch.SelectedValue != "--Select--")
            {

                SrchSQLStr = SrchSQLStr + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // Numeric columns need a decimal value; on failure the current record is reloaded
                // and the method returns without searching.
                if ((ddSearch.SelectedValue.Substring(0, 1) == "n") && (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim())))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // The three named operators become LIKE patterns, e.g. "Start With" on "ab" gives
                // Like 'ab%'. Any other operator value is placed in the SQL as it stands, e.g. "="
                // gives = 'ab'. Single quotes are removed from the search text, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    SrchSQLStr = SrchSQLStr + " Like '" + (txtSearch.Text.Trim()).Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    SrchSQLStr = SrchSQLStr + " Like '%" + (txtSearch.Text.Trim()).Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    SrchSQLStr = SrchSQLStr + " Like '%" + (txtSearch.Text.Trim()).Replace("'", "") + "%' ";
                }
                else
                {
                    SrchSQLStr = SrchSQLStr + "" + Search_Opr1.SelectedValue + " '" + (txtSearch.Text.Trim()).Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {

                    // RadioButtonList1's value joins the two conditions, placed between the first
                    // condition and the second column.
                    SrchSQLStr = SrchSQLStr + "" + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1) + "";
                    if ((ddSearch1.SelectedValue.Substring(0, 1) == "n") && (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim())))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        SrchSQLStr = SrchSQLStr + " Like '" + (txtSearch1.Text.Trim()).Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        SrchSQLStr = SrchSQLStr + " Like '%" + (txtSearch1.Text.Trim()).Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        SrchSQLStr = SrchSQLStr + " Like '%" + (txtSearch1.Text.Trim()).Replace("'", "") + "%' ";
                    }
                    else
                    {
                        SrchSQLStr = SrchSQLStr + "" + Search_Opr2.SelectedValue + " '" + (txtSearch1.Text.Trim()).Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(SrchSQLStr);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, so the editor opens on the
                // first found record in sort order.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Runs whether or not anything matched; with no matches the label still holds the
            // previous position, so the same record is reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);          
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
   
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The text of cell 1 is taken as the record position, the SrNo of the clicked row.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before printing or exporting so that it does not appear in the
        // output.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is handed over through Session["PrintMe"], and PrintOpen() is
        // registered to run in the browser after this postback.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);        
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.doc", "Word");
    }

    /// <summary>
    /// Routes errors to the master page's message area; Page_Load and MyRefresh use this wrapper.
    /// </summary>
    public void DisplayError(string error)
    {
        Master.DisplayError(error);
    }
    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }
}
