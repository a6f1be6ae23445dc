/*
 * Maintains the rows of TMS_Status_Master through a one-record form with a toolbar, plus a search
 * tab whose grid can be printed or exported. Page_Load sets the table and sort column, checks a
 * company setting and the user's rights, fills the template lists and shows the record at the
 * position held in lblCurrentPosition. Toolbar clicks pass a command name to MyButtonClick, and
 * MyRefresh handles those same names, then sets the buttons from the mode kept in lblMode ("Add",
 * "Edit" or empty). State between postbacks lives in labels: lblMode, lblCurrentPosition,
 * lblRowId, lblUniqueId and the three rights labels.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Web.UI.HtmlControls;

public partial class TMSStatusMaster : MyDataPage
{
    #region "Page Properties"

    /// <summary>
    /// Shadows Master with the typed administrator master page so DisplayError, DisplayMessage and
    /// registerpostback can be called directly; the cast throws if the page runs under another
    /// master.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }

    #endregion

    #region "Regular Events"

    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, before anything else, because GetData, the position query in Save
        // and the search query all build their SQL from TableName and TableOrderBy.
        TableName = "TMS_Status_Master";
        TableOrderBy = "Status_Name";
        // The position is reloaded from the label on each request; Convert.ToInt32 throws if the
        // label text is not a whole number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // The Company_Setup.SW_Modules value goes through EncryptString and then StringToInt;
            // a result below 2 sends the user to the UnAuthorize page.
            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
            {
                Response.Redirect("~/Admin/UnAuthorize.aspx");
            }

            // Writes the user's add, edit and delete rights into the three labels by ref;
            // MyRefresh later compares their text with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath)
                , Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath)
                , Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // The two lists come from the same template table, split by isSMSTemplate: 0 fills
            // Email_Template and 1 fills SMS_Template.
            FunctionClassObj.BindDropDown(ref Email_Template, "select Template_Id,Template_Name from TMS_Template_Master where isSMSTemplate=0 order by Template_Name");
            FunctionClassObj.BindDropDown(ref SMS_Template, "select Template_Id,Template_Name from TMS_Template_Master where isSMSTemplate=1 order by Template_Name");

            GetData();
            DisplayData();

            // With an empty table the mode is cleared, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Runs on every request, outside the IsPostBack check, appending the company name to the
        // page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button state is recomputed from lblMode on every request, so the toolbar matches the
        // mode even on postbacks that never reach MyRefresh.
        ButtonEnableDisable(lblMode.Text);
    }

    #endregion

    #region "User Function"

    /// <summary>
    /// Shows only row 0 of dtMain; lblUniqueId keeps Status_Id for the UPDATE key and lblRowId
    /// keeps row_id for delete and the timestamp check.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Status_Id"].ToString();
            Status_Name.Text = dtMain.Rows[0]["Status_Name"].ToString();
            FunctionClassObj.SelectValue(ref Status_Type, dtMain.Rows[0]["Status_Type"].ToString());
            Order_No.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Order_No"].ToString()).ToString();
            FunctionClassObj.SelectValue(ref isActive, dtMain.Rows[0]["isActive"].ToString());
            FunctionClassObj.SelectValue(ref Email_Template, dtMain.Rows[0]["Email_Template"].ToString());
            FunctionClassObj.SelectValue(ref SMS_Template, dtMain.Rows[0]["SMS_Template"].ToString());
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Resets the three lists to their first item and Order_No to "0"; lblRowId is left as it was.
    /// </summary>
    public override void ClearData()
    {
        lblUniqueId.Text = Status_Name.Text = string.Empty;
        Status_Type.SelectedIndex = Email_Template.SelectedIndex = SMS_Template.SelectedIndex = 0;
        Order_No.Text = "0";
        isActive.Checked = false;
    }

    /// <summary>
    /// Every rights check treats only the exact text "False" as denied; any other label text lets
    /// the command run.
    /// </summary>
    public override void MyRefresh(string command)
    {
        string command1 = "";
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    // A denied Add also calls cancel(), while a denied Delete or Save just
                    // returns.
                    cancel();
                    return;
                }
                lblMode.Text = command;
                Status_Name.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from lblRowId before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record delete sucessfully!!");
                // Logged after the base delete, using whatever Status_Name holds at that point.
                AddUserLog("Status : " + Status_Name.Text + " Deleted.");
                // Once the last record is gone, the labels go back to their empty state and the
                // delete button gets a client alert instead of a delete.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    imgBtnDelete.Attributes.Add("onclick", "alert('No record to delete.')");
                }
                break;
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // Save with no mode set (no records and no Add pending) does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }
                if (!SaveCheck())
                {
                    return;
                }

                if (lblMode.Text == "Add")
                {
                    // Status_Name has quotes removed and is trimmed, Status_Type has quotes
                    // doubled, numbers go through StringToInt and isActive is written as the
                    // bool's text; a name of "O'Neil " is stored as "ONeil".
                    command1 = "INSERT INTO " + TableName + " (Status_Name,Status_Type,Order_No,isActive,Email_Template,SMS_Template)" +
                            " Values('" + Status_Name.Text.Replace("'", "").Trim() + "','" + Status_Type.SelectedValue.Replace("'", "''") + "'," + FunctionClassObj.StringToInt(Order_No.Text) + ",'" + isActive.Checked +
                            "','" + FunctionClassObj.StringToInt(Email_Template.SelectedValue) + "','" + FunctionClassObj.StringToInt(SMS_Template.SelectedValue) + "')";

                    // The log entry is written before the INSERT or UPDATE runs.
                    AddUserLog("Status : " + Status_Name.Text + " Added.");
                }
                else
                {
                    // Updates the row whose Status_Id matches lblUniqueId, with the same cleaning
                    // of values as the INSERT.
                    command1 = "UPDATE " + TableName + " SET Status_Name = '" + Status_Name.Text.Replace("'", "").Trim() + "'," +
                            "Status_Type = '" + Status_Type.SelectedValue.Replace("'", "''") + "',Order_No = " + FunctionClassObj.StringToInt(Order_No.Text) + ",isActive = '" + isActive.Checked + "',"
                            + "Email_Template='" + FunctionClassObj.StringToInt(Email_Template.SelectedValue) + "',SMS_Template='" + FunctionClassObj.StringToInt(SMS_Template.SelectedValue) + "' "
                            + "WHERE Status_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text) + "";

                    AddUserLog("Status : " + Status_Name.Text + " Edited.");
                }
                if (!string.IsNullOrEmpty(command1))
                {
                    FunctionClassObj.ExecuteCommand(command1);
                }
                Master.DisplayMessage("Record saved sucessfully!!");

                // Finds the saved row's place in Status_Name order by matching the cleaned name;
                // if it sorts third, row_no is 3 and the form reloads on it. This depends on names
                // being unique, which SaveCheck enforces.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName +
                                        ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Status_Name.Text.Replace("'", "").Trim() + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a successful save, even a new record stays in Edit mode.
                lblMode.Text = "Edit";

                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel only resets the mode; it does not reload the form controls.
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Navigation cases only copy currentPosition back into the label, so the next
                // request starts from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// In Edit mode, CheckTimeStamp on rowId rejects a record changed or removed since it was
    /// loaded; CheckExisting then rejects a duplicate cleaned Status_Name, given the mode and
    /// rowId.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Status_Name = '" + Status_Name.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }

    #endregion

    #region "Control Events"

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
    #endregion

    #region "Other Function"
    /// <summary>
    /// Three states: Add allows only Save and Cancel, Edit enables every button, and any other mode
    /// allows only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnAdd.Enabled = false;
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
            case "Edit":
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = true;
                imgBtnCancel.Enabled = true;
                imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = true;
                imgBtnPrevious.Enabled = true;
                imgBtnNext.Enabled = true;
                imgBtnLast.Enabled = true;
                break;
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = false;
                imgBtnCancel.Enabled = false;
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = false;
                imgBtnNext.Enabled = false;
                imgBtnLast.Enabled = false;
                break;
        }
    }

    #endregion

    #region "Searching"

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The validator for the second criterion is on only while a second field is chosen.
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
    /// Opening the search tab (index 1) clears the text and runs an unfiltered search, which lists
    /// every row.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Each ddSearch value is a one-character type flag followed by a column name; for example
    /// nOrder_No marks Order_No as numeric, and Substring(1) removes the flag.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string allControls = string.Empty;
            int totalCount = 0;

            // Every item except "--Select--" adds its column to the select list, so the grid shows
            // all searchable columns whichever one is chosen.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (allControls == string.Empty)
                    {
                        allControls = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        allControls = allControls + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    totalCount++;
                }
            }
            // row_number over TableOrderBy gives each grid row an SrNo that matches the form's
            // navigation position.
            string cmdText = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + allControls + " FROM " + TableName + ") AS " + TableName;
            // A filter is added only when both the text and the field are set; otherwise every row
            // is returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                cmdText = cmdText + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A column flagged "n" needs a numeric value; on failure the form reloads at the
                // current position and the search stops.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // Start With, End With and Like become LIKE patterns with quotes removed; any
                // other operator is appended as is, so "=" with 5 on Order_No gives "Order_No=
                // '5'".
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    cmdText = cmdText + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    cmdText = cmdText + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    cmdText = cmdText + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    cmdText = cmdText + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                // The second criterion is joined with the AND/OR value from RadioButtonList1 and
                // is applied only when the first criterion is present.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    cmdText = cmdText + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    // The numeric check for the second value still puts focus back on the first
                    // search box.
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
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
                        cmdText = cmdText + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        cmdText = cmdText + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        cmdText = cmdText + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        cmdText = cmdText + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(cmdText);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit becomes the current position and the mode becomes Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }

            // The form reloads either way; with no hits, the label keeps its earlier position.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // Stays on the search tab after a search.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query is shown as a message instead of an
            // error page.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 1 holds the row's SrNo, which becomes the form position before it switches back
            // to the form tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    #endregion

    #region "Printing"

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before the grid is rendered to HTML, stored in Session["PrintMe"] and
        // passed to the client PrintOpen() script.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Exports the grid, with column 0 hidden, under the file name LoginMaster.xls; the Word
        // export below uses LoginMaster.doc.
        ExportData(dgvSearchGrid, "LoginMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "LoginMaster.doc", "Word");
    }

    #endregion
}
