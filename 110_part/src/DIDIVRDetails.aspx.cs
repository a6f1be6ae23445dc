/*
 * Runs a single-record maintenance screen for the DIDIVR_Details table, with a search tab and
 * print and export of the search results. Page_Load sets the table and ordering column, then
 * restores the record position from a label so it survives postbacks. The toolbar buttons all go
 * through MyButtonClick, which reaches MyRefresh. MyRefresh applies access rights and writes or
 * deletes records with SQL built from the form fields. lblMode ("", "Add" or "Edit") is state
 * shared by MyRefresh, SaveCheck and ButtonEnableDisable. searchRecords fills the grid and
 * re-selects a record by its row number in DIDIVR_Id order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class DIDIVRDetails : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // These are set on every request, including postbacks, because the click handlers run
        // after Page_Load and build their SQL from TableName and TableOrderBy.
        TableName = "DIDIVR_Details";
        TableOrderBy = "DIDIVR_Id";
        // The position lives in lblCurrentPosition between requests, so it is read back before any
        // handler or GetData call uses currentPosition.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // The page file name, the page name and the session user id are passed, and the three
            // right labels are filled by reference; later checks compare their text with "False".
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();

            // With no record to show, the mode is cleared so that only Add is enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // The company name is appended on each load, postbacks included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows the first row of dtMain, so dtMain is expected to hold the current record in row 0.
    /// When it is empty the fields are blanked.
    /// </summary>
    public override void DisplayData()
    {
       
        if (dtMain.Rows.Count > 0)
        {
            // Two keys are kept: row_id goes to lblRowId for the timestamp check in SaveCheck, and
            // DIDIVR_Id goes to lblUniqueId for the DELETE and UPDATE WHERE clauses.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            DID_No.Text = dtMain.Rows[0]["DID_No"].ToString();
            IVR_Options.Text = dtMain.Rows[0]["IVR_Options"].ToString();
            IVR_Desc.Text = dtMain.Rows[0]["IVR_Desc"].ToString();
            Remarks.Text = dtMain.Rows[0]["DIDIVR_Remarks"].ToString();
            lblUniqueId.Text = dtMain.Rows[0]["DIDIVR_Id"].ToString();

        }
        else
        {
            ClearData();
        }
    }    

    public override void ClearData()
    {
        // lblRowId is not cleared here; the Delete branch resets it itself when no rows remain.
        DID_No.Text = IVR_Options.Text = IVR_Desc.Text = lblUniqueId.Text = Remarks.Text = string.Empty;
        
    }
    

    /// <summary>
    /// Dispatches toolbar commands; every branch that finishes without an early return ends by
    /// refreshing the button states for the resulting mode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the literal text "False" blocks the action; any other text in the rights
                // label lets it proceed.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    // cancel() is called before returning so the page does not stay in Add mode
                    // after the rights check fails.
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                DID_No.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                rowId = Convert.ToInt32(lblRowId.Text);
                // The row is removed by DIDIVR_Id from lblUniqueId; the base class handles the
                // "Delete" refresh afterwards, and dtMain is checked once it returns.
                FunctionClassObj.ExecuteCommand("DELETE " + TableName + " WHERE " + TableOrderBy + " = " + lblUniqueId.Text); 
                base.MyRefresh("Delete");
                AddUserLog("DID IVR Details : " + DID_No.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                
                // When the last record is gone, the mode, row id and position are reset so that
                // later Convert.ToInt32 calls on the labels still get "0".
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
               
                break;

            case "Save":
                // Save checks the edit right in both Add and Edit mode.
                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }

                // An empty mode means no record is loaded and no Add is pending, so there is
                // nothing to save.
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
                    // SCOPE_IDENTITY() returns the identity created by this INSERT, and that id is
                    // stored in lblUniqueId so the position lookup below can find the new row.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + 
                            "(DID_No,IVR_Options,IVR_Desc,DIDIVR_Remarks) " +
                            "VALUES('" + DID_No.Text.Trim().Replace("'", "''") + "','" + IVR_Options.Text.Trim().Replace("'", "''") + "','" + IVR_Desc.Text.Trim().Replace("'", "") + "','" + Remarks.Text.Trim().Replace("'", "") + "');" +
                            "SELECT SCOPE_IDENTITY()");
                    AddUserLog("DID_No : " + DID_No.Text + " Added.");
                }
                else
                {
                    // In Edit mode the record identified by lblUniqueId is updated in place; the
                    // timestamp check in SaveCheck has already passed.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET " +
                                                        "DID_No = '" + DID_No.Text.Trim().Replace("'", "") + "'" +
                                                        ",IVR_Options = '" + IVR_Options.Text.Trim().Replace("'", "") + "'" +
                                                        ",IVR_Desc = '" + IVR_Desc.Text.Trim().Replace("'", "") + "'" +
                                                        ",DIDIVR_Remarks='" + Remarks.Text.Trim().Replace("'", "") + "'" +
                                                        " WHERE " + TableOrderBy + " = " + lblUniqueId.Text.Trim());
                    AddUserLog("DID_No : " + DID_No.Text + " Edited.");
                }

                DisplayMessage("Record saved sucessfully!!");

                // Finds the saved record's 1-based position in DIDIVR_Id order. For example, with
                // ids 3, 7 and 9, saving id 7 gives row_no 2, and the form then reloads that
                // record in Edit mode.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM " +
                                   "(SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " +
                                   TableOrderBy + " = '" + lblUniqueId.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;

            case "Cancel":

                // Cancel falls back to Edit while records exist, and otherwise to the empty mode.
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
                // Only the label is updated here. currentPosition must already hold the new
                // position when this branch runs, so the next postback restores it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false and shows an error when the Edit record has changed since it was loaded, or
    /// when another record already has the same DID_No and IVR_Options pair. The mode and rowId are
    /// passed so the existence check can tell Add from Edit.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "DID_No='" + DID_No.Text.Replace("'", "").Trim() + "' AND IVR_Options='" + IVR_Options.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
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
    /// including the empty one, allows only Add.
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
        // The second search value is required only when a second search field is chosen.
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
        // Tab 1 is the search tab; clearing txtSearch makes searchRecords skip the WHERE clause
        // and list every record.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a query over the chosen columns with a SrNo row number in TableOrderBy order, so each
    /// grid row's SrNo matches the position used for navigation. Any exception is shown as an error
    /// message.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string Fields = string.Empty;
            int NoOfFields = 0;

            // Each ddSearch item value is a one-character type flag followed by a column name. For
            // example, "nDID_No" selects column DID_No and marks it numeric; every item except the
            // placeholder becomes a selected column.
            for (int SrNo = 0; SrNo < ddSearch.Items.Count; SrNo++)
            {
                if (ddSearch.Items[SrNo].Value != "--Select--")
                {
                    if (Fields == string.Empty)
                    {
                        Fields = ddSearch.Items[SrNo].Value.Substring(1);
                    }
                    else
                    {
                        Fields = Fields + ", " + ddSearch.Items[SrNo].Value.Substring(1);
                    }
                    ++NoOfFields;
                }
            }

            string strSql;
            
            // Filtering happens in the outer query, so SrNo stays the position in the full table
            // and is not renumbered within the matches.
            strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + Fields + " FROM " + TableName + ") " + TableName;

            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSql += " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A leading "n" means the column is numeric, so a non-decimal value stops the
                // search and reloads the current record.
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
                    // Any other operator value, such as "=", is inserted as-is between the column
                    // and the quoted value.
                    strSql += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The selected value of RadioButtonList1 is placed between the first and
                    // second conditions as the joining keyword.
                    strSql += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        strSql += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(strSql);            

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match becomes the current record, and the grid is bound to all
                // matches.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // When nothing matches, lblCurrentPosition keeps its old value, so the previously
            // shown record is reloaded.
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
            // The record position is read from the second cell of the clicked row, and the view
            // switches back to the detail tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden so it does not appear in the printed or exported output.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter sw = new System.IO.StringWriter();
        HtmlTextWriter hw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(hw);       
        // The rendered grid HTML is stored in the session under PrintMe for the client-side
        // PrintOpen() to use.
        Session["PrintMe"] = sw.ToString();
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
    /// Forwards to the master page, which shows every error for this page.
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
