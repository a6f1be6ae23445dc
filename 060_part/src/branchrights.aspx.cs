/*
 * Assigns branches to users. It steps through User_Master rows in User_Name order and, for each
 * user, binds a DataList listing every branch with a flag for the ones linked in Branch_User.
 * Toolbar clicks pass a command string to MyButtonClick, and MyRefresh acts on those strings; Save
 * replaces the user's Branch_User rows with the ticked boxes. The record position, mode and rights
 * are kept in label text across postbacks rather than in fields. A search tab builds a grid from
 * up to two conditions, and picking a grid row jumps the editor to that row.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class BranchRights : MyDataPage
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
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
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
    protected UpdatePanel UpdatePanel1;
    protected Label txtUserId;
    protected RequiredFieldValidator RequiredFieldUserName;
    protected TextBox txtUserName;
    protected CheckBox chkSelectAll;
    protected DataList DLRights;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel2;

    /// <summary>
    /// Gives typed access to the master page, which supplies DisplayError, DisplayMessage and
    /// registerpostback.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // These are set on every request and are read by the Delete row-count query and by the
        // search SQL below.
        TableName = "User_Master";
        TableOrderBy = "User_Name";
        // The position is restored from label text on every request, so that label must hold an
        // integer or Convert throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Passes the page file name, the page name without extension and the session user id,
            // and hands the three rights labels by ref so the check can fill them.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // This overrides whatever the check put in the add label. No other line in this file
            // sets it, so the Add command in MyRefresh reports Access Denied.
            lblAddRight.Text = "False";
            GetData();
            DisplayData();
            // An empty table leaves the mode blank, and a blank mode makes Save return without
            // doing anything.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        // Appends the company name from Company_Setup to the title on every request.
        Title = Title + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
    }
    public override void DisplayData()
    {
        // Shows row 0 of dtMain unless its user_name is exactly lowercase "admin". Admin rows are
        // skipped with Next while other users exist, and otherwise the form is cleared.
        if (dtMain.Rows.Count == 0 || dtMain.Rows[0]["user_name"].ToString() != "admin")
        {
            if (dtMain.Rows.Count > 0)
            {
                txtUserName.Text = dtMain.Rows[0]["user_name"].ToString();
                txtUserId.Text = dtMain.Rows[0]["user_id"].ToString();
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                chkSelectAll.Checked = false;

                DisplayRightsGrid();
            }
            else
            {
                ClearData();
            }
        }
        else
        {
            // A count above 1 means at least one non-admin user exists. With only the admin row
            // present, the form is cleared instead, so Next is not repeated.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(User_Id) FROM User_Master") > 1)
            {
                MyButtonClick("Next");
            }
            else
            {
                ClearData();
            }
        }
    }
    /// <summary>
    /// The UNION returns every branch once. Branches with no Branch_User row for this user are
    /// flagged 'False' and linked ones 'True', sorted by Branch_Name, and the result is kept in
    /// dtSubTable and bound to the DataList.
    /// </summary>
    public void DisplayRightsGrid()
    {
        string strSql = "SELECT Branch_Master.Branch_Id,Branch_Master.Branch_Name,'False' IsChecked FROM Branch_Master WHERE Branch_Id NOT IN (SELECT Branch_Id FROM Branch_User WHERE User_Id = '" + txtUserId.Text + "') UNION SELECT Branch_Master.Branch_Id,Branch_Master.Branch_Name,'True' IsChecked FROM Branch_Master,Branch_User WHERE Branch_Master.Branch_Id = Branch_User.Branch_Id AND Branch_User.User_Id = '" + txtUserId.Text + "' ORDER BY Branch_Name";
        dtSubTable = FunctionClassObj.GetData(strSql);
        DLRights.DataSource = dtSubTable;
        DLRights.DataBind();
    }
    public override void ClearData()
    {
        txtUserName.Text = "";
        // An id of -1 makes DisplayRightsGrid list all branches as 'False', as long as no
        // Branch_User row uses -1.
        txtUserId.Text = "-1";
        chkSelectAll.Checked = false;

        DisplayRightsGrid();
    }
    public override void MyRefresh(string command)
    {
        // This runs before the switch. Any command, navigation included, does nothing while the
        // shown name trims and upper-cases to ADMIN, for example " admin ".
        if (txtUserName.Text.ToUpper().Trim() == "ADMIN")
        {
            Master.DisplayError("Admin user can not be Changed.");
            return;
        }
        switch (command)
        {
            case "Add":
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtUserName.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (txtUserName.Text.ToUpper().Trim() == "ADMIN")
                {
                    Master.DisplayError("Admin user can not be deleted.");
                    return;
                }
                // rowId is loaded from the hidden label before the delete.
                rowId = Convert.ToInt32(lblRowId.Text);
                // Only the user's Branch_User rows are removed; the User_Master row stays. The
                // success message needs exactly one affected row, so a user linked to three
                // branches loses all three rows but gets no message.
                int Validate = FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE User_Id = " + txtUserId.Text);
                if (Validate == 1)
                {
                    Master.DisplayMessage("Record delete successfully.");
                    AddUserLog("Branch User : " + txtUserName.Text + " Branch Rights Deleted.");
                }
                GetData();
                if (dtMain.Rows.Count > 0)
                {
                    DisplayData();
                }
                else
                {
                    // The highest Row_Number over the whole table is null or empty only when
                    // User_Master has no rows. In that case the position falls back to 1 and the
                    // form is cleared.
                    if (string.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Max(Row_No) FROM (SELECT Row_Number() OVER (ORDER BY " + TableOrderBy + ") AS Row_No FROM " + TableName + ") AS " + TableName)))
                    {
                        currentPosition = 1;
                        ClearData();
                    }
                    else
                    {
                        currentPosition = Convert.ToInt32(dtTemp.Rows[0][0].ToString());
                        GetData();
                        DisplayData();
                    }
                }
                // With nothing left to show, the mode, row id and position labels are reset so
                // later postbacks start from zero.
                if (dtMain.Rows.Count <= 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                }
                break;
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }

                // A blank mode means no user is displayed, so there is nothing to save.
                if (lblMode.Text == "")
                {
                    return;
                }
                if (!SaveCheck())
                {
                    return;
                }

                // Save rewrites the rights wholesale: every link for the user is deleted, then one
                // row is inserted per ticked box. For example, ticking branches 2 and 5 gives
                // exactly those two rows, whatever existed before.
                FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE User_Id = " + txtUserId.Text);
                foreach (DataListItem i in DLRights.Items)
                {
                    // Each DataList item holds a CheckBox with ID Branch_Name whose ToolTip
                    // carries the branch id used in the insert.
                    CheckBox chkBranch = (CheckBox)i.FindControl("Branch_Name");
                    if (chkBranch.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Branch_User(Branch_Id,User_Id) Values(" + chkBranch.ToolTip.ToString() + "," + txtUserId.Text + ")");
                    }
                }
                AddUserLog("Branch User : " + txtUserName.Text + " User Rights Changed.");
                Master.DisplayMessage("Record saved sucessfully!!");
                // Writing the position back keeps the same user on screen after the reload below.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel only resets the mode. Field contents stay as they are until the next
                // navigation or reload.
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
                // Copies currentPosition into the label so the next postback resumes at the record
                // navigated to.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
    }
    //**********************************
    //Validating and Saving Data
    //**********************************
    private bool SaveCheck()
    {

        // Checks run in order and stop at the first failure: blank name, a renamed id 1, a stale
        // timestamp in Edit mode, then a duplicate name.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (txtUserName.Text.Trim() == "")
        {
            Master.DisplayError("User name can not blank.");
            return false;
        }
        // In Edit mode, user id "1" must keep the name ADMIN, compared case-insensitively after
        // trimming.
        if (lblMode.Text == "Edit" && txtUserId.Text.Trim() == "1" && txtUserName.Text.ToUpper().Trim() != "ADMIN")
        {
            Master.DisplayError("Admin user can not be changed.");
            return false;
        }
        // The timestamp check runs only in Edit mode and uses the rowId read above.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record is already Edited/Deleted by some other user.");
            return false;
        }
        // Single quotes are doubled so a name like O'Neil compares as a literal. Mode and rowId
        // are passed along with it.
        if (FunctionClassObj.CheckExisting(TableName, "user_name = '" + txtUserName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("User name already Exists.");
            return false;
        }
        return true;
    }
    //***********************************
    //Toolbar Buttons
    //***********************************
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
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The second-condition validator is enabled only when a second search field is chosen.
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
        // Tab index 1 is the search tab. Clearing the text makes the search skip all conditions
        // and list every non-admin user.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each search dropdown value starts with a one-character type prefix, with "n" marking a
    /// numeric column, and Substring(1) gives the column name. For example, items "sUser_Name" and
    /// "nUser_Id" give the column list "User_Name, User_Id".
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strField = string.Empty;
            int noOfFields = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strField == string.Empty)
                    {
                        strField = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strField = strField + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    noOfFields = noOfFields + 1;
                }
            }
            // SrNo is numbered inside the subquery before the outer WHERE filters rows. It
            // therefore matches the record's position in the full ordered table, which is what
            // navigation uses.
            string strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + " ) as SrNo, " + strField + " FROM " + TableName + " ) AS " + TableName;
            strSql = strSql + " WHERE User_Name <> 'admin' ";
            // The conditions are added only when both a field and text are given, and the second
            // condition is considered only inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSql = strSql + " AND " + ddSearch.SelectedValue.Substring(1);
                // If a numeric field gets non-numeric text, the current record is redisplayed and
                // the search stops without querying.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With", "End With" and "Like" map to LIKE patterns. Any other operator
                // value, such as "=", is placed directly before the quoted text, and single quotes
                // are stripped from the text.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strSql = strSql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strSql = strSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's selected value is placed as-is between the first and second
                    // conditions.
                    strSql = strSql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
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
                        strSql = strSql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strSql = strSql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            // When rows are found, the first row's SrNo becomes the position and the grid is
            // bound. With no rows, the position label keeps its old value.
            dtTemp = FunctionClassObj.GetData(strSql);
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
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // After loading the matching record, the view stays on the search tab.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception during the build or the query is shown as an error message instead of
            // propagating.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell's text is taken as the position, then the editor tab (index 0) is
            // shown for that record.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Sets every branch checkbox in the DataList to match the select-all box.
        foreach (DataListItem i in DLRights.Items)
        {
            ((CheckBox)i.FindControl("Branch_Name")).Checked = chkSelectAll.Checked;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering. The HTML is stored in
        // Session["PrintMe"], and the client-side PrintOpen() script is called.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter sw = new StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // Hides the first column, then exports the current search grid as an Excel file.
        ExportData(dgvSearchGrid, "UserMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        // Same as the Excel export, but produces a Word document named UserMaster.doc.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "UserMaster.doc", "Word");
    }
}
