/*
 * Runs an admin page that keeps the Agent_Break_Master table of break types, showing one record at
 * a time with add, edit, delete, first/previous/next/last navigation and a search tab. Page_Load
 * gives the MyDataPage base its table name and sort column, and reads the current position back
 * from a label. On first load it also stores the user's rights in three hidden labels. The image
 * buttons pass command names to MyButtonClick, and the MyRefresh override handles those same
 * names. Page state lives in labels (lblMode, lblRowId, lblBreakId, lblCurrentPosition) so it
 * survives postbacks.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;

public partial class Admin_AgentBreakMaster : MyDataPage
{
    /// <summary>
    /// Hides the inherited Master with one typed to Administrator_MasterPage, so DisplayError,
    /// DisplayMessage and registerpostback can be called on it; the cast throws if the page uses
    /// another master.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)this.Page.Master; }
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Agent_Break_Master";
        TableOrderBy = "Break_Name";
        // Runs on every request, postbacks included, because the position is kept only as label
        // text; a non-numeric label would throw here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!Page.IsPostBack)
        {
            // Rights are looked up only on first load; the three labels carry them across
            // postbacks, where MyRefresh compares their text with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();
            // With no rows the mode is cleared, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        this.Title += " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs on every request, so the buttons match the mode label even when a later handler
        // returns early.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Copies the first row of dtMain into the form; row_id goes to a hidden label for SaveCheck's
    /// timestamp check and Break_ID for the UPDATE key.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            Break_Name.Text = dtMain.Rows[0]["Break_Name"].ToString();
            Break_Time.Text = dtMain.Rows[0]["Break_Time"].ToString();
            lblBreakId.Text = dtMain.Rows[0]["Break_ID"].ToString();
            FunctionClassObj.SelectValue(ref Add_To_Staff_Time, dtMain.Rows[0]["Add_To_Staff_Time"].ToString());
        }
        else
        {
            // With an empty dtMain but more than one stored record it moves to the next record;
            // with zero or one record it clears the form instead.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Break_ID) FROM Agent_Break_Master") > 1)
            {
                MyButtonClick("Next");
            }
            else
            {
                ClearData();
            }
        }
    }

    public override void ClearData()
    {
        Break_Name.Text = Break_Time.Text = string.Empty;
        Add_To_Staff_Time.Checked = false;
    }

    /// <summary>
    /// Handles the command names the image buttons send, checks them against the rights labels, and
    /// ends by setting the buttons from the resulting mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    // These early returns skip the ButtonEnableDisable call at the end, but
                    // Page_Load has already set the buttons for the current mode.
                    return;
                }
                else
                {
                    lblMode.Text = "Add";
                    Break_Name.Focus();
                }
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                else
                {
                    // The row id is read from the label before base.MyRefresh deletes; the log
                    // message uses the name still shown in the form.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    AddUserLog("Break Name : " + Break_Name.Text + " Deleted.");
                    DisplayMessage("Record deleted successfully!!");
                    // After the last record is deleted, mode and position labels are reset, and
                    // Page_Load reads position 0 on the next postback.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Break_Id) FROM Agent_Break_Master ") == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        DisplayError("No record to delete.");
                    }
                }
                break;
            case "Save":
                // Add needs the add right and any other mode needs the edit right; an empty mode
                // then returns without saving.
                if ((lblMode.Text == "Add" && lblAddRight.Text == "False") || (lblMode.Text != "Add" && lblEditRight.Text == "False"))
                {
                    DisplayError("Access Denied.");
                    return;
                }
                else
                {
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    if (!SaveCheck())
                    {
                        return;
                    }
                    else
                    {
                        if (lblMode.Text == "Add")
                        {
                            // INSERT and SELECT SCOPE_IDENTITY run as one batch, so the new
                            // Break_ID comes back and is kept in lblBreakId; Break_Time goes
                            // through StringToInt and the checkbox is written as its True/False
                            // text.
                            lblBreakId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Break_Name,Break_Time,Add_To_Staff_Time) VALUES('" + Break_Name.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(Break_Time.Text.Trim().Replace("'", "''")) + "','" + Add_To_Staff_Time.Checked + "');SELECT SCOPE_IDENTITY()");
                            AddUserLog("Break Name : " + Break_Name.Text + " Added.");
                        }
                        else
                        {
                            // Updates the row keyed by the Break_Id held in the label, set by
                            // DisplayData or by the insert above.
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Break_Name = '" + Break_Name.Text.Trim().Replace("'", "") + "',Break_Time ='" + FunctionClassObj.StringToInt(Break_Time.Text.Trim().Replace("'", "''")) + "',Add_To_Staff_Time = '" + Add_To_Staff_Time.Checked + "' WHERE Break_Id = " + lblBreakId.Text);
                            AddUserLog("Break Name : " + Break_Name.Text + " Edited.");
                        }
                        DisplayMessage("Record saved sucessfully!!");
                        // Finds the saved record's 1-based position in Break_Name order; with
                        // names Lunch, Meeting and Tea, saving Meeting gives 2. It relies on
                        // Break_Name matching one row, which SaveCheck tests before saving.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Break_Name.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);
                        lblMode.Text = "Edit";
                        // Reloads at the new position so the form shows the record as stored.
                        GetData();
                        DisplayData();
                    }
                }
                break;
            case "Cancel":
                // Returns to Edit when a record is loaded, else to the empty mode; the form fields
                // are not reloaded here.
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
                // currentPosition is not changed here; this only copies it into the label so it
                // survives the postback.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false after showing an error when, in Edit mode, CheckTimeStamp reports the row
    /// changed since loading, or when CheckExisting finds another record with the same trimmed
    /// Break_Name for this mode and row id.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Break_Name = '" + Break_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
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
    /// Add mode allows only Save and Cancel, Edit enables every button, and any other mode,
    /// including empty, allows only Add.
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

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second criterion's required validator is on only while a second column is chosen.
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
        // Opening the search tab (index 1) clears the first search value and runs an unfiltered
        // search that lists every record.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a SELECT of every column listed in ddSearch, numbered by row_number in Break_Name
    /// order as SrNo, so SrNo equals the navigation position. Each item value starts with a
    /// one-letter type prefix that Substring(1) strips; prefix "n" marks a numeric column, so an
    /// item valued nBreak_Time lists Break_Time and demands numeric search text.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string searchColumns = string.Empty;
            int searchCol = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (searchColumns == string.Empty)
                    {
                        searchColumns = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        searchColumns = searchColumns + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    searchCol = searchCol + 1;
                }
            }
            string queryString = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + searchColumns + " FROM " + TableName + ") " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                // The WHERE applies to the outer query, so filtering does not renumber SrNo, which
                // keeps each record's position in the full ordered table.
                queryString = queryString + " WHERE " + ddSearch.SelectedValue.Substring(1);
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                else
                {
                    // Start With, End With and Like become LIKE patterns; any other operator value
                    // is inserted as the SQL comparison itself.
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        queryString = queryString + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        queryString = queryString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        queryString = queryString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        queryString = queryString + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                }
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // RadioButtonList1 supplies the word joining the two criteria; the second
                    // criterion is used only when the first one has a search value.
                    queryString = queryString + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    else
                    {
                        if (Search_Opr2.SelectedValue == "Start With")
                        {
                            queryString = queryString + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            queryString = queryString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            queryString = queryString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            queryString = queryString + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(queryString);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The form moves to the first match and the mode becomes Edit; with no match the
                // position label keeps its old value.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Both outcomes reload the main record from lblCurrentPosition and stay on the search
            // tab.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the search is shown as the exception message
            // instead of propagating.
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cells[1] is the SrNo column; it becomes the position, the form loads that record,
            // and the view switches back to the first tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden so it is left out of the rendered HTML, which is stored
        // in Session["PrintMe"] for the client-side PrintOpen script.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides the same first column before the grid is exported as an Excel file.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AgentBreakMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "AgentBreakMaster.doc", "Word");
    }

    /// <summary>
    /// Forwards to the master page so errors appear in its message area.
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
