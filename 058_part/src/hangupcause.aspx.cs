/*
 * Edits the HangupCause_Master table one record at a time and also offers a search tab with print
 * and export. The toolbar handlers send a command name to the inherited MyButtonClick, and
 * MyRefresh acts on those names. Page state lives in hidden labels: lblMode, lblRowId,
 * lblCurrentPosition and the rights labels. Each Page_Load reads lblCurrentPosition back into
 * currentPosition, and the first request also loads and shows the record. The search builds SQL
 * from the dropdown choices and fills dgvSearchGrid; choosing a grid row sets the position and
 * goes back to the edit tab.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Implements IRequiresSessionState because the page reads Session["UserId"] and writes
/// Session["PrintMe"].
/// </summary>
public class HangupCause : MyDataPage, System.Web.SessionState.IRequiresSessionState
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
    /// <summary>
    /// Keeps the code as it was loaded, so the UPDATE can still find the row after the user edits
    /// HangupCause_Code.
    /// </summary>
    protected Label HangupCauseCodeOld;
    protected TextBox HangupCause_Code;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox Hangup_Cause;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox Hangup_Cause_Desc;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    /// <summary>
    /// Must always hold integer text, because Page_Load converts it with Convert.ToInt32 on every
    /// request.
    /// </summary>
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    /// <summary>
    /// Holds "Add", "Edit" or an empty string, and this value decides which buttons are enabled and
    /// whether Save does anything.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// The three rights labels are compared only to the text "False", so any other text counts as
    /// granted.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    /// <summary>
    /// Uses an "as" cast, so this is null if the current profile is not a DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return HttpContext.Current.Profile as System.Web.Profile.DefaultProfile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return HttpContext.Current.ApplicationInstance as ASP.global_asax; }
    }

    /// <summary>
    /// Uses an "as" cast, so it is null under any other master page type, and every Master.Display
    /// call would then throw.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return base.Master as Administrator_MasterPage; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "HangupCause_Master";
        TableOrderBy = "Hangup_Cause";
        // Runs before the IsPostBack check, so every request, including navigation and save,
        // starts from the position kept in the label.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // Rights are looked up only on the first request and stored in the labels, and later
            // postbacks read them from there.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            GetData();
            DisplayData();
            // With an empty table the mode is cleared, so ButtonEnableDisable leaves only Add
            // enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        // Adds the first Company_Setup name to the title on every request, postbacks included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs on every request so the buttons match the mode. MyRefresh runs it again after a
        // command changes the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows only row 0 of dtMain, and stores its row_id for the delete and timestamp checks.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            Hangup_Cause.Text = dtMain.Rows[0]["Hangup_Cause"].ToString();
            HangupCause_Code.Text = HangupCauseCodeOld.Text = dtMain.Rows[0]["HangupCause_Code"].ToString();
            Hangup_Cause_Desc.Text = dtMain.Rows[0]["Hangup_Cause_Desc"].ToString();
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Clears only the text fields; lblRowId and lblCurrentPosition keep their old values.
    /// </summary>
    public override void ClearData()
    {
        Hangup_Cause_Desc.Text = Hangup_Cause.Text = HangupCause_Code.Text = HangupCauseCodeOld.Text = string.Empty;
    }

    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // When Add is denied, it calls cancel and returns before the closing
                // ButtonEnableDisable, so the buttons stay as Page_Load set them.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                Hangup_Cause.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from the label before the base delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("Hangup Cause " + Hangup_Cause.Text + " Deleted.");
                // When the last row has been deleted, the mode, row id and position are reset so
                // only Add stays available.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;

            case "Save":
                // Save does nothing in the empty mode, that is, when no record is shown and Add
                // was not chosen.
                if (lblMode.Text == "")
                    return;

                if (!SaveCheck())
                    return;

                if (lblMode.Text == "Add")
                {
                    // The code goes through StringToInt and is quoted as text; single quotes in
                    // the name and description are doubled.
                    FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + "(HangupCause_Code,Hangup_Cause,Hangup_Cause_Desc) Values('" + FunctionClassObj.StringToInt(HangupCause_Code.Text.Trim()) + "','" + Hangup_Cause.Text.Trim().Replace("'", "''") + "','" + Hangup_Cause_Desc.Text.Trim().Replace("'", "''") + "')");
                    AddUserLog("Hangup Cause " + Hangup_Cause.Text + " Added.");
                }
                else
                {
                    // Edit rights are checked here only on update; Add rights were already checked
                    // when Add mode was entered.
                    if (lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // Matches on HangupCauseCodeOld rather than the new code, so changing a
                    // record's code still updates that same row.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET HangupCause_Code = '" + FunctionClassObj.StringToInt(HangupCause_Code.Text.Trim()) + "',Hangup_Cause = '" + Hangup_Cause.Text.Trim().Replace("'", "''") + "',Hangup_Cause_Desc='" + Hangup_Cause_Desc.Text.Trim().Replace("'", "''") + "' WHERE HangupCause_Code = '" + HangupCauseCodeOld.Text + "'");
                    AddUserLog("Hangup Cause " + Hangup_Cause.Text + " Saved.");
                }

                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved row's 1-based place in Hangup_Cause order; for names Busy, No
                // Answer, Rejected, saving No Answer gives 2. SaveCheck keeps names unique, so one
                // row matches.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Hangup_Cause.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After a successful save, whether Add or Edit, the page stays in Edit mode on the
                // saved record.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;

            case "Cancel":
                // Cancel returns to Edit when records exist, otherwise to no mode.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "";
                break;

            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Copies currentPosition, as it stands when this runs, into the label so the next
                // Page_Load restores it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Checks in order: the timestamp, in Edit mode only, then code uniqueness, then name
    /// uniqueness. The first failure shows its message and returns false.
    /// </summary>
    private bool SaveCheck()
    {
        // In Add mode this is the row id of the record shown last; it is passed with the mode to
        // CheckExisting.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        else if (FunctionClassObj.CheckExisting(TableName, "HangupCause_Code = '" + HangupCause_Code.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Hangup Cause Code already Exists");
            HangupCause_Code.Focus();
            return false;
        }
        else if (FunctionClassObj.CheckExisting(TableName, "Hangup_Cause = '" + Hangup_Cause.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Hangup Cause already Exists");
            Hangup_Cause.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each toolbar handler only passes its command name on to MyButtonClick.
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
    /// Add enables only Save and Cancel; Edit enables every button; any other mode enables only
    /// Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled =false;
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

    /// <summary>
    /// The second search value is required only while a second search field is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    /// <summary>
    /// Tab index 1 is the search tab; clearing txtSearch makes the search list every row.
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
    /// Each dropdown value is a one-letter type prefix followed by a column name;
    /// "nHangupCause_Code" gives column HangupCause_Code and a numeric check.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string selFields = string.Empty, strSql = string.Empty;
            int selFieldsCnt = 0, ctr;

            // The column list is built from every dropdown item except "--Select--", not just the
            // selected one.
            for (ctr = 0; ctr < ddSearch.Items.Count; ctr++)
            {
                if (ddSearch.Items[ctr].Value != "--Select--")
                {
                    if (selFields == string.Empty)
                        selFields = ddSearch.Items[ctr].Value.Substring(1);
                    else
                        selFields = selFields + ", " + ddSearch.Items[ctr].Value.Substring(1);
                    selFieldsCnt++;
                }
            }

            // SrNo is numbered over the whole table by TableOrderBy before any filter, so a
            // match's SrNo equals its navigation position.
            strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + selFields + " FROM " + TableName + ") " + TableName;

            // A filter is added only when both a field and a value are given; the second condition
            // is considered only inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSql = strSql + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A non-numeric value for a numeric column reloads the current record and stops
                // without searching.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // Start With, End With and Like become LIKE patterns. Any other operator value is
                // inserted as is, so "=" gives = 'x'. Single quotes are removed here, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                    strSql = strSql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strSql = strSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's selected value is placed as text between the first and
                    // second conditions.
                    strSql = strSql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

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
                        strSql = strSql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strSql = strSql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }

            dtTemp = FunctionClassObj.GetData(strSql);

            // When nothing matches, the grid is not rebound and the position stays as it was.
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // Moves the edit view to the first match and puts the page in Edit mode.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";

                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }

            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays active after every search, including one with no results.
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Reads the second cell as the position, so the grid layout must put SrNo there.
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

    /// <summary>
    /// Hides column 0, renders the grid to HTML, stores it in Session["PrintMe"] and then calls the
    /// client function PrintOpen.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// The Excel and Word exports hide column 0 the same way before passing the grid to ExportData.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "ExtentionMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "ExtentionMaster.doc", "Word");
    }
}
