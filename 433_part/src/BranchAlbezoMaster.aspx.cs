/*
 * Edits the Branch_Master table one record at a time through the MyDataPage base, with buttons for
 * add, save, cancel, delete and first/previous/next/last. Each button passes a command name to
 * MyButtonClick, and MyRefresh handles those same names. State between postbacks lives in labels:
 * lblMode, lblRowId, lblUniqueId, lblCurrentPosition and the three rights labels. Page_Load
 * restores the position, and on first load it checks rights, loads the record and shows it. A
 * search tab builds a row-numbered query from the dropdowns and fills a grid; picking a grid row
 * moves the form to that position, and the grid can be printed or exported.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.IO;
public partial class Admin_BranchAlbezoMaster : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every query on this page is built from these two values, so they must be set before
        // GetData or MyRefresh runs.
        TableName = "Branch_Master";
        TableOrderBy = "Branch_Name";


        // The position is read back from the label on every request, before GetData, because the
        // label is what carries it across postbacks. A non-numeric label text makes
        // Convert.ToInt32 throw here.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The rights check writes its results into the three labels by ref. Later code denies
            // an action only when a label reads exactly "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            GetData();
            DisplayData();
            // With no rows the mode is blanked, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // The company name is queried and appended to the title on every request, not just the
        // first.
        this.Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states are recomputed from lblMode on every load, so a mode set in an earlier
        // request still applies here.
        ButtonEnableDisable(lblMode.Text);

    }
    /// <summary>
    /// Casts base.Master to the admin master page; the cast throws if the page is given a different
    /// master.
    /// </summary>
    new public Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Shows only row 0 of dtMain. Callers in this file set currentPosition, then call GetData,
    /// then call this. row_id goes to lblRowId for the timestamp and delete checks; Branch_Id goes
    /// to lblUniqueId as the key for UPDATE and the Branch_User delete.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            txtAlbezoID.Text = dtMain.Rows[0]["Albezo_Id"].ToString();
            Branch_Name.Text = dtMain.Rows[0]["Branch_Name"].ToString();
            Contact_Person.Text = dtMain.Rows[0]["Contact_Person"].ToString();
            Branch_Address.Text = dtMain.Rows[0]["Branch_Address"].ToString();
            Branch_PhoneNo.Text = dtMain.Rows[0]["Branch_PhoneNo"].ToString();
            Branch_EmailId.Text = dtMain.Rows[0]["Branch_EmailId"].ToString();
            Branch_Remarks.Text = dtMain.Rows[0]["Branch_Remarks"].ToString();

            lblUniqueId.Text = dtMain.Rows[0]["Branch_Id"].ToString();
        }
        else
        {
            ClearData();
        }

    }

    /// <summary>
    /// Blanks the edit fields and lblUniqueId but leaves lblRowId and lblMode as they are.
    /// </summary>
    public override void ClearData()
    {
        txtAlbezoID.Text = "";
        Branch_Name.Text = Contact_Person.Text = Branch_Address.Text = Branch_PhoneNo.Text = string.Empty;
        Branch_EmailId.Text = Branch_Remarks.Text = lblUniqueId.Text = string.Empty;
    }

    /// <summary>
    /// Handles the command names sent by the button handlers, then always ends by resetting the
    /// button states from lblMode.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the exact text "False" denies; an empty or any other label value lets the
                // add go ahead.
                if (lblAddRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                Branch_Name.Focus();
                break;
            case "Delete":
                {
                    if (lblDelRight.Text == "False")
                    {
                        DisplayError("Access Denied.");
                        return;
                    }
                    // rowId is set from lblRowId before base.MyRefresh is called for the delete.
                    rowId = Convert.ToInt32(lblRowId.Text);

                    // Branch_User rows tied to this branch's Branch_Id are deleted before the base
                    // delete of the branch row itself.
                    FunctionClassObj.ExecuteCommand("DELETE Branch_User WHERE Branch_Id = " + lblUniqueId.Text);

                    base.MyRefresh(command);
                    AddUserLog("Branch : " + Branch_Name.Text + " Deleted.");
                    DisplayMessage("Record deleted successfully!!");

                    // If the table is now empty, all position labels are reset to "0" and the mode
                    // to blank. This error then follows the success message.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        DisplayError("No record to delete.");
                    }
                }
                break;
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    DisplayError("Access Denied.");
                    return;
                }
                // A blank mode means nothing is being added or edited, so Save does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }
                else if (!SaveCheck())
                {
                    return;
                }

                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the scalar
                    // returned is the new identity, which becomes lblUniqueId. Apostrophes are
                    // doubled in name and contact but removed elsewhere. For example, O'Neil is
                    // kept as O'Neil in Branch_Name but stored as ONeil in Branch_Address.
                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Albezo_Id,Branch_Name,Contact_Person," +
                            "Branch_Address,Branch_PhoneNo,Branch_EmailId,Branch_Remarks) VALUES('" + txtAlbezoID.Text.Trim().Replace("'", "") + "','" + Branch_Name.Text.Trim().Replace("'", "''") + "','" + Contact_Person.Text.Trim().Replace("'", "''") + "','" +
                            Branch_Address.Text.Trim().Replace("'", "") + "','" + Branch_PhoneNo.Text.Trim().Replace("'", "") + "','" + Branch_EmailId.Text.Trim().Replace("'", "") + "','" +
                            Branch_Remarks.Text.Trim().Replace("'", "") + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Branch : " + Branch_Name.Text + " Added.");
                }
                else
                {
                    // The update is keyed by lblUniqueId, the Branch_Id shown by DisplayData, not
                    // by the row_id used in SaveCheck.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Albezo_Id='" + txtAlbezoID.Text.Trim().Replace("'", "") + "',Branch_Name = '" + Branch_Name.Text.Trim().Replace("'", "''") +
                                                        "',Contact_Person = '" + Contact_Person.Text.Trim().Replace("'", "''") +
                             "',Branch_Address = '" + Branch_Address.Text.Trim().Replace("'", "") + "', Branch_PhoneNo = '" + Branch_PhoneNo.Text.Trim().Replace("'", "") +
                             "', Branch_EmailId = '" + Branch_EmailId.Text.Trim().Replace("'", "") + "',Branch_Remarks = '" + Branch_Remarks.Text.Trim().Replace("'", "") + "' WHERE Branch_Id = " +
                            lblUniqueId.Text.Trim());
                    AddUserLog("Branch : " + Branch_Name.Text + " Edited.");
                }
                DisplayMessage("Record saved sucessfully!!");

                // Finds the saved record's position by numbering all rows in Branch_Name order and
                // matching the name. With Alpha, Beta and Gamma, saving Beta gives row_no 2. This
                // depends on names being unique, which SaveCheck's CheckExisting call tests before
                // the save.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy +
                        ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Branch_Name.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a save the form switches to Edit and reloads at the new position, so the
                // saved record stays on screen.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit when there is a record to show, otherwise to the blank
                // mode where only Add is enabled.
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
                // The value in currentPosition at this point is written back to the label, so the
                // next request restores it in Page_Load.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false and shows an error if, in Edit mode, CheckTimeStamp fails for rowId, or if
    /// CheckExisting finds the trimmed Branch_Name. The mode and rowId are passed along to the
    /// existing-record check.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Branch_Name = '" + Branch_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }

    #region "Normal Button Click"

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
    /// <summary>
    /// Three states: Add enables only Save and Cancel, Edit enables every button, and any other
    /// mode, including blank, enables only Add.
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



    #region "Search Tab"

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The validator for the second criterion is active only when a second column is chosen.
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
    /// Opening the search tab (index 1) clears the search text first, so the search lists every
    /// row.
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
    /// Dropdown values hold a one-character type prefix followed by the column name. Substring(1)
    /// yields the column, and an "n" prefix marks a numeric column. For example, "nBranch_Id" gives
    /// column Branch_Id and requires a decimal value.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string columnNames = string.Empty;
            int count = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (columnNames == string.Empty)
                        columnNames = ddSearch.Items[i].Value.Substring(1);
                    else
                        columnNames = columnNames + ", " + ddSearch.Items[i].Value.Substring(1);

                    count = count + 1;
                }
            }
            // SrNo is numbered in the same TableOrderBy order that Save uses for row_no, so a SrNo
            // can be used directly as a form position.
            string qry = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columnNames + " FROM " + TableName + ") " + TableName + "";

            // A filter is added only when there is search text and a column is chosen; otherwise
            // every row is listed.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                qry += " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A non-decimal value for a numeric column stops the search and redisplays the
                // record at the current position.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // The three named options become LIKE patterns. Any other option value is written
                // as the operator itself, so "=" with text x adds = 'x'.
                if (Search_Opr1.SelectedValue == "Start With")
                    qry += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    qry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    qry += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    qry += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value is placed between the first and second conditions.
                    qry += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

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
                        qry += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        qry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        qry += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        qry += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }

            dtTemp = FunctionClassObj.GetData(qry);

            // On a match, the form moves to the first match's SrNo and switches to Edit. On no
            // match, the position is left as it was.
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
            // The search tab stays active so the grid remains visible after the form is reloaded.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception er)
        {
            // Any exception during the search, including a failed Convert of the position label,
            // is only shown as a message.
            Master.DisplayError(er.Message);
        }
    }

    /// <summary>
    /// The grid's second cell is read as the position, matching the SrNo column, and the form tab
    /// is shown again.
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
    #endregion

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering and is not made visible again in this
        // method.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        // The rendered grid HTML is kept in Session["PrintMe"], and the client script PrintOpen()
        // is run after the postback.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Like the print button, this hides the first grid column before passing the grid to
    /// ExportData with a file name and format.
    /// </summary>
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
    /// Sends errors through the master page so they appear where the master shows messages.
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
