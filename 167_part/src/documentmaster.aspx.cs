/*
 * Maintains document type records, each a type name and a code, in one view, using the record
 * loading, navigation and deletion inherited from MyDataPage. Page_Load names the view and sort
 * column, restores the current position from a hidden label, and on first load checks the user's
 * rights and shows a record. Each toolbar button passes a command string to MyButtonClick, and the
 * MyRefresh override handles add, save, delete, cancel and navigation, then resets the buttons
 * from lblMode. State between postbacks lives in labels: lblMode, lblRowId, lbluniqueId,
 * lblCurrentPosition and the three right flags. A second tab builds a filtered query into a grid
 * whose rows jump back to the form, and the grid can be printed or exported.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.IO;
using System.Web.Mail;
using AjaxControlToolkit;

public partial class documentmaster : MyDataPage
{
    /// <summary>
    /// Hides base.Master with a typed cast so the page can call DisplayError, DisplayMessage and
    /// registerpostback on the administrator master page.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // These fields are set again on every request and must be set before GetData, MyRefresh or
        // searchRecords run, because they are concatenated into SQL text.
        TableName = "VW_Document_Master";
        TableOrderBy = "Document_Type";

        // The position survives postbacks only through this label, so its text must always parse
        // as an integer or Convert.ToInt32 throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Rights are checked only on first load; MyRefresh later compares the text of the
            // three right labels with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();
            // With no rows the mode is emptied, so ButtonEnableDisable takes its default branch
            // and only Add is enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are rebuilt from lblMode on every request, so an early return in MyRefresh
        // keeps the states set here.
        ButtonEnableDisable(lblMode.Text);
    }


    /// <summary>
    /// Copies only the first row of dtMain into the form: Row_Id goes to lblRowId for delete and
    /// SaveCheck, and Document_ID goes to lbluniqueId as the UPDATE key.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["Row_Id"].ToString();
            RegistrationType.Text = dtMain.Rows[0]["Document_Type"].ToString();
            DocumentCode.Text = dtMain.Rows[0]["DocumentCode"].ToString();
            
            lbluniqueId.Text = dtMain.Rows[0]["Document_ID"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    public override void ClearData()
    {
        // Only the two text boxes are cleared; lblRowId and lbluniqueId keep their previous
        // values.
        DocumentCode.Text = RegistrationType.Text = string.Empty;
    }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case ("Add"):
                {
                    // A refused Add calls cancel() and returns, so the final ButtonEnableDisable
                    // call is skipped.
                    if (lblAddRight.Text == "False") { DisplayError("Access Denied."); cancel(); return; }
                    lblMode.Text = "Add";
                    RegistrationType.Focus();
                    break;
                }
            case ("Delete"):
                {
                    if (lblDelRight.Text == "False") { DisplayError("Access Denied."); return; }
                    // rowId is filled from lblRowId before the base class delete is called.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    AddUserLog("Document : " + RegistrationType.Text + " Deleted.");

                    DisplayMessage("Record deleted successfully!!");

                    // When the count query returns zero, mode, row id and position are reset to
                    // empty, 0 and 0.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM VW_Registration_Master ") == 0)
                    {
                        lblMode.Text = ""; lblRowId.Text = "0"; lblCurrentPosition.Text = "0";
                        DisplayError("No record to delete.");
                    }

                    break;
                }
            case ("Save"):
                {
                    if (lblEditRight.Text == "False") { DisplayError("Access Denied."); return; }
                    // An empty mode means no record is shown and Add was not pressed, so Save does
                    // nothing.
                    if (lblMode.Text == "") { return; }
                    if (!SaveCheck()) { return; }
                    if (lblMode.Text == "Add")
                    {
                        // The INSERT runs in the same batch as SELECT SCOPE_IDENTITY(), so the new
                        // row's identity is returned and kept in lbluniqueId for later updates.
                        lbluniqueId.Text =FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Document_Type,DocumentCode) VALUES('" + RegistrationType.Text.Trim().Replace("'", "''") + "','" + DocumentCode.Text.Trim().Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");
                        AddUserLog("Document Type : " + RegistrationType.Text + " Added.");

                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Document_Type = '" + RegistrationType.Text.Trim().Replace("'", "") + "'," +
                        "DocumentCode='" + DocumentCode.Text.Trim().Replace("'", "''") +
                            "' Where DOCUMENT_ID = " + lbluniqueId.Text);


                        AddUserLog("Document : " + RegistrationType.Text + " Edited.");
                    }
                    DisplayMessage("Record saved sucessfully!!");
                    // Finds the saved row's position in Document_Type order so GetData reloads it;
                    // with types A, B and C, saving B gives row_no 2. This depends on
                    // Document_Type being unique, which SaveCheck enforces.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + RegistrationType.Text.Trim().Replace("'", "") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // After any save the page is in Edit mode, so every button is enabled.
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    break;
                }
            case ("Cancel"):
                {
                    // Cancel only sets the mode from whether dtMain has rows; it does not reload
                    // the form fields here.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                    break;
                }
            // Navigation writes currentPosition, as it stands when this runs, back to the label so
            // Page_Load restores it on the next request.
            case ("First"):
            case ("Next"):
            case ("Previous"):
            case ("Last"):
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// rowId is set first because both checks use it. In Edit mode CheckTimeStamp rejects a row
    /// changed or deleted by another user, then CheckExisting rejects a duplicate Document_Type for
    /// the current mode and row.
    /// </summary>
    bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Document_Type = '" + RegistrationType.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
            return false;
        }

        return true;
    }


    /// <summary>
    /// Each image button handler passes a fixed command name to MyButtonClick.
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
    /// Add mode enables only Save and Cancel; Edit enables all eight buttons; any other mode,
    /// including empty, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case ("Add"):
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
            case ("Edit"):
                {
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                }
            default:
                {
                    imgBtnAdd.Enabled = true;
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
        }
    }
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second criterion's validator is active only when a second search column is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab, index 1, clears the search text and runs an unfiltered search
        // that lists every row.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
            
        }
    }
    /// <summary>
    /// Each dropdown value has a one-character prefix before the column name: Substring(1) drops
    /// it, and the prefix "n" marks a numeric column, so "nDocument_ID" gives column Document_ID
    /// and a numeric check.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string columnName = string.Empty;
            int columnCount = 0;
            // The select list is every non-placeholder dropdown column, joined with commas.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (columnName == string.Empty)
                        columnName = ddSearch.Items[i].Value.Substring(1);
                    else
                        columnName = columnName + ", " + ddSearch.Items[i].Value.Substring(1);
                    columnCount++;
                }
            }
            // SrNo numbers rows in the same TableOrderBy order used for navigation, so a SrNo can
            // serve directly as currentPosition.
            string strQry = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columnName + " FROM " + TableName + ") " + TableName;
            // A filter is added only when both a search value and a column are given; otherwise
            // every row is returned.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strQry += " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A non-numeric value for a numeric column shows an error, reloads the current
                // record and returns before any query runs.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                {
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
                // Start With gives LIKE 'v%', End With gives LIKE '%v', Like gives LIKE '%v%', and
                // any other selected value is written in as the operator itself; "Start With" with
                // PAN gives Like 'PAN%'.
                if (Search_Opr1.SelectedValue == "Start With")
                    strQry += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strQry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strQry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strQry += (" " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ");

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The second condition is added only inside the first filter's branch, with
                    // the radio list's selected value placed between the two conditions as the
                    // joining word.
                    strQry += (RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1));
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
                        strQry += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strQry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strQry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strQry += (" " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ");
                }
            }
            dtTemp = FunctionClassObj.GetData(strQry);
            // With no match the position label is unchanged and the grid is not rebound; otherwise
            // the first match's SrNo becomes the current position.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Both outcomes reload the form from the position label and keep the search tab
            // active.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception during the search is shown through the master page rather than thrown.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 1 holds SrNo, so the clicked row's number becomes the position to load before
            // returning to the form tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {

        // Column 0 is hidden before rendering so it is left out of the HTML stored in
        // Session["PrintMe"], which the client-side PrintOpen script is then called to show.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // The first column is hidden in the same way before the grid is handed to ExportData.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "PBXMaster.doc", "Word");
    }
    /// <summary>
    /// Sends errors to the master page's display.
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
