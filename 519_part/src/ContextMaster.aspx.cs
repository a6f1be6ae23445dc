/*
 * Maintains Context_Master records through a one-record form with add, edit, delete and
 * first/previous/next/last navigation, plus a search tab whose grid can be printed or exported to
 * Excel or Word. Page_Load sets the table name and sort column and restores the position from
 * lblCurrentPosition. That label, lblMode, lblRowId and the three rights labels carry state
 * between postbacks. Toolbar clicks pass a command name to the inherited MyButtonClick, and
 * MyRefresh handles those same command names and then resets the buttons. Whenever the position
 * changes, GetData reloads dtMain and DisplayData copies its first row into the form, or clears
 * the form when dtMain is empty.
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

public partial class ContextMaster : MyDataPage
{
    /// <summary>
    /// Hides the inherited Master with a typed cast so DisplayMessage, DisplayError and
    /// registerpostback can be called directly; the cast throws InvalidCastException if the page
    /// runs under another master type.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, before any GetData call; the Save and search SQL below also build
        // on these two values.
        TableName = "Context_Master";
        TableOrderBy = "Context_Name";

        // Read back on every postback; the label must hold an integer, since Convert.ToInt32
        // throws FormatException on an empty or non-numeric string.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (IsPostBack == false)
        {
            // Rights are looked up only on first load; the labels are passed by ref so the call
            // can fill them, and later postbacks compare them with "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Lists only active processes whose Pid appears in the session's UserProcessId list,
            // which is inserted as-is into the IN clause.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");

            // First-load selection: a numeric Id loads by Context_Id, a non-numeric Id such as
            // "abc" falls back to the default load, and without Id a Name value loads by
            // Context_Name.
            if (Request.QueryString["Id"] != null)
            {
                int contextId;
                if (int.TryParse(Request.QueryString["Id"].ToString(), out contextId))
                {
                    GetData("Context_Id", contextId.ToString());
                }
                else
                {
                    GetData();
                }
            }
            else if (Request.QueryString["Name"] != null)
            {
                GetData("Context_Name", Request.QueryString["Name"].ToString());
            }
            else
            {
                GetData();
            }
            DisplayData();
            // With no rows there is nothing to edit, so mode is cleared and ButtonEnableDisable
            // leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // Registered with the master page on every request, not only on first load.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        ButtonEnableDisable(lblMode.Text);
    }

    #region Methods
    /// <summary>
    /// Uses only row 0 of dtMain; Context_Desc is also copied to lblContextOld, and row_id goes to
    /// lblRowId, which SaveCheck and Delete convert to int.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblContextId.Text = dtMain.Rows[0]["Context_Id"].ToString();
            Context_Name.Text = dtMain.Rows[0]["Context_Name"].ToString();
            Context_Desc.Text = lblContextOld.Text = dtMain.Rows[0]["Context_Desc"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            FunctionClassObj.SelectValue(ref ddlProcessName, dtMain.Rows[0]["PID"].ToString());
        }
        else
        {
            ClearData();
        }
    }
    public override void ClearData()
    {
        ddlProcessName.SelectedIndex = -1;
        lblContextId.Text = lblContextOld.Text = Context_Name.Text = Context_Desc.Text = string.Empty;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            // Add only switches the mode; nothing is inserted until Save. A denied Add calls
            // cancel() and returns early, skipping ButtonEnableDisable at the end.
            case "Add": if (lblAddRight.Text == "False")
                { Master.DisplayMessage("Access Denied."); cancel(); return; }
                lblMode.Text = "Add";
                Context_Name.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied."); return;
                }
                // rowId is set from the label before the base delete is invoked.
                rowId = Convert.ToInt32(lblRowId.Text);
                
                // Delete is refused while any Admin_Extention_Master row has this context name;
                // single quotes are stripped from the name for this lookup.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Context = '" + Context_Name.Text.Trim().Replace("'", "") + "'") > 0)
                { Master.DisplayError("Delete all Extention No linked to " + Context_Name.Text.Trim() + " Context First."); return; }

                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!"); AddUserLog("Computer Name : " + Context_Name.Text + " Deleted.");
                // If the delete leaves dtMain empty, mode and labels go back to the empty state,
                // so the next request reads position 0.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete.");
                }
                break;
            case "Save":
                // Save does nothing outside Add or Edit mode, and stops if SaveCheck fails.
                if (lblMode.Text == "")
                    return;
                if (SaveCheck() == false)
                    return;
                if (lblMode.Text == "Add")
                {
                    // Insert and identity lookup run as one batch; SCOPE_IDENTITY returns the new
                    // Context_Id, kept in lblContextId for the position query below.
                    lblContextId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Context_Name,Context_Desc,PID) Values('" + Context_Name.Text.Trim().Replace("'", "") + "','" + Context_Desc.Text.Trim().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + "');SELECT SCOPE_IDENTITY()");
                    AddUserLog("Context Name : " + Context_Name.Text + " Added.");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Context_Name = '" + Context_Name.Text.Trim().Replace("'", "''") + "', Context_Desc = '" + Context_Desc.Text.Trim().Replace("'", "''") + "',PID='" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + "' WHERE Context_Id = " + lblContextId.Text);
                    AddUserLog("Context Name : " + Context_Name.Text + " Saved.");
                }
                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved record's 1-based rank in Context_Name order: saving "Beta" among
                // Alpha, Beta and Gamma gives 2, so the reload shows that record.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Context_Id = '" + lblContextId.Text + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                // After either insert or update the mode becomes Edit and dtMain is reloaded at
                // the new position.
                GetData(); DisplayData();
                break;
            case "Cancel":
                // Cancel changes only the mode, based on whether dtMain has rows; the form fields
                // are not reloaded here.
                if (dtMain.Rows.Count > 0) lblMode.Text = "Edit";
                else lblMode.Text = "";
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // This case does not move currentPosition; it only writes it to the label so the
                // next postback restores it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
            default:
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Checks run in order: in Edit mode the row's timestamp must still match, then name, then
    /// description must be unique among other rows. The first failure shows its message and returns
    /// false.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }

        if (FunctionClassObj.CheckExisting(TableName, "Context_Name = '" + Context_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Context Name already Exists.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Context_Desc = '" + Context_Desc.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Context already Exists.");
            return false;
        }
        
        return true;
    }
    #endregion

    #region Control Events
    /// <summary>
    /// Each toolbar button sends a fixed command string that must match a case in MyRefresh
    /// exactly.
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
    #endregion

    /// <summary>
    /// Add enables only Save and Cancel; Edit enables all eight buttons; any other mode, including
    /// empty, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add": imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled =imgBtnFirst.Enabled= false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                break;
            case "Edit": imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                break;
            default: imgBtnAdd.Enabled = true;
                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled= false;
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
        // The second criterion's validator is on only while a second search field is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Opening the search tab (index 1) clears the first search text, so searchRecords lists
        // every record.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each search option value is a one-character type code followed by a column name: for
    /// "nContext_Id", Substring(1) gives Context_Id and the code "n" demands numeric input.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strFields = string.Empty;
            // Every non-placeholder option becomes a selected column, so the grid shows all
            // searchable columns whatever the criteria.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strFields == string.Empty)
                        strFields = ddSearch.Items[i].Value.Substring(1);
                    else
                        strFields = strFields + ", " + ddSearch.Items[i].Value.Substring(1);
                }
            }

            // SrNo is numbered over the whole table in TableOrderBy order before any WHERE filter,
            // so a match keeps the same number as its navigation position.
            string strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + strFields + " FROM " + TableName + ") " + TableName + "";
            // Filtering applies only when text is entered and a field is chosen; the second
            // criterion is added only inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSql = strSql + " WHERE " + ddSearch.SelectedValue.Substring(1);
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
                // Start With, End With and Like become LIKE patterns; any other operator is
                // appended literally, so "=" with "abc" gives WHERE Context_Name= 'abc'.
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
                    // RadioButtonList1's value is placed between the two conditions as the joining
                    // keyword.
                    strSql = strSql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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

            dtTemp = FunctionClassObj.GetData(strSql);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // On a match the position moves to the first result's SrNo and mode becomes Edit;
                // with no match the previous position is kept.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // The form reloads at the chosen position and the search tab stays active.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any exception, including a bad generated query, is shown as an error message.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cells[1] is read as the row's SrNo, so choosing a row moves the form to that
            // position and returns to tab 0.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {

        // Column 0 is hidden so it does not appear in the rendered output.
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter wr = new System.IO.StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(wr);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered grid HTML is stored in Session["PrintMe"], and the client function
        // PrintOpen is registered to run after the response.
        Session["PrintMe"] = wr.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides column 0 before the grid is passed to the inherited ExportData with a file name
        // and format.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }

}
