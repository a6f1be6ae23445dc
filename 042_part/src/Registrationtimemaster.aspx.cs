/*
 * Runs an administration page for a single-column list of registration time values, showing one
 * record at a time with add, save, delete, first/previous/next/last, a search tab and print, Excel
 * and Word output. Page_Load sets the table name and sort column and reads the current position
 * from a label. Button clicks pass a command name to the inherited MyButtonClick, and MyRefresh
 * handles the same command names. State that must survive postbacks is kept in labels: mode, row
 * id, record id, current position and the three access rights. After each change the record is
 * reloaded with GetData and shown with DisplayData, and ButtonEnableDisable sets which buttons can
 * be used in the current mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class Registrationtimemaster : MyDataPage
{
    /// <summary>
    /// Returns the page's master cast to Administrator_MasterPage, so messages, errors and postback
    /// registration can use its members.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
    #region Default ASP.NET Generated Declarations.
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;

    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;

    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;

    protected global::AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;

    protected global::System.Web.UI.WebControls.DropDownList ddSearch;

    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;

    protected global::System.Web.UI.WebControls.TextBox txtSearch;

    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;

    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;

    protected global::System.Web.UI.WebControls.TextBox txtSearch1;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

    protected global::System.Web.UI.WebControls.Button BtnSearch;

    protected global::System.Web.UI.WebControls.Panel Panel2;

    protected global::System.Web.UI.UpdatePanel UpdatePanel2;

    protected global::System.Web.UI.WebControls.Label lbluniqueId;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

    protected global::System.Web.UI.WebControls.TextBox RegistrationType;

    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;

    /// <summary>
    /// The labels from here to lblDelRight hold page state between requests: lblCurrentPosition is
    /// the 1-based position in the sorted list, lblRowId and lbluniqueId identify the shown record,
    /// lblMode is "Add", "Edit" or empty, and the right labels hold "True"/"False" text that is
    /// checked in MyRefresh.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;

    protected global::System.Web.UI.WebControls.Label lblRowId;

    protected global::System.Web.UI.WebControls.Label lblMode;

    protected global::System.Web.UI.WebControls.Label lblAddRight;

    protected global::System.Web.UI.WebControls.Label lblEditRight;

    protected global::System.Web.UI.WebControls.Label lblDelRight;

    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    protected global::System.Web.UI.WebControls.ImageButton printButton;

    protected global::System.Web.UI.WebControls.ImageButton printExcel;

    protected global::System.Web.UI.WebControls.ImageButton printWord;

    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;

    protected global::AjaxControlToolkit.TabPanel TabPanel2;

    protected global::AjaxControlToolkit.TabContainer TabContainer1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.UpdateProgress UpdateProgress1;

    /// <summary>
    /// Typed accessors for the profile and application instance of the current request.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(Context.ApplicationInstance));
        }
    }

    #endregion

    /// <summary>
    /// Runs on every request, so TableName, TableOrderBy and currentPosition are set before any
    /// click handler uses them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "VW_Registration_Time_Master";
        TableOrderBy = "Registration_Time";
        // lblCurrentPosition must always hold an integer text, or Convert.ToInt32 throws here
        // before any handler runs.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            ///To check page level Authentication.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            ///To fill all data of Table
            GetData();
            ///Display data from dtMain.
            DisplayData();
            // With an empty table the mode is blanked, so the default button state below leaves
            // only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // The company name is read from Company_Setup and appended to the title on every request,
        // postbacks included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        // The Excel and Word export buttons are passed to the master page's registerpostback on
        // every request.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows the first row of dtMain, which is expected to hold the record at currentPosition after
    /// GetData. Row_Id goes to lblRowId for the timestamp and duplicate checks, and
    /// Registration_Time_ID goes to lbluniqueId for the UPDATE key.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            RegistrationType.Text = dtMain.Rows[0]["Registration_Time"].ToString();
            lbluniqueId.Text = dtMain.Rows[0]["Registration_Time_ID"].ToString();
        }
        else
        {
            // Only the text box is cleared; the id labels keep their last values.
            ClearData();
        }
    }

    public override void ClearData()
    {
        RegistrationType.Text = string.Empty;
    }


    /// <summary>
    /// Handles one command name and always ends by resetting the buttons for whatever mode the
    /// command left, unless a rights or validation check returns early.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            #region Add
            case "Add":
                // Rights are compared as the text "False", so any other label text lets the
                // command through.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                // Add only switches the mode and focuses the input; nothing is written until Save.
                lblMode.Text = "Add";
                RegistrationType.Focus();
                break;
            #endregion

            #region Delete
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from the label before base.MyRefresh("Delete") runs, because
                // the delete is handed to the base class.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                AddUserLog("Document : " + RegistrationType.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                ///Blank all the fields, if no row is left in the table.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM " + TableName + " ") == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;
            #endregion

            #region Save
            case "Save":
                ///To check Edit right
                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // A Save with no mode (empty table, no Add pressed) does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }
                ///To check Double entry.
                if (SaveCheck() == false)
                {
                    return;
                }
                ///If Mode = "Add", Insert new record into DB.
                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new identity
                    // comes back as a string and becomes lbluniqueId for later edits.
                    lbluniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Registration_Time) VALUES('" + RegistrationType.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Document Type : " + RegistrationType.Text + " Added.");
                }
                else ///Update existing record.
                {
                    // The UPDATE is keyed on lbluniqueId, which DisplayData or the insert above
                    // set.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Registration_Time = '" + RegistrationType.Text.Trim().Replace("'", "") + "' Where Registration_Time_ID = " + lbluniqueId.Text);
                    AddUserLog("Document : " + RegistrationType.Text + " Edited.");
                }
                ///Display Success message.
                DisplayMessage("Record saved sucessfully!!");
                ///Locate current position.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + RegistrationType.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a successful save the page is always in Edit mode, then the record is
                // reloaded from its new position.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            #endregion

            #region Cancel
            case "Cancel":
                // Cancel goes back to Edit if dtMain holds a record, otherwise to the empty mode.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            #endregion

            #region First,Previous,Next,Last Button
            // The navigation commands only copy currentPosition back into the label; the change of
            // position itself is not made in this method.
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            #endregion
        }
        ButtonEnableDisable(lblMode.Text);
    }

    ///To Check Double entry, if any.
    private bool SaveCheck()
    {
        // Returns false after showing an error if the record fails the timestamp check (Edit mode
        // only) or if the same Registration_Time already exists. The mode and rowId are passed to
        // CheckExisting along with the value.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            ///To check if record is already Edited/Deleted by some other user.
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        // The value is trimmed and single quotes are doubled, as in the INSERT, so the duplicate
        // test uses the same text that would be stored.
        if (FunctionClassObj.CheckExisting(TableName, "Registration_Time = '" + RegistrationType.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }

    #region Buttons Events
    ///Add Button.
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        // Each button handler only forwards its command name, which must match a case label in
        // MyRefresh.
        MyButtonClick("Add");
    }

    ///Save Button.
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    ///Cancel Button.
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    ///Delete Button.
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    ///First Button.
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    ///Previous Button.
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    ///Next Button.
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    ///Last Button.
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }
    #endregion

    ///To Enable/Disable Button
    public void ButtonEnableDisable(string Mode)
    {
        // Three button states: Add mode allows only Save and Cancel; Edit mode enables everything;
        // any other mode (empty) allows only Add.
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

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second search value is required only when a second search column is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
        {
            RequiredFieldValidator2.Enabled = true;
        }
        else
        {
            RequiredFieldValidator2.Enabled = false;
        }
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab (index 1) clears the first search text and runs the search, so
        // every record is listed.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }


    /// <summary>
    /// Builds a query over every column listed in ddSearch, adds up to two conditions, binds the
    /// result to dgvSearchGrid and moves the form to the first match. Each item value begins with
    /// one marker character that is dropped with Substring(1); a marker of "n" causes a numeric
    /// check on the search text.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string collist = string.Empty;
            int count = 0;
            // The column list comes from all ddSearch items except "--Select--". For example,
            // items "--Select--" and "sRegistration_Time" give the list "Registration_Time".
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (collist == string.Empty)
                    {
                        collist = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        collist = collist + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    count++;
                }
            }
            // row_number is computed inside the subquery over the full table, before any WHERE, so
            // SrNo is the record's position in the whole sorted list and can be used as
            // currentPosition.
            string strSQL = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + collist + " FROM " + TableName + ") " + TableName;
            // With no first search text, no condition is added and every record is returned, even
            // if a column is chosen.
            if (txtSearch.Text != string.Empty)
            {
                if (ddSearch.SelectedValue != "--Select--")
                {
                    strSQL = strSQL + " WHERE " + ddSearch.SelectedValue.Substring(1);
                    if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                    {
                        // A failed numeric check reloads the current record from the position
                        // label and stops without running the query.
                        if (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                    }
                    // The three text operators build LIKE patterns: "Start With" on "10" gives
                    // Like '10%', "End With" gives Like '%10', "Like" gives Like '%10%'. Any other
                    // operator value is put directly before the quoted text, e.g. "=" gives =
                    // '10'.
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        strSQL = strSQL + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strSQL = strSQL + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    // The second condition is joined with the RadioButtonList1 value and is only
                    // added when the first condition was added.
                    if (ddSearch1.SelectedValue.ToString() != "--Select--")
                    {
                        strSQL = strSQL + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                        if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                        {
                            if (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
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
                            strSQL = strSQL + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            strSQL = strSQL + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(strSQL);
            // If there are matches, the first match's SrNo becomes the current position and the
            // mode becomes Edit; otherwise only an error is shown and the position stays as it
            // was.
            if (dtTemp.Rows.Count > 0)
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            else
            {
                Master.DisplayError("No Record Found.");
            }
            // The form is reloaded at the chosen position and the search tab is kept open.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the search is shown through the master page.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        // The grid's Edit command reads the SrNo from cell 1, loads that position and switches
        // back to the first tab.
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }


    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden while the grid is rendered to HTML and shown again afterwards, so it
        // appears neither in the printout nor in the exports.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        dgvSearchGrid.Columns[0].Visible = true;

        // The rendered HTML is stored in Session["PrintMe"], and PrintOpen() is registered as a
        // client script to run on the page.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The grid as it is currently bound (the last search result) is exported with a fixed file
        // name and format label.
        ExportData(dgvSearchGrid, "PBXMaster.xls", "Excel");
        dgvSearchGrid.Columns[0].Visible = true;
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.doc", "Word");
        dgvSearchGrid.Columns[0].Visible = true;
    }

    /// <summary>
    /// Sends error text to the master page's DisplayError.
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
