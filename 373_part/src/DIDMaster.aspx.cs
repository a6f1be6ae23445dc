/*
 * Maintains DID_Master records on a one-record-at-a-time form. Page_Load sets the table and sort
 * column, restores the row position from a label, and on first load checks the user's add, edit
 * and delete rights before loading a row. Toolbar clicks send a command name to MyButtonClick, and
 * MyRefresh, overriding the base page, handles those same names: it inserts or updates rows with
 * SQL built from the form fields, then reloads through GetData and DisplayData. State survives
 * postbacks in labels: lblMode holds "Add", "Edit" or empty, lblCurrentPosition holds the row
 * number, and lblRowId and lblUniqueId hold the row's keys. A search tab fills a grid that can be
 * clicked through, printed or exported.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class DIDMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName and TableOrderBy also build the row_number queries in Save and searchRecords,
        // so every position on this page is counted in DID_No order.
        TableName = "DID_Master";
        TableOrderBy = "DID_No";

        // This runs on every request, so the position carried in the label is in place before any
        // handler or GetData uses it. The label must always hold an integer; when the table
        // empties, Delete resets it to "0".
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // The rights are written into lblAddRight, lblEditRight and lblDelRight, which the
            // handlers below compare with the text "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();
            // With no rows, the mode is left empty, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Page_Load runs before click handlers. MyRefresh calls this again after a command has
        // changed lblMode.
        ButtonEnableDisable(lblMode.Text);
    }

    #region MyRefresh
    /// <summary>
    /// Fills the form from row 0 of dtMain, the row GetData loaded for currentPosition. An empty
    /// table falls back to ClearData.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            // row_id is kept for Delete and for the timestamp check in SaveCheck. DID_Master_ID
            // goes to lblUniqueId below, the key used by UPDATE.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            // Each list is rebound before its value is selected, so the choices reflect the lookup
            // tables as they are now.
            FunctionClassObj.BindDropDown(ref Script_Id, "SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");
            FunctionClassObj.SelectValue(ref Script_Id, dtMain.Rows[0]["Script_Id"].ToString());
            FunctionClassObj.BindDropDown(ref Template_Id, "SELECT Template_Id,Template_Name FROM Template_Master ORDER BY Template_Name");
            FunctionClassObj.SelectValue(ref Template_Id, dtMain.Rows[0]["Template_Id"].ToString());
            FunctionClassObj.BindDropDown(ref EmailTemplate_Id, "SELECT Email_Template_Id,Template_Name FROM Email_Template ORDER BY Template_Name");
            FunctionClassObj.SelectValue(ref EmailTemplate_Id, dtMain.Rows[0]["EmailTemplate_Id"].ToString());
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            FunctionClassObj.BindDropDown(ref Account_Id, "SELECT Account_Id,Display_Name FROM Email_Accounts ORDER BY Display_Name");
            FunctionClassObj.SelectValue(ref Account_Id, dtMain.Rows[0]["Account_Id"].ToString());

            DID_No.Text = dtMain.Rows[0]["DID_No"].ToString();
            Mobile_No.Text = dtMain.Rows[0]["Mobile_No"].ToString();
            Email_Id.Text = dtMain.Rows[0]["Email_Id"].ToString();
            Desc.Text = dtMain.Rows[0]["Description"].ToString();
            DID_Customize_Url.Text = dtMain.Rows[0]["DID_Customize_Url"].ToString();
            DID_Name.Text = dtMain.Rows[0]["DID_Name"].ToString();
            lblUniqueId.Text = dtMain.Rows[0]["DID_Master_ID"].ToString();
        }
        else
        {
            ClearData();
        }
        // The links read the selected values, so they must be built after the lists are bound and
        // selected. On an empty table they use whatever item ClearData left selected.
        BindExternalLinks();
    }
    public override void ClearData()
    {
        FunctionClassObj.BindDropDown(ref Script_Id, "SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");
        FunctionClassObj.BindDropDown(ref Template_Id, "SELECT Template_Id,Template_Name FROM Template_Master ORDER BY Template_Name");
        FunctionClassObj.BindDropDown(ref EmailTemplate_Id, "SELECT Email_Template_Id,Template_Name FROM Email_Template ORDER BY Template_Name");
        FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
        FunctionClassObj.BindDropDown(ref Account_Id, "SELECT Account_Id,Display_Name FROM Email_Accounts ORDER BY Display_Name");
        // The chained assignment puts every dropdown on its first item.
        Script_Id.SelectedIndex = Template_Id.SelectedIndex = Group_Id.SelectedIndex = EmailTemplate_Id.SelectedIndex = Account_Id.SelectedIndex = 0;

        DID_Name.Text = Desc.Text = Mobile_No.Text = DID_No.Text = Email_Id.Text = DID_Customize_Url.Text = string.Empty;
    }

    public override void MyRefresh(string command)
    {
        // The cases match the command names sent by the toolbar click handlers below.
        switch (command)
        {
            case "Add":
                // A denied Add calls cancel() and returns early, so ButtonEnableDisable at the end
                // is skipped for this request.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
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
                // rowId must be set from the label before the base page performs the delete.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                // The form is not redisplayed before this line, so DID_No.Text still holds the
                // deleted record's number for the log.
                AddUserLog("DID Master : " + DID_No.Text + " Deleted.");
                DisplayMessage("Record deleted successfully!!");
                // If the delete emptied the table, the mode and both position labels are reset, so
                // Page_Load on the next request reads position 0.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    DisplayError("No record to delete.");
                }
                break;
            case "Save":
                // The right to check depends on the mode: "Add" checks the add right and any other
                // mode, including empty, checks the edit right. So with an empty mode the edit
                // right is tested before the return below.
                if ((lblMode.Text == "Add" ? lblAddRight.Text : lblEditRight.Text) == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // An empty mode means no record is loaded and none is being added, so there is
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
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new row's
                    // identity comes back from this call and becomes lblUniqueId. DID_No,
                    // Mobile_No, the URL and DID_Name have quotes removed, while Email_Id and
                    // Description have them doubled. DID_Pwd starts as the DID number encrypted
                    // with EncryptByPassPhrase, and the checkbox is written as the text True or
                    // False.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName +
                        "(DID_No,Script_Id,Template_Id,EmailTemplate_Id,Mobile_No,Email_Id,Description,DID_Pwd," +
                        "Group_Id,Account_Id,DID_Customize_Url,isCustomizeURL,DID_Name) " +
                        "VALUES('" + DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Script_Id.SelectedValue) + "," +
                        FunctionClassObj.StringToInt(Template_Id.SelectedValue) + "," + FunctionClassObj.StringToInt(EmailTemplate_Id.SelectedValue) + ",'" +
                        Mobile_No.Text.Replace("'", "").Trim() + "','" + Email_Id.Text.Replace("'", "''") + "','" + Desc.Text.Trim().Replace("'", "''") +
                        "',EncryptByPassPhrase('PASSPHRASE_PLACEHOLDER','" + DID_No.Text.Trim().Replace("'", "''") + "'),'" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) +
                        "','" + FunctionClassObj.StringToInt(Account_Id.SelectedValue) + "','" + DID_Customize_Url.Text.Replace("'", "").Trim() + "','" +
                        isCustomizeURL.Checked + "','" + DID_Name.Text.Trim().Replace("'", "") + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("DID Master : " + DID_No.Text + " Added.");
                }
                else
                {
                    // The row is matched by lblUniqueId. DID_Pwd is not touched here; btnResetPswd
                    // is the only other place that sets it.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET DID_No = '" + DID_No.Text.Replace("'", "").Trim() +
                    "',Script_Id = " + FunctionClassObj.StringToInt(Script_Id.SelectedValue) + ",Template_Id = " +
                    FunctionClassObj.StringToInt(Template_Id.SelectedValue) + ",EmailTemplate_Id = " + FunctionClassObj.StringToInt(EmailTemplate_Id.SelectedValue) +
                    ",Mobile_No ='" + Mobile_No.Text.Trim().Replace("'", "''") + "',Email_Id = '" + Email_Id.Text.Replace("'", "''").Trim() +
                    "',Description ='" + Desc.Text.Trim().Replace("'", "''") + "',Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.SelectedValue) +
                    "',Account_Id = '" + FunctionClassObj.StringToInt(Account_Id.SelectedValue) + "',DID_Customize_Url = '" + DID_Customize_Url.Text.Replace("'", "").Trim() +
                    "',isCustomizeURL = '" + isCustomizeURL.Checked + "',DID_NAME='" +
                    DID_Name.Text.Trim().Replace("'", "") + "' WHERE DID_Master_Id = " + lblUniqueId.Text.Trim());
                    AddUserLog("DID Master : " + DID_No.Text + " Edited.");
                }
                DisplayMessage("Record saved sucessfully!!");
                // Finds the saved row's place in DID_No order so the form stays on it. For
                // example, with DID numbers 100, 200 and 300, saving 200 gives row_no 2, and
                // GetData then loads that position.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " +
                TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" +
                DID_No.Text.Trim().Replace("'", "") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save, the mode becomes Edit whether it was Add or Edit, so every toolbar
                // button is enabled.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel only restores the mode; the shown fields are whatever the base page
                // leaves.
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
                // The navigation cases do not move the position themselves. They copy
                // currentPosition, as it stands when MyRefresh runs, into the label so the next
                // request's Page_Load restores it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Next":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Previous":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Checks run before a save. A false result stops Save after an error has been shown.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            // In Edit mode only, CheckTimeStamp on the loaded row_id must pass; otherwise another
            // user is taken to have changed or removed the row since it was loaded.
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        // The custom URL is required only when isCustomizeURL is checked.
        if (isCustomizeURL.Checked)
        {
            if (string.IsNullOrEmpty(DID_Customize_Url.Text))
            {
                DisplayError("DID customize Url required.");
                DID_Customize_Url.Focus();
                return false;
            }
        }
        return true;
    }
    #endregion MyRefresh

    #region Pagenavigation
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
    /// "Add" enables only Save and Cancel. "Edit" enables every button. Any other mode, including
    /// empty, enables only Add.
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
    #endregion Pagenavigation

    #region Searching
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second search value is validated only while a second search column is chosen.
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
    /// Tab 1 is the search tab. Clearing txtSearch makes searchRecords add no WHERE clause, so
    /// opening the tab lists every row.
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
    /// Each ddSearch value is a one-character type prefix followed by a column name. Substring(1)
    /// strips the prefix, and a prefix of "n" marks a column that needs a numeric search value; for
    /// instance, "nGroup_Id" yields Group_Id and forces a number check.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string visiblecols = string.Empty;
            int Count = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (visiblecols == string.Empty)
                        visiblecols = ddSearch.Items[i].Value.Substring(1);
                    else
                        visiblecols = visiblecols + ", " + ddSearch.Items[i].Value.Substring(1);
                    Count = Count + 1;
                }
            }
            string searchQuery;
            // row_number is computed inside the subquery, before any filter. So SrNo is each row's
            // position in the whole table, the same position GetData and Save use, not its
            // position in the result. The WHERE is applied outside the subquery, so the filter
            // columns are the listed columns.
            searchQuery = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + visiblecols + " FROM " + TableName + " LEFT JOIN PBXGroup_Master ON PBXGroup_Master.Group_Id = DID_Master.Group_Id) " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                searchQuery = searchQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // On a failed numeric check, the current record is reloaded and the method returns
                // without running the search.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // "Start With" gives LIKE 'x%', "End With" gives LIKE '%x' and "Like" gives LIKE
                // '%x%'. Any other value is inserted as the operator itself; for example, "=" with
                // text 5 gives "col= '5'".
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    searchQuery = searchQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    searchQuery = searchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    searchQuery = searchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    searchQuery = searchQuery + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // The second condition is only added inside the first one's branch, so it has
                // effect only when the first search text and column are set. RadioButtonList1
                // supplies the word that joins the two conditions.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    searchQuery = searchQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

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
                        searchQuery = searchQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        searchQuery = searchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        searchQuery = searchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        searchQuery = searchQuery + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(searchQuery);
            // With no match, the position is left unchanged. Otherwise the first result's SrNo
            // becomes the current position and the grid shows every match.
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
            // In both cases the form is reloaded at the chosen position and the search tab stays
            // active.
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

    /// <summary>
    /// Cell 1 holds the row's SrNo, its whole-table position, so GetData can load it directly
    /// before the view returns to the form tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    #endregion Searching

    #region Printing
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering, so the printed HTML leaves it out. The HTML is
        // passed through Session["PrintMe"] to the client script PrintOpen().
        dgvSearchGrid.Columns[0].Visible = false;
        var sw = new StringWriter();
        var htw = new HtmlTextWriter(sw);
        dgvSearchGrid.RenderControl(htw);
        Session["PrintMe"] = sw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden for the export as well, then ExportData sends the grid as an Excel
        // file.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        // The same column is hidden before the Word export.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "BranchMaster.doc", "Word");
    }

    //Set Global Settings for all the Error Messages
    public void DisplayError(string error)
    {
        Master.DisplayError(error);
    }

    //Set Global Settings for all the normal messages
    public override void DisplayMessage(string message)
    {
        Master.DisplayMessage(message);
    }
    #endregion Printing

    protected void btnResetPswd_Click(object sender, EventArgs e)
    {
        // A reset needs the edit right and a non-empty DID number.
        if (lblEditRight.Text == "False")
        {
            DisplayError("Access Denied.");
            return;
        }
        if (DID_No.Text.Trim() == "")
        {
            Master.DisplayMessage("DID No cant be left blank.");
            return;
        }
        // The password is set back to the DID number encrypted with the passphrase, the same value
        // an insert stores. Rows are matched by the DID_No currently in the text box, not by
        // lblUniqueId, and every row with that number is updated.
        FunctionClassObj.ExecuteCommand("UPDATE DID_Master SET DID_Pwd = ENCRYPTBYPASSPHRASE('PASSPHRASE_PLACEHOLDER','" + DID_No.Text.Trim().Replace("'", "''") + "') WHERE DID_No = '" + DID_No.Text.Trim().Replace("'", "''") + "'");
        Master.DisplayMessage("Password reset sucessfully!!");
        AddUserLog("Password Reset " + DID_No.Text);
    }

    /// <summary>
    /// Each link opens the related master page with the id selected in its dropdown, passed through
    /// StringToInt.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkGroupName.NavigateUrl = "PBXGroupMaster.aspx?Id=" + FunctionClassObj.StringToInt(Group_Id.SelectedValue);
        ExternalLinkScriptName.NavigateUrl = "ScriptMaster.aspx?Id=" + FunctionClassObj.StringToInt(Script_Id.SelectedValue);
        ExternalLinkEmailAccount.NavigateUrl = "EmailAccounts.aspx?Id=" + FunctionClassObj.StringToInt(Account_Id.SelectedValue);
        ExternalLinkEmailTemplate.NavigateUrl = "EmailTemplate.aspx?Id=" + FunctionClassObj.StringToInt(EmailTemplate_Id.SelectedValue);
        ExternalLinkSMSTemplate.NavigateUrl = "TemplateMaster.aspx?Id=" + FunctionClassObj.StringToInt(Template_Id.SelectedValue);
    }
}
