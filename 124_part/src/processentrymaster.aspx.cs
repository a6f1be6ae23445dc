/*
 * Keeps records in Entry_Master, each tied to a Process row, together with two lists of field
 * names stored in Entry_Details under Entry_Type 'Master' and 'Log'. Page_Load sets the table
 * name, order and row query, then GetData and DisplayData show the current record. DisplayData
 * loads that record's detail rows into two DataTables held in Session, which back gvDetails1
 * (Master) and gvDetails (Log). Every grid handler follows the same order: copy the grid back into
 * its session table with UpdateDtWithGridView, change the table, store it again, then rebind.
 * Buttons pass command names to the inherited MyButtonClick, and MyRefresh handles the same names;
 * its Save branch writes only what the active tab shows (0 header, 1 Master fields, 2 Log fields),
 * while tab 3 holds the search grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using AjaxControlToolkit;

public partial class ProcessEntryMaster : MyDataPage
{
    /// <summary>
    /// Log-type detail rows of the current entry, bound to gvDetails. The page object is rebuilt on
    /// every request, so this field is reloaded from Session["dtLog"] before each use and written
    /// back after each change.
    /// </summary>
    DataTable dtLog;
    /// <summary>
    /// Master-type detail rows of the current entry, bound to gvDetails1 and kept in
    /// Session["dtMaster"] across postbacks in the same way as dtLog.
    /// </summary>
    DataTable dtMaster;

    /// <summary>
    /// Runs on every request; only the block inside !IsPostBack is limited to the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Entry_Master";
        TableOrderBy = "Entry_Id";
        // Limits records to processes that are active and listed in the comma-separated ids in
        // Session["UserProcessId"]. row_id is the time_stamp converted to int, later kept in
        // lblRowId for the edit and delete checks. row_no is the 1-based position in Entry_Id
        // order; lblCurrentPosition stores this position and the search grid's SrNo must match it.
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where Pid IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))";

        // The record position lives in the label between postbacks, so it is read back before any
        // navigation or save logic uses currentPosition. The label must hold an integer or
        // Convert.ToInt32 throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // Writes the user's add, edit and delete rights for this page into three labels.
            // MyRefresh compares those labels against the string "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Fills the process dropdown with the same active-and-permitted process filter that
            // TableQuery uses.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            GetData();
            DisplayData();
            // With no records the mode stays blank, so ButtonEnableDisable's default branch leaves
            // only Add enabled.
            if (dtMain.Rows.Count <= 0) lblMode.Text = string.Empty;
        }
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // The Excel and Word export buttons are registered with the master page on every request,
        // not only on the first load.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Runs last so the buttons always match whatever mode the steps above left in lblMode.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows the record from row 0 of dtMain and reloads both detail lists from the database,
    /// replacing any unsaved grid edits held in Session.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblEntryId.Text = dtMain.Rows[0]["Entry_Id"].ToString();
                txtEntryName.Text = dtMain.Rows[0]["Entry_Name"].ToString();
                ddlProcessName.SelectedValue = dtMain.Rows[0]["Pid"].ToString();
                // Kept so that SaveCheck and Delete can pass this record's row_id as rowId on a
                // later postback.
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                // All detail rows are read in one query and then split by Entry_Type into the two
                // grid tables.
                dtTemp = FunctionClassObj.GetData("SELECT * FROM Entry_Details WHERE Entry_Id = " + lblEntryId.Text);

                dtLog = FunctionClassObj.FilterRecords(dtTemp, "Entry_Type = 'Log'");
                // Stored so that later postbacks, grid edits and Save work on this same table.
                Session["dtLog"]=dtLog;
                FillGrid(ref gvDetails, dtLog);

                dtMaster = FunctionClassObj.FilterRecords(dtTemp, "Entry_Type = 'Master'");
                Session["dtMaster"]=dtMaster;
                FillGrid(ref gvDetails1, dtMaster);
            }
            else
            {
                // With no current record, the form and both grids are reset to an empty state.
                ClearData();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Empties the header fields and rebuilds both detail tables with no rows.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            txtEntryName.Text = lblEntryId.Text = string.Empty;
            // Expects the process dropdown to contain an item whose value is "--Select--".
            ddlProcessName.SelectedValue = "--Select--";

            // Querying Entry_Id = -1 gives tables with the Entry_Details columns, which the grids,
            // NewRow and the Field_Name lookups need even when no detail exists.
            dtTemp = FunctionClassObj.GetData("SELECT * FROM Entry_Details WHERE Entry_Id = -1");

            dtLog = FunctionClassObj.FilterRecords(dtTemp, "Entry_Type = 'Log'");
            Session["dtLog"]=dtLog;
            FillGrid(ref gvDetails, dtLog);

            dtMaster = FunctionClassObj.FilterRecords(dtTemp, "Entry_Type = 'Master'");
            Session["dtMaster"]=dtMaster;
            FillGrid(ref gvDetails1, dtMaster);
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
    }

    /// <summary>
    /// Handles the command names sent from the button handlers. Each branch checks rights or mode
    /// first, then changes data and sets lblMode. Errors inside the branches are shown as messages,
    /// and the button state is refreshed afterwards in every case.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case "Add":
                    // Any rights value other than the exact string "False" is treated as allowed.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    lblMode.Text = "Add";
                    ddlProcessName.Focus();
                    break;

                case "Delete":
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    // Only the detail rows are deleted here. The header delete is left to
                    // base.MyRefresh, which receives the rowId taken from lblRowId.
                    FunctionClassObj.ExecuteCommand("DELETE Entry_Details WHERE Entry_Id  = " + lblEntryId.Text);
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("Process Entry Master " + txtEntryName.Text + " Deleted.");
                    // Once the last record is gone, the mode, row id and position are reset so
                    // that Page_Load and the navigation start from an empty state.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = string.Empty;
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete.");
                    }
                    break;

                case "Save":
                    // With a blank mode there is neither a loaded record nor a pending add, so
                    // Save does nothing.
                    if (lblMode.Text == string.Empty) return;
                    if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // The detail tabs need lblEntryId to exist, so a new entry must first be saved
                    // from tab 0, where the insert returns its id.
                    if (lblMode.Text == "Add" && TabContainer1.ActiveTabIndex != 0)
                    {
                        Master.DisplayError("Please save the Entry Name first.");
                        return;
                    }
                    if (!SaveCheck()) return;

                    if (TabContainer1.ActiveTabIndex == 0)
                    {
                        if (lblMode.Text == "Add")
                        {
                            // Inserts the header and reads SCOPE_IDENTITY() in the same batch, so
                            // lblEntryId gets the new Entry_Id. Single quotes in the name are
                            // doubled, so a name containing one quote is stored with one quote.
                            lblEntryId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Entry_Name,Pid) VALUES('" + txtEntryName.Text.Trim().Replace("'", "''") + "'," + ddlProcessName.SelectedValue + ");SELECT SCOPE_IDENTITY()");
                            AddUserLog("Process Entry Master " + txtEntryName.Text + " Added.");
                        }
                        else
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Entry_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "',Pid = " + ddlProcessName.SelectedValue + " WHERE  Entry_Id = " + lblEntryId.Text);
                            AddUserLog("Process Entry Master " + txtEntryName.Text + " Saved.");
                        }
                    }

                    // Replaces the whole Master list for this entry: existing Master rows are
                    // deleted and every usable row of the session table is inserted again, in
                    // table order.
                    if (TabContainer1.ActiveTabIndex == 1 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Entry_Details WHERE Entry_Id = " + lblEntryId.Text + " AND Entry_Type = 'Master'");
                        dtMaster = (DataTable)Session["dtMaster"];
                        for (int i = 0; i < dtMaster.Rows.Count; i++)
                        {
                            // Skips rows whose column-1 value is "--Select--" or empty. An empty
                            // row is the placeholder that FillGrid adds to an empty table.
                            if (dtMaster.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtMaster.Rows[i][1].ToString()))
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO Entry_Details(Entry_Id,Field_Name,Entry_Type) VALUES(" + lblEntryId.Text + ",'" + dtMaster.Rows[i][1].ToString().Replace("'", "''") + "','Master')");
                            }
                        }
                    }

                    // Does the same replacement as the Master tab, but for the Log list.
                    if (TabContainer1.ActiveTabIndex == 2 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Entry_Details WHERE Entry_Id = " + lblEntryId.Text + " AND Entry_Type = 'log'");
                        dtLog = (DataTable)Session["dtLog"];
                        for (int i = 0; i < dtLog.Rows.Count; i++)
                        {
                            if (dtLog.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtLog.Rows[i][1].ToString()))
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO Entry_Details(Entry_Id,Field_Name,Entry_Type) VALUES(" + lblEntryId.Text + ",'" + dtLog.Rows[i][1].ToString().Replace("'", "''") + "','Log')");
                            }
                        }
                    }

                    Master.DisplayMessage("Record saved sucessfully!!");
                    // Finds the saved record's position by its Entry_Name, which the tab-0 check
                    // keeps unique. The reload then shows that record in Edit mode.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (" + TableQuery + ") AS " + TableName + " WHERE Entry_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    break;

                case "Cancel":
                    // Cancel only restores the mode; the fields are not reloaded here.
                    if (dtMain.Rows.Count > 0) lblMode.Text = "Edit";
                    else lblMode.Text = string.Empty;
                    break;

                case "First":
                case "Next":
                case "Previous":
                case "Last":
                    // Writes the position into the label so the next Page_Load reads it back into
                    // currentPosition.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        // Runs after both success and a caught error, and also after every break. The early
        // returns in Add, Delete and Save skip it.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates only the active tab. Tab 0 checks for a unique name and, in Edit mode, the time
    /// stamp; tabs 1 and 2 check for repeated field names. Returns false after showing a message.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (TabContainer1.ActiveTabIndex == 0)
        {
            // CheckExisting receives the mode and the current rowId along with the name filter.
            if (FunctionClassObj.CheckExisting(TableName, "Entry_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
            {
                Master.DisplayError("Entry Name already Exists");
                txtEntryName.Focus();
                return false;
            }
            // In Edit mode, CheckTimeStamp is given the row_id captured when the record was
            // displayed; a false result stops the save with the edited/deleted message.
            if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }

        if (TabContainer1.ActiveTabIndex == 1)
        {
            dtMaster = (DataTable)Session["dtMaster"];
            // Compares each row with every later row. For example, with A, B, A, the pair i=0 and
            // j=2 matches and the message is "A Already Exists at Position 1". The comparison is
            // exact text, so two blank rows also count as duplicates.
            for (int i = 0; i < dtMaster.Rows.Count; i++)
            {
                string fieldToCheck = dtMaster.Rows[i]["Field_Name"].ToString();
                for (int j = i + 1; j < dtMaster.Rows.Count; j++)
                {
                    if (fieldToCheck == dtMaster.Rows[j]["Field_Name"].ToString())
                    {
                        Master.DisplayError(fieldToCheck + " Already Exists at Position " + (i+1));
                        return false;
                    }
                }
            }
        }

        if (TabContainer1.ActiveTabIndex == 2)
        {
            dtLog = (DataTable)Session["dtLog"];
            // Same pairwise check as the Master tab, applied to the Log rows.
            for (int i = 0; i < dtLog.Rows.Count; i++)
            {
                string fieldToCheck = dtLog.Rows[i]["Field_Name"].ToString();
                for (int j = i + 1; j < dtLog.Rows.Count; j++)
                {
                    if (fieldToCheck == dtLog.Rows[j]["Field_Name"].ToString())
                    {
                        Master.DisplayError(fieldToCheck + " Already Exists at Position " + (i+1));
                        return false;
                    }
                }
            }
        }

        return true;
    }

    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Save reads the session tables, so both grids are copied into them first; otherwise
        // dropdown choices made since the last postback would be lost.
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);
        Session["dtLog"]=dtLog;

        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);
        Session["dtMaster"]=dtMaster;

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
        // The second search condition's validator is enabled only when a second field is chosen.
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
        // Opening the search tab clears the search text, so searchRecords adds no WHERE clause and
        // lists every permitted record.
        if(TabContainer1.ActiveTabIndex == 3)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds and runs a search over Entry_Master joined with Process, binds the result to
    /// dgvSearchGrid, and moves the form to the first match. Each ddSearch value starts with a
    /// one-letter type flag ("n" means numeric), and the rest is the column expression.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string selField = string.Empty, mainQry;
            int fieldCounter = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (selField == string.Empty)
                    {
                        // Selects every field listed in ddSearch. For example, the values
                        // "sEntry_Name" and "nEntry_Id" give "Entry_Name, Entry_Id".
                        selField = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        selField = selField + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    fieldCounter = fieldCounter + 1;
                }
            }

            // SrNo is numbered with the same ORDER BY and process filter as TableQuery, so the
            // grid uses it as the record position.
            mainQry = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo," + selField + " FROM " + TableName + " JOIN Process ON " + TableName + ".Pid = Process.Pid AND " + TableName + ".Pid IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))) AS " + TableName;

            // A condition is added only when both a search field and search text are given; the
            // second condition is considered only inside this block.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                mainQry = mainQry + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // For a numeric field, non-numeric text stops the search and redisplays the record
                // at the unchanged position.
                if(ddSearch.SelectedValue.Substring(0,1) == "n")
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
                    // Single quotes are removed from search text rather than doubled.
                    mainQry = mainQry + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    mainQry = mainQry + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    mainQry = mainQry + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    // Any other operator value is inserted as raw SQL between the column and the
                    // quoted text. For example, "=" with 5 gives "Entry_Id= '5' ".
                    mainQry = mainQry + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // RadioButtonList1's selected value joins the second condition to the first.
                    mainQry = mainQry + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                    {
                        if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            // On the second condition's numeric failure, focus goes to the first
                            // search box.
                            txtSearch.Focus();
                            return;
                        }
                    }
                    
                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        mainQry = mainQry + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        mainQry = mainQry + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        mainQry = mainQry + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        mainQry = mainQry + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            
            dtTemp = FunctionClassObj.GetData(mainQry);

            // With no match the position is kept; otherwise the first match's SrNo becomes the
            // current position and the mode becomes Edit.
            if (dtTemp.Rows.Count == 0) Master.DisplayError("No Record Found.");
            else
            {
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
            }

            dgvSearchGrid.DataSource = dtTemp;
            dgvSearchGrid.DataBind();
            
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            // The search tab stays active after the form behind it reloads.
            TabContainer1.ActiveTabIndex = 3;
        }
        catch (Exception e1)
        {
            Master.DisplayError(e1.Message);
        }
    }

    /// <summary>
    /// Clicking Edit on a search row takes its position from cell 1 and opens that record on tab 0.
    /// Cell 0 is the column hidden before printing and export.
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
    /// Add mode allows only Save and Cancel. Edit mode allows every button. Any other mode,
    /// including blank, allows only Add.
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
        // The first grid column is hidden so it is left out of the printed HTML.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stw = new StringWriter();
        HtmlTextWriter htextw = new HtmlTextWriter(stw);
        dgvSearchGrid.RenderControl(htextw);
        // Stores the rendered grid in Session["PrintMe"], then registers the client function
        // PrintOpen() to run.
        Session["PrintMe"]=stw.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.doc", "Word");
    }

    /// <summary>
    /// Binds a table to a grid. A null table leaves the grid as it was. An empty table gets one
    /// blank row added to the table object itself, so a session table passed in keeps that row.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvPara.DataSource = paraDt;
                gvPara.DataBind();
            }
            else
            {
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();

                // Merges the placeholder row's cells into one spanning cell. For example, 3 cells
                // become one cell with ColumnSpan 3 that reads "No Field Added.".
                int TotalColumns = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }

    /// <summary>
    /// Appends a Log row. The grid is synced first so existing selections survive; the new row
    /// starts with Field_Name "0".
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);

        DataRow dtRowNew = dtLog.NewRow();
        dtRowNew["Field_Name"] = "0";
        dtLog.Rows.Add(dtRowNew);

        Session["dtLog"]=dtLog;
        FillGrid(ref gvDetails, dtLog);
    }

    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);

        DataRow dtRowNew = dtMaster.NewRow();
        dtRowNew["Field_Name"] = "0";
        dtMaster.Rows.Add(dtRowNew);

        Session["dtMaster"]=dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }

    /// <summary>
    /// For each data row, fills the Field_Name dropdown from Process_Log for the chosen process and
    /// selects the value stored at the same index in dtLog. Every bind of gvDetails happens after
    /// dtLog is set in the same request.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)(e.Row.FindControl("Field_Name"));
            if (ddl != null)
            {
                FunctionClassObj.BindDropDown(ref ddl, "SELECT Field_Name,Field_Name FieldName FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Field_Name");
                ddl.SelectedValue = dtLog.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
        }
    }

    /// <summary>
    /// Does not switch the grid into edit mode; it inserts a new row at the clicked index. For
    /// example, with A, B, clicking row 1 gives A, new, B.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);
        Session["dtLog"]=dtLog;

        DataRow dtRowNew = dtLog.NewRow();
        dtRowNew["Field_Name"] = "0";
        dtLog.Rows.InsertAt(dtRowNew, e.NewEditIndex);

        Session["dtLog"]=dtLog;
        FillGrid(ref gvDetails, dtLog);

    }

    /// <summary>
    /// Syncs first so that e.RowIndex refers to the current contents, then removes that row and
    /// commits the table's changes.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);

        dtLog.Rows.RemoveAt(e.RowIndex);
        dtLog.AcceptChanges();

        Session["dtLog"]=dtLog;
        FillGrid(ref gvDetails, dtLog);
    }

    /// <summary>
    /// Same per-row binding as gvDetails_RowDataBound, but reads Process_Master and dtMaster.
    /// </summary>
    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)(e.Row.FindControl("Field_Name"));
            if (ddl != null)
            {
                FunctionClassObj.BindDropDown(ref ddl, "SELECT Field_Name,Field_Name FieldName FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Field_Name");
                ddl.SelectedValue = dtMaster.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
        }
    }

    /// <summary>
    /// Removes a Master row by index after syncing, in the same way as gvDetails_RowDeleting.
    /// </summary>
    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);

        dtMaster.Rows.RemoveAt(e.RowIndex);
        dtMaster.AcceptChanges();

        Session["dtMaster"]=dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }

    /// <summary>
    /// Inserts a new Master row at the clicked index instead of entering edit mode, mirroring
    /// gvDetails_RowEditing.
    /// </summary>
    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);
        Session["dtMaster"]=dtMaster;

        DataRow dtRowNew = dtMaster.NewRow();
        dtRowNew["Field_Name"] = "0";
        dtMaster.Rows.InsertAt(dtRowNew, e.NewEditIndex);

        Session["dtMaster"]=dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }
}
