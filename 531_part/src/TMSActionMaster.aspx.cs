/*
 * Edits the rows of TMS_Action_Master through a form that shows one record at a time, with add,
 * save, cancel, delete, first/previous/next/last buttons and a search tab that lists matching rows
 * in a grid. Hidden labels carry state between postbacks: lblMode holds "Add", "Edit" or empty,
 * lblCurrentPosition the row position, lblRowId the value matched against time_stamp, lblUniqueId
 * the Action_Id, and the three right labels the user's permissions. Each toolbar button passes a
 * command name to the inherited MyButtonClick, MyRefresh acts on those same names, and
 * ButtonEnableDisable then sets the toolbar to match lblMode. Twelve fixed action names can't be
 * deleted or opened from the search grid.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class TMS_TMSActionMaster : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName and TableOrderBy are set on every request because the inherited data methods
        // and the SQL built below read them.
        TableName = "TMS_Action_Master";
        TableOrderBy = "Action_Name";
        // Fields reset on each request, so the position is read back from the label, which must
        // always hold an integer.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // Only on the first request does the permission check fill the right labels by reference
        // and the first view of the data load.
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();

            // With an empty table the mode is blanked, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // This runs on every load, before any click handler, so the toolbar follows the mode kept
        // from the last request.
        ButtonEnableDisable(lblMode.Text);
    }
    // Overidden Methods
    public override void DisplayData()
    {
        // Only row 0 of dtMain is shown, so which row appears depends on how GetData filled
        // dtMain.
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Action_Id"].ToString();
            Action_Name.Text = dtMain.Rows[0]["Action_Name"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }
    public override void ClearData()
    {
        // lblRowId is not cleared here, so in Add mode it still holds the value of the last row
        // shown.
        lblUniqueId.Text = Action_Name.Text = string.Empty;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Add is refused only when the right label holds exactly "False".
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                else
                {
                    lblMode.Text = "Add";
                    ClearData();
                    Action_Name.Focus();
                }
                break;
            case "Delete":
                // The shown row's name is looked up by its time_stamp as an int; a null result
                // becomes an empty string, and trimming and lower-casing make the check below
                // case-insensitive.
                string ActionName = (FunctionClassObj.ExecuteScalarString("SELECT Action_Name FROM " + TableName + " WHERE Convert(int, time_stamp) = " + Convert.ToInt32(lblRowId.Text)) ?? string.Empty).Trim().ToLower();
                // These twelve built-in action names are protected from deletion; any other name
                // is deleted.
                if (((ActionName == "add internal note") || (ActionName == "assigne/re-assigne to") || (ActionName == "change priority") || (ActionName == "change queue") || (ActionName == "close ticket") || (ActionName == "conversation log") || (ActionName == "phone call") || (ActionName == "reopen ticket") || (ActionName == "send email") || (ActionName == "send sms") || (ActionName == "update status") || (ActionName == "view history log")))
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                else
                {
                    // rowId must be set before the inherited delete runs.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");

                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("TMS Action " + Action_Name.Text + " Deleted.");

                    // When the last row is gone, the labels go back to "0" so the next Page_Load
                    // can still convert them to integers.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete");
                    }
                }
                break;
            case "Save":
                // A save with no mode does nothing and returns before the buttons are reset.
                if (lblMode.Text != "")
                {
                    if (SaveCheck())
                    {
                        if (lblMode.Text == "Add")
                        {
                            // The INSERT and SCOPE_IDENTITY run in one batch so the new Action_Id
                            // comes back into lblUniqueId; single quotes in the name are doubled.
                            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Action_Name) Values('" + Action_Name.Text.Trim().Replace("'", "''") + "');" + "SELECT SCOPE_IDENTITY()");
                            AddUserLog("Action_Name " + Action_Name.Text + " Added.");
                        }
                        else
                        {
                            // In Edit mode the row is matched by Action_Id and single quotes are
                            // removed from the name.
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Action_Name = '" + Action_Name.Text.Trim().Replace("'", "") + "' WHERE Action_Id = '" + lblUniqueId.Text + "'");
                            AddUserLog("Action_Name " + Action_Name.Text + " Saved.");
                        }

                        Master.DisplayMessage("Record saved sucessfully!!");

                        // The saved row's position is its row_number in Action_Name order, so the
                        // reload lands on it; with names Call, Email, Visit, saving Fax gives
                        // row_no 3.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Action_Id = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);
                        // After a save, even a new record stays open in Edit mode.
                        lblMode.Text = "Edit";

                        GetData();
                        DisplayData();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                break;
            case "Cancel":
                // Cancel only resets the mode; the field values are not reloaded here.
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
                // The position is copied into the label so the next request starts from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        // Runs after every command except those that returned early.
        ButtonEnableDisable(lblMode.Text);
    }
    private bool SaveCheck()
    {
        // rowId comes from the label in both modes, so in Add mode it is the row shown before Add
        // was pressed.
        rowId = Convert.ToInt32(lblRowId.Text);

        if (lblMode.Text == "Edit")
        {
            // In Edit mode a false result from CheckTimeStamp means the row changed since it was
            // loaded, and the save stops.
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }

        // The duplicate check gets the trimmed name with doubled quotes, plus the mode and rowId.
        if (FunctionClassObj.CheckExisting(TableName, "Action_Name = '" + Action_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Action Name already Exists");
            Action_Name.Focus();
            return false;
        }
        return true;
    }
    #region Navigation Button Events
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
    #region ButtonEnb/Disb
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            // While adding, only Save and Cancel work, so navigation can't leave an unsaved
            // record.
            case "Add":
                imgBtnSave.Enabled =
                imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled =
                imgBtnDelete.Enabled =
                imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled =
                imgBtnNext.Enabled =
                imgBtnLast.Enabled = false;
                break;
            case "Edit":
                imgBtnSave.Enabled =
                imgBtnCancel.Enabled =
                imgBtnAdd.Enabled =
                imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled =
                imgBtnPrevious.Enabled =
                imgBtnNext.Enabled =
                imgBtnLast.Enabled = true;
                break;
            // An empty or unknown mode leaves only Add enabled.
            default:
                imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled =
                imgBtnCancel.Enabled =
                imgBtnDelete.Enabled = false;
                imgBtnFirst.Enabled =
                imgBtnPrevious.Enabled =
                imgBtnNext.Enabled =
                imgBtnLast.Enabled = false;
                break;
        }
    }
    #endregion

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second search value is required only once a second field is chosen.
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
        // Tab index 1 is the search tab; clearing the text makes searchRecords list every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    public void searchRecords()
    {
        try
        {
            string SearchRequest = string.Empty;
            // Each ddSearch value is a one-letter type flag followed by a column name, so a value
            // of "nAction_Id" adds column Action_Id, and "n" marks a numeric field.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SearchRequest == string.Empty)
                    {
                        SearchRequest = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        SearchRequest = SearchRequest + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                }
            }
            // row_number is computed in the inner query over the whole table, before any WHERE, so
            // SrNo matches the row's position in normal navigation.
            string Where_Query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + SearchRequest + " FROM " + TableName + ") " + TableName;

            // A filter is added only when both a value and a field are given; otherwise all rows
            // are listed.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                Where_Query = Where_Query + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A numeric field with a non-numeric value reloads the current row and stops the
                // search.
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

                if (Search_Opr1.SelectedValue == "Start With")
                {
                    Where_Query += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    Where_Query += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    Where_Query += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    // Any other operator value is written into the SQL as it is, e.g. "=" gives
                    // "Action_Id= '5'".
                    Where_Query += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // The second condition is checked only inside the first, so it is ignored when the
                // first has no value; RadioButtonList1's value joins the two.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    Where_Query = Where_Query + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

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
                        Where_Query += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        Where_Query += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        Where_Query += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        Where_Query += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(Where_Query);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The form jumps to the first match's SrNo; with no match the label keeps its old
                // position.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays open, showing the grid even after the form reloads.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query is shown as a message instead of
            // breaking the page.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 2 holds the action name and cell 1 the SrNo, so the grid's column order must
            // match these indexes.
            string ActionName = e.Item.Cells[2].Text.Trim().ToLower();
            // The same twelve protected names can't be opened for editing from the grid.
            if (((ActionName == "add internal note") || (ActionName == "assigne/re-assigne to") || (ActionName == "change priority") || (ActionName == "change queue") || (ActionName == "close ticket") || (ActionName == "conversation log") || (ActionName == "phone call") || (ActionName == "reopen ticket") || (ActionName == "send email") || (ActionName == "send sms") || (ActionName == "update status") || (ActionName == "view history log")))
            {
                Master.DisplayError("Access Denied.");
            }
            else
            {
                lblCurrentPosition.Text = e.Item.Cells[1].Text;
                currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                GetData();
                DisplayData();
                // Switching to tab 0 shows the chosen row in the form.
                TabContainer1.ActiveTabIndex = 0;
            }
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before the grid is rendered or exported.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is stored in the session under PrintMe, and then the client-side
        // PrintOpen function is called.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The Excel and Word exports pass the same grid to ExportData, each with its own file name
        // and format name.
        ExportData(dgvSearchGrid, "DIDGroupName.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "DIDGroupName.doc", "Word");
    }
}
