/*
 * Maintains Briefing_Master records (a name, an HTML script, a process and an active flag),
 * limited to the processes listed in Session["UserProcessId"]. Page_Load sets the base page's
 * table, ordering and query, restores the current position, and on first load checks rights, fills
 * the process list and loads either the record named by the Id query string or the default data.
 * The toolbar handlers pass command strings that match the cases of the MyRefresh override, and
 * ButtonEnableDisable then sets the buttons from the mode. Hidden labels carry the mode, row id,
 * position and rights across postbacks. The search tab builds a filtered query for the grid, and
 * the grid's Edit command jumps back to the chosen record.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

/// <summary>
/// The methods below set the shared base fields (currentPosition, rowId, dtMain, TableName) before
/// calling GetData and DisplayData, so the order of those assignments matters.
/// </summary>
public class BriefingMaster : MyDataPage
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
    protected DropDownList ProcessMasterList;
    protected CheckBox IsActive;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender23;
    protected TextBox BriefingName;
    protected RequiredFieldValidator RequiredFieldValidator1;
    /// <summary>
    /// Holds the Briefing_Id of the shown record. After an Add it receives the SCOPE_IDENTITY
    /// result, and the UPDATE and BriefingLog both read it.
    /// </summary>
    protected Label lblScriptId;
    protected EO.Web.Editor txtScript;
    protected EO.Web.ColorPicker ColorPicker1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    protected ImageButton printButton;
    protected ImageButton printExcel;
    protected ImageButton printWord;
    protected DataGrid dgvSearchGrid;
    /// <summary>
    /// Must always contain an integer, because Page_Load converts it on every request; that is why
    /// it is reset to "0" when the last record is deleted.
    /// </summary>
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    /// <summary>
    /// Holds "", "Add" or "Edit". An empty value means no record is loaded, so Save is ignored and
    /// only Add is enabled.
    /// </summary>
    protected Label lblMode;
    /// <summary>
    /// These three rights labels are filled through ref by IsAuthenticatedUser, and MyRefresh
    /// treats the text "False" as denied.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel2;
    protected UpdateProgress UpdateProgress1;

    /// <summary>
    /// Casts the base master page, so this page only works under Administrator_MasterPage.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Briefing_Master";
        TableOrderBy = "Briefing_Name";
        // row_id exposes time_stamp as an int for the concurrency check in SaveCheck, and row_no
        // is the 1-based position ordered by Briefing_Name. The session value is pasted as an IN
        // list, e.g. "3,7" gives IN (3,7).
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no" +
            " from " + TableName + " where Process_id IN (" + Convert.ToString(Session["UserProcessId"]) + ")";
        // Runs before any click handler on a postback, so handlers start from the position saved
        // in the label.
        this.currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

        if (!Page.IsPostBack)
        {
            // Rights are checked only on the first request. The results stay in the labels for
            // later postbacks.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]),
                ref lblAddRight, ref lblEditRight, ref lblDelRight);


            FunctionClassObj.BindDropDown(ref ProcessMasterList, "SELECT Pid,Process_Name FROM Process WHERE PID  IN(" + Session["UserProcessId"].ToString() + ") ORDER BY Process_Name");
            int briefingId;
            // The Id is used only if it parses as an integer; otherwise the default data load
            // runs.
            if (Request.QueryString["Id"] != null && int.TryParse(Request.QueryString["Id"].ToString(), out briefingId))
            {
                GetData("Briefing_Id", briefingId.ToString());
            }
            else
            {
                GetData();
            }
            DisplayData();
            // With no rows the mode is cleared, so only Add stays enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs on every request, so the buttons follow lblMode even when no handler fires.
        // MyRefresh calls it again after changing the mode.
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Shows only the first row of dtMain. The script is stored HTML-encoded, so it is decoded here
    /// to mirror the HtmlEncode used on save.
    /// </summary>
    public override void DisplayData()
    {
        //Display
        if (dtMain.Rows.Count > 0)
        {
            lblScriptId.Text = dtMain.Rows[0]["Briefing_Id"].ToString();
            BriefingName.Text = dtMain.Rows[0]["Briefing_Name"].ToString();
            txtScript.Html = Server.HtmlDecode(dtMain.Rows[0]["Briefing_Script"].ToString());
            FunctionClassObj.SelectValue(ref ProcessMasterList, dtMain.Rows[0]["Process_id"].ToString());
            IsActive.Checked = FunctionClassObj.StringToBoolean(dtMain.Rows[0]["IsActive"].ToString());
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }
    /// <summary>
    /// Leaves IsActive, lblScriptId and lblRowId unchanged.
    /// </summary>
    public override void ClearData()
    {
        txtScript.Html = BriefingName.Text = string.Empty;
        ProcessMasterList.SelectedIndex = -1;
    }
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // A denied Add calls cancel() and returns before the mode or buttons change.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                BriefingName.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is set from the shown record's row_id just before the base Delete
                // handling.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record deleted sucessfully!!");
                AddUserLog("Briefing " + BriefingName.Text + " Deleted");
                // When nothing is left, the labels are reset to safe numeric values and the mode
                // is cleared.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No more record to delete.");
                }
                break;
            case "Save":
                if (lblMode.Text == "")
                { return; }
                //Check and Save
                if (!SaveCheck())
                { return; }

                if (lblMode.Text == "Add")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the new id comes
                    // back as the scalar result. Apostrophes are doubled, and IsActive.Checked is
                    // written as 'True' or 'False', which SQL Server converts to bit.
                    lblScriptId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Briefing_Name,Briefing_Script,Process_id,IsActive) VALUES(N'" + BriefingName.Text.Trim().Replace("'", "''") + "',"
                      + "N'" + Server.HtmlEncode(txtScript.Html.ToString()).Replace("'", "''") + "','" + ProcessMasterList.SelectedValue + "','"
                    + IsActive.Checked + "') ;SELECT SCOPE_IDENTITY()");
                    AddUserLog("Briefing " + BriefingName.Text + " Added");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Briefing_Name = '" + BriefingName.Text.Trim().Replace("'", "''") + "',"
                        + "Briefing_Script=N'" + Server.HtmlEncode(txtScript.Html.ToString()).Replace("'", "''") + "',Process_id='" + ProcessMasterList.SelectedValue + "',"
                        + "IsActive='" + IsActive.Checked + "' WHERE Briefing_Id = " + lblScriptId.Text);
                    AddUserLog("Briefing " + BriefingName.Text + " Saved");
                }
                // Runs while lblMode is still "Add" or "Edit", so the log records the action, not
                // the "Edit" set a few lines later.
                BriefingLog();
                Master.DisplayMessage("Record saved sucessfully");
                // Finds the saved row's position by name, which SaveCheck keeps unique. For
                // example, with names A, B and C, saving B gives position 2.
                this.currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " +
                        TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName +
                        " WHERE Briefing_Name = '" + BriefingName.Text.Trim().Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                // Reloads at the new position so the form shows the stored values.
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit if records exist, otherwise to the empty mode.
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
                // Copies the shared position into the label so the next Page_Load starts from it.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    private void BroadCastMessage()
    {


    }
    /// <summary>
    /// In Edit mode, CheckTimeStamp compares the row_id read at display time with the table. A
    /// mismatch means another user changed or deleted the row, and the save stops. CheckExisting
    /// then rejects a duplicate Briefing_Name, and it is given the mode and rowId so it can tell
    /// the record being edited apart from a real duplicate.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        if (FunctionClassObj.CheckExisting(TableName, " Briefing_Name = '" + BriefingName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Briefing Name already Exists.");
            return false;
        }
        return true;
    }


    #region  Events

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
        // The second value is only required once a second column is chosen.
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
        // Opening the search tab (index 1) clears the first filter, so the search lists every row
        // for the user's processes.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Each ddSearch item value is a one-character type flag followed by a column name.
    /// Substring(1) gives the column, and a leading "n" marks a numeric column, e.g. "nX" selects
    /// column X and requires a numeric value. The select list is built from all items except
    /// "--Select--".
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string query = string.Empty;
            int nos = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (query == string.Empty)
                    { query = ddSearch.Items[i].Value.Substring(1); }
                    else
                    { query = query + ", " + ddSearch.Items[i].Value.Substring(1); }
                    nos++;
                }
            }

            // SrNo uses the same Briefing_Name ordering and process filter as row_no in
            // TableQuery, so a SrNo can be used directly as the form position.
            query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy
                   + ") SrNo, " + query + " FROM " + TableName
                   + " WHERE Process_Id IN  (" + Convert.ToString(Session["UserProcessId"]) + ")) " + TableName;

            // Filtering happens only if both a column and a text are given. The second condition
            // is only added inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                query = query + " WHERE " + ddSearch.SelectedValue.Substring(1);

                if ((ddSearch.SelectedValue.Substring(0, 1) == "n") && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    // On a bad numeric value the current record is reloaded before returning, so
                    // the form is not left empty.
                    this.currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // The three named operators become LIKE patterns, e.g. "Start With" and abc give
                // LIKE 'abc%'. Any other operator value is inserted as written, e.g. "=" gives =
                // 'abc'. Apostrophes are removed from the text, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    query = query + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    query = query + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio button value is inserted as written between the two conditions.
                    query = query + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if ((ddSearch1.SelectedValue.Substring(0, 1) == "n") && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        this.currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }

                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        query = query + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        query = query + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(query);
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the position, so the form shows the first hit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // If nothing was found, the label still holds the earlier position, and that record is
            // reloaded.
            this.currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            // Any failure while building or running the query is shown as the exception message.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Reads SrNo from the second grid cell, so the grid's column order must keep SrNo
            // there.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            this.currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    /// <summary>
    /// There are three states: Add allows only Save and Cancel, Edit enables everything, and any
    /// other mode leaves only Add enabled.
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
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Hides the first grid column before rendering. The rendered HTML goes into
        // Session["PrintMe"], and the client-side PrintOpen() is then called.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        // The grid is exported with the first column hidden, as in print, under the given file
        // name and format.
        ExportData(dgvSearchGrid, "ComputerMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ComputerMaster.doc", "Word");
    }

    #endregion

    /// <summary>
    /// Must run after lblScriptId holds the saved id. It inserts a Briefing_User_Log row with the
    /// id, name, user, the mode as Status and the encoded script, then calls sp_Briefing in the
    /// same batch. The name has its apostrophes removed here, unlike the doubled apostrophes used
    /// when saving.
    /// </summary>
    public void BriefingLog()
    {
        FunctionClassObj.ExecuteCommand("INSERT INTO Briefing_User_Log(Briefing_Id,Briefing_Name,User_Id,Status,Log_Date,PID,B_Script)VALUES("
          + lblScriptId.Text + ",N'" + BriefingName.Text.Trim().Replace("'", "") + "'," + Session["UserId"].ToString() + ",'" + lblMode.Text + "',GETDATE(),"
          + ProcessMasterList.SelectedValue + ",N'" + Server.HtmlEncode(txtScript.Html.ToString()).Replace("'", "''") + "') ; EXEC sp_Briefing " + "'User','" + lblMode.Text + "','" + Session["UserName"].ToString() + "',"
          + "'" + Session["UserId"].ToString() + "'," + ProcessMasterList.SelectedValue + "," + lblScriptId.Text);
    }
}
