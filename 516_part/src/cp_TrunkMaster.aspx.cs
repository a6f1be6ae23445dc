/*
 * Maintains trunk records in one form that shows a single record at a time, with record
 * navigation, a search tab with a result grid, print and Excel/Word export of that grid, and bulk
 * creation of a numbered range of trunks. Every save, delete and bulk insert writes to
 * Trunk_Master and then repeats the change in a Trunk table through the ODBC helper methods. State
 * that must survive postbacks is kept in label text: lblMode holds "Add", "Edit" or an empty
 * string, lblCurrentPosition holds the record position, and lblTrunkNo and lblRowId hold the
 * stored key of the displayed record. Page_Load restores currentPosition and the table settings
 * before any click handler runs, and ButtonEnableDisable turns the current mode into button
 * states.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.IO;

public partial class cp_TrunkMaster : MyDataPage
{
    #region Master
    /// <summary>
    /// Hides the inherited Master property and casts it, so that DisplayError, DisplayMessage and
    /// registerpostback on Administrator_MasterPage can be called; the explicit cast throws if the
    /// page runs under a different master page type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName and TableOrderBy are set on every request, because the SQL built in MyRefresh
        // and searchRecords concatenates them.
        TableName = "Trunk_Master";
        TableOrderBy = "Trunk_No";
        // Restores the position saved in the label on the previous request; the label must always
        // hold an integer string, which is why the delete path resets it to "0" rather than
        // clearing it.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!Page.IsPostBack)
        {
            // Fills the hidden add, edit and delete right labels; MyRefresh later compares their
            // text with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM TrunkGroup_Master ORDER BY Group_Name");
            // The same group list is loaded twice: once for the record form and once for the bulk
            // import panel.
            FunctionClassObj.BindDropDown(ref importGroup_Id, "SELECT Group_Id,Group_Name FROM TrunkGroup_Master ORDER BY Group_Name");
            
            GetData();
            DisplayData();

            // With no records the mode stays empty, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Page.Title = Page.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs on every request so the buttons match lblMode even when no command handler runs;
        // MyRefresh calls it again after changing the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    //Display Function to display data in controls
    public override void DisplayData()
    {
        // Only row 0 of dtMain is shown, so dtMain is expected to hold the current record.
        if (dtMain.Rows.Count > 0)
        {
            // lblTrunkNo keeps the trunk number as stored, while txtTrunkNo can be edited; Save
            // and Delete use lblTrunkNo to find the original row even after a rename.
            lblTrunkNo.Text = txtTrunkNo.Text = dtMain.Rows[0]["Trunk_No"].ToString();
            Caller_Id.Text = dtMain.Rows[0]["Caller_Id"].ToString();
            Pri_No.Text = dtMain.Rows[0]["Pri_No"].ToString();
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
        // Called after Group_Id has been selected, so the link points to the group of the record
        // on screen.
        BindExternalLinks();
    }

    //Clears all data from controls
    public override void ClearData()
    {
        lblTrunkNo.Text = txtTrunkNo.Text = string.Empty;
        Caller_Id.Text = Pri_No.Text = "";
        // Requires the group dropdown to contain at least one item.
        Group_Id.SelectedIndex = 0;
        BindExternalLinks();
    }

    //Refresh Function is used to Refresh/Requery data after Saving/Cancel/Deleting
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Any right text other than exactly "False" lets the action through.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                // Pre-fills the new trunk number with the literal text Zap\ (the C# string escapes
                // one backslash); typing 5 after it gives Zap\5.
                txtTrunkNo.Text = "Zap\\";
                txtTrunkNo.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is taken from the label before base.MyRefresh("Delete") runs with it.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");

                //For Deleting from Side Tables
                FunctionClassObj.ODBCExecuteCommand("DELETE FROM Trunk WHERE UPPER(Trunk_No) = '" + lblTrunkNo.Text.Replace("'", "''").ToUpper() + "'");

                Master.DisplayMessage("Record deleted sucessfully!!");

                AddUserLog("Trunk " + txtTrunkNo.Text + " Deleted.");

                // When the last record is gone, the labels are reset to "0" so the Convert.ToInt32
                // calls on the next request still parse.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save with no active mode does nothing and also skips the ButtonEnableDisable
                // call at the end.
                if (lblMode.Text == "")
                    return;
                else
                {
                    // Only the Edit right is checked here, because the Add right was already
                    // checked when Add mode was entered.
                    if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // All validation happens before any write, so a failed check leaves both
                    // tables unchanged.
                    if (!SaveCheck())
                        return;

                    if (lblMode.Text == "Add")
                    {
                        // Caller_Id and Pri_No go in unquoted as numeric literals, or as NULL when
                        // empty; SaveCheck has already required them to pass IsDecimal.
                        FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (Trunk_No,Group_Id,Caller_Id,Pri_No) Values('" + txtTrunkNo.Text.Replace("'", "''").Trim() + "','" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "'," + (string.IsNullOrEmpty(Caller_Id.Text) ? "NULL" : Caller_Id.Text) + "," + (string.IsNullOrEmpty(Pri_No.Text) ? "NULL" : Pri_No.Text) + ")");
                        AddUserLog("Trunk " + txtTrunkNo.Text + " Added.");
                    }
                    else
                    {
                        // The WHERE clause uses lblTrunkNo (the old number), so a changed
                        // txtTrunkNo renames the existing row instead of adding a new one.
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Trunk_No = '" + txtTrunkNo.Text.Trim().Replace("'", "") + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "',Caller_Id = " + (string.IsNullOrEmpty(Caller_Id.Text) ? "NULL" : Caller_Id.Text) + ",Pri_No = " + (string.IsNullOrEmpty(Pri_No.Text) ? "NULL" : Pri_No.Text) + " WHERE Trunk_No = '" + lblTrunkNo.Text.Replace("'", "''") + "'");
                        AddUserLog("Trunk " + txtTrunkNo.Text + " Saved.");
                    }

                    //For Saving into Side Table
                    if (FunctionClassObj.ODBCExecuteScalar("SELECT Count(Trunk_No) FROM Trunk WHERE UPPER(Trunk_No) = '" + lblTrunkNo.Text.Replace("'", "").Trim().ToUpper() + "'") > 0)
                    {
                        FunctionClassObj.ODBCExecuteCommand("UPDATE Trunk SET Trunk_No = '" + txtTrunkNo.Text.Replace("'", "''").Trim() + "',Trunk_G = '" + Group_Id.SelectedItem.Text.Replace("'", "''") + "',CallerId = " + (string.IsNullOrEmpty(Caller_Id.Text) ? "''" : Caller_Id.Text) + ",Pri_No = " + (string.IsNullOrEmpty(Pri_No.Text) ? "0" : Pri_No.Text) + " WHERE UPPER(Trunk_No) = '" + lblTrunkNo.Text.Replace("'", "''").ToUpper() + "'");
                    }
                    else
                    {
                        FunctionClassObj.ODBCExecuteCommand("INSERT INTO Trunk(Trunk_No,Trunk_G,CallerId,Pri_No) Values('" + txtTrunkNo.Text.Replace("'", "''").Trim() + "','" + Group_Id.SelectedItem.Text.Replace("'", "''") + "'," + (string.IsNullOrEmpty(Caller_Id.Text) ? "''" : Caller_Id.Text) + "," + (string.IsNullOrEmpty(Pri_No.Text) ? "0" : Pri_No.Text) + ")");
                    }
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // Recomputes the position as the saved trunk's 1-based rank in Trunk_No order,
                    // so the form reloads on it; with trunks A, B and C, saving B gives 2.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Trunk_No = '" + txtTrunkNo.Text.Trim().Replace("'", "") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                }
                break;
            case "Cancel":
                // Cancel only resets the mode here, based on whether dtMain has rows.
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
                // Copies currentPosition into the label so that Page_Load reads it back on the
                // next postback.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Runs three checks in order and stops at the first failure after showing its message: a
    /// concurrency check in Edit mode only, numeric fields, then duplicate trunk number.
    /// </summary>
    private bool SaveCheck()
    {

        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }

        // Empty fields are allowed and are later saved as NULL; non-empty ones must pass IsDecimal
        // on the trimmed text.
        if ((!string.IsNullOrEmpty(Caller_Id.Text) && !FunctionClassObj.IsDecimal(Caller_Id.Text.Trim())) || (!string.IsNullOrEmpty(Pri_No.Text) && !FunctionClassObj.IsDecimal(Pri_No.Text.Trim())))
        {
            Master.DisplayError("Caller Id and PRI No should be Numeric");
            return false;
        }

        // The mode and rowId are passed along with the condition so CheckExisting receives the
        // context of the record being saved.
        if (FunctionClassObj.CheckExisting(TableName, "Trunk_No = '" + txtTrunkNo.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Trunk No already Exists");
            txtTrunkNo.Focus();
            return false;
        }
        return true;
    }

    #region Buttons
    //Add
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    //Save
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Save");
    }

    //Cancel
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    //Delete
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    //First
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    //Previous
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    //Next
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    //Last
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    //Button Enable/Disable
    public void ButtonEnableDisable(string Mode)
    {
        // Add mode enables only Save and Cancel; Edit enables every button; any other mode,
        // including the empty one, enables only Add.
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
    #endregion Buttons

    #region Search
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The validator for the second search value is active only when a second search column is
        // chosen.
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
        // Tab index 1 is the search tab; clearing the search text before searching makes it list
        // every record, because the WHERE clause needs non-empty text.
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
            // For Searchable Columns
            string SerchText = string.Empty;
            int SrchCount = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                // Each column value carries a one-character type code in front of the column name,
                // which Substring(1) removes.
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SerchText == string.Empty)
                    {
                        SerchText = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        SerchText = SerchText + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    SrchCount++;
                }
            }

            // SrNo is numbered over all rows inside the subquery before any WHERE is applied, so a
            // filtered row keeps its full-table position in Trunk_No order, which the form then
            // uses for navigation.
            string sql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY Trunk_No) SrNo,Trunk_No,Pri_No,Caller_Id FROM Trunk_Master t1 LEFT JOIN TrunkGroup_Master ON t1.Group_Id = TrunkGroup_Master.Group_Id) " + TableName + "";
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--") // Without And Condition
            {
                sql = sql + " WHERE " + ddSearch.SelectedValue.Substring(1) + "";
                // A type code of "n" marks a numeric column; non-numeric text stops the search and
                // reloads the current record.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim())) // if Condition for Text Box Entry is Numeric or Not
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                if (Search_Opr1.SelectedValue == "Start With")
                {
                    // Apostrophes are removed from the value; "Start With" with 12 gives Like
                    // '12%', and the final else places the operator value itself before the quoted
                    // text, for example = '12'.
                    sql = sql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    sql = sql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    sql = sql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    sql = sql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                //With and condition
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list value is inserted as the connector between the two
                    // conditions; the preceding text already ends with a space.
                    sql = sql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1) + "";
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim())) // if Condition for Text Box Entry is Numeric or Not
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
                        sql = sql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        sql = sql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        sql = sql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        sql = sql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(sql);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first matching row's SrNo becomes the current position, so the form shows
                // the first hit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";

                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // When nothing matched, the label is unchanged, so the form reloads the record it
            // already showed.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception while building or running the query is shown as an error message
            // instead of propagating.
            Master.DisplayError(ex.Message);
        }
    }
    #endregion

    #region DataGridEvents
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // The second cell's text is parsed as the position, so that grid column must hold
            // SrNo.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    #endregion Search Tab

    #region Print & Export
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering so that it is left out of the printed
        // HTML; the HTML goes into Session["PrintMe"] for the client-side PrintOpen call to use.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "PrintOpen()", true);
    }

    //To Export Into Excel Format
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides the same first column before the grid is exported.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ExtentionMaster.xls", "Excel");
    }

    //To Export Into Word Format
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ExtentionMaster.doc", "Word");
    }
    #endregion Print and Export

    #region Bulk Import
    protected void btnOk_Click(object sender, EventArgs e)
    {
        try
        {
            int cnt = 0;
            int rtn = 0;
            // Apostrophes are stripped from the prefix and suffix because the generated numbers
            // are put into the SQL without any further escaping.
            string prefix = Trunk_Prefix.Text.Replace("'", "").Trim();
            string sufix = Trunk_Sufix.Text.Replace("'", "").Trim();
            if ((!string.IsNullOrEmpty(import_CallerId.Text.Trim()) && !FunctionClassObj.IsDecimal(import_CallerId.Text.Trim())) || (!string.IsNullOrEmpty(import_PRINo.Text.Trim()) && !FunctionClassObj.IsDecimal(import_PRINo.Text.Trim())))
            {
                Master.DisplayError("Caller Id and PRI No should be Numeric");
                return;
            }
            // The range is inclusive; prefix T, suffix empty, from 1 to 3 produces T1, T2 and T3,
            // and a From above To runs no iterations and reports 0.
            for (int i = FunctionClassObj.StringToInt(Trunk_From.Text.Trim()); i <= FunctionClassObj.StringToInt(Trunk_To.Text.Trim()); i++)
            {
                string trunkno = prefix + i + sufix;

                // IF NOT EXISTS skips numbers already in Trunk_Master; the returned value is kept
                // to count the rows actually inserted.
                rtn = FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Trunk_No FROM Trunk_Master WHERE Trunk_No = '" + trunkno + "') INSERT INTO Trunk_Master (Trunk_No,Group_Id,Caller_Id,Pri_No) Values('" + trunkno + "','" + FunctionClassObj.StringToInt(importGroup_Id.SelectedValue) + "'," + (string.IsNullOrEmpty(import_CallerId.Text.Trim()) ? "NULL" : import_CallerId.Text.Trim()) + "," + (string.IsNullOrEmpty(import_PRINo.Text.Trim()) ? "NULL" : import_PRINo.Text.Trim()) + ")");

                //For Inserting into Side Table
                if (FunctionClassObj.ODBCExecuteScalar("SELECT Count(Trunk_No) FROM Trunk WHERE UPPER(Trunk_No) = '" + trunkno.ToUpper() + "'") == 0)
                {
                    FunctionClassObj.ODBCExecuteCommand("INSERT INTO Trunk(Trunk_No,Trunk_G,CallerId,Pri_No) Values('" + trunkno + "','" + importGroup_Id.SelectedItem.Text.Replace("'", "''") + "'," + (string.IsNullOrEmpty(import_CallerId.Text.Trim()) ? "''" : import_CallerId.Text.Trim()) + "," + (string.IsNullOrEmpty(import_PRINo.Text.Trim()) ? "0" : import_PRINo.Text.Trim()) + ")");
                }

                // cnt counts only the iterations where ExecuteCommand returned 1.
                if (rtn == 1)
                {
                    cnt++;
                }
            }
            Master.DisplayMessage(cnt + " Trunk(s) added successfully.");
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error : " + ex.Message);
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {

    }
    #endregion Bulk Import

    protected void BindExternalLinks()
    {
        // The group id is passed as an integer through StringToInt in the Id query value.
        ExternalLinkGroupName.NavigateUrl = "TrunkGroupMaster.aspx?Id=" + FunctionClassObj.StringToInt(Group_Id.SelectedValue);
    }
}
