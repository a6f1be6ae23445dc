/*
 * Maintains report definitions per process: each Process_Rule_Master row owns field rows in
 * Report_Details, which are edited in the gvDetails grid. Records are loaded and navigated through
 * TableName, TableOrderBy, currentPosition and GetData, MyRefresh handles each toolbar command,
 * and lblMode ("Add", "Edit" or empty) decides which buttons are enabled. Between postbacks the
 * field rows live as a DataTable in Session["Report_Details"]; each grid handler copies grid edits
 * into it, changes it, renumbers Order_No from 1, then stores and rebinds it. Saving deletes the
 * report's Report_Details rows and inserts the session rows again. A search tab lists reports of
 * the user's processes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ProcessRuleMaster : MyDataPage
{
    /// <summary>
    /// Runs on every request. The table name and sort column are set first because GetData and the
    /// navigation commands use them, and currentPosition is read back from lblCurrentPosition,
    /// which carries the record position from one postback to the next.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Process_Rule_Master";
        TableOrderBy = "Process_Id";
        // The label must always hold an integer; the code writes "0" into it when the last record
        // is deleted, so this conversion still succeeds afterwards.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // The rights check, dropdown binding and first load happen only on the initial request,
        // because the labels and the dropdown keep their contents across postbacks.
        if (!IsPostBack)
        {
            // The page file name, its name without extension and the user id are passed in; the
            // three right labels come back filled, and later handlers compare their text with
            // "False" to block Add, Edit and Delete.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only active processes whose Pid is in the session list are offered; the session
            // value is pasted into the IN clause as it is, so it has to be a comma-separated list
            // of ids.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            GetData();
            DisplayData();
            // With no master row there is nothing to edit, so the mode is emptied and
            // ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states follow the mode as it stands at load time; MyRefresh sets them again after
        // a command has changed the mode.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Shows the first row of dtMain: its Report_Id, Pid and row_id go to the labels and the
    /// dropdown, and that report's detail rows are loaded into the session working table and the
    /// grid. When dtMain is empty it falls back to ClearData. Errors are shown through the master
    /// page instead of being thrown, and BindExternalLinks runs in both cases.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblReportId.Text = dtMain.Rows[0]["Report_Id"].ToString();
                // Setting SelectedValue to a Pid that is not among the dropdown items throws and
                // lands in the catch below; this happens when the stored process is inactive or
                // not in the user's process list.
                ddlProcessName.SelectedValue = dtMain.Rows[0]["Pid"].ToString();
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                // lblReportId is placed straight into the query, so it must hold a number here.
                dtTemp = FunctionClassObj.GetData("SELECT * FROM Report_Details WHERE Report_Id = " + lblReportId.Text + " order BY Order_No");
                if (dtTemp.Rows.Count > 0)
                {
                    // Order_No is rewritten to 1..n in the loaded order, so stored gaps such as 2,
                    // 5, 9 become 1, 2, 3; lnkUpDownMaster_Click depends on Order_No matching each
                    // row's position plus one.
                    for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
                    {
                        dtTemp.Rows[ii]["Order_No"] = (ii + 1);
                    }
                }
                // This session table is the working copy that every grid handler edits and that
                // Save writes back.
                Session["Report_Details"] = dtTemp;
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();
            }
            else
            {
                ClearData();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
        BindExternalLinks();
    }
    //Function to Clear Data -------------------------------------
    public override void ClearData()
    {
        // Resets the form to a state with no record: the process dropdown goes back to
        // "--Select--" and the report id label is emptied. The Report_Id = -1 query is used to
        // obtain a table with the Report_Details columns, which becomes the empty working copy in
        // the session and the grid, so later handlers can still add rows to it.
        try
        {
            ddlProcessName.SelectedValue = "--Select--";
            lblReportId.Text = string.Empty;

            dtTemp = FunctionClassObj.GetData("SELECT * FROM Report_Details WHERE Report_Id = -1");
            Session["Report_Details"] = dtTemp;
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayMessage(ex.Message);
        }
        BindExternalLinks();
    }
    //Function to Run on Add,Save,Edit,Delete,First,Previous,Next,Last Button Click -------------------------------------
    public override void MyRefresh(string command)
    {
        // Called with the command name of the clicked toolbar button. Each case either stops early
        // with a message or updates the mode and labels; the ButtonEnableDisable call after the
        // try block then applies the new mode, but any return inside the try skips that call.
        try
        {
            int ii;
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
                    ddlProcessName.Focus();
                    break;

                case "Delete":
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // Detail rows are removed first, while lblReportId still holds the displayed
                    // report; rowId is loaded from lblRowId before base.MyRefresh runs with the
                    // same command.
                    FunctionClassObj.ExecuteCommand("DELETE Report_Details WHERE Report_Id  = " + lblReportId.Text);
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh(command);
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("PROCESS RULE " + ddlProcessName.SelectedItem.Text + " Deleted.");
                    // If no master rows are left, the labels are reset to an empty mode and
                    // position 0, so the next Page_Load can still parse them and only Add stays
                    // enabled.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No more record to delete.");
                    }
                    break;

                case "Save":
                    // Save needs a mode; in Add mode no right is checked here, because the Add
                    // command already checked it.
                    if (lblMode.Text == "") return;
                    if ((lblMode.Text == "Edit") && (lblEditRight.Text == "False"))
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    if (!SaveCheck()) return;

                    if (lblMode.Text == "Add")
                    {
                        AddUserLog("PROCESS RULE " + ddlProcessName.SelectedItem.Text + " Added.");
                    }
                    else
                    {
                        AddUserLog("PROCESS RULE " + ddlProcessName.SelectedItem.Text + " Saved.");
                    }

                    // Saving replaces the whole detail list: every Report_Details row of the
                    // report is deleted and each row of the session table is inserted again, so
                    // rows removed in the grid are simply not written back.
                    FunctionClassObj.ExecuteCommand("DELETE Report_Details WHERE Report_Id = " + lblReportId.Text);
                    dtTemp = (DataTable)Session["Report_Details"];
                    // Rows whose column at index 1 reads "0" are skipped; new rows start with
                    // Field_Name and Function_Name set to "0", the value of the "--Select--" item
                    // in the field dropdown.
                    for (ii = 0; ii < dtTemp.Rows.Count; ii++)
                    {
                        if (dtTemp.Rows[ii][1].ToString() != "0")
                        {
                            // Apostrophes are doubled only in Field_Formula, Display_Name and
                            // Criteria, so it's becomes it''s inside the literal. Field_Serial_No
                            // gets the loop index ii, counting from 0 and including skipped rows,
                            // while Order_No keeps the row's own value; the third row of the table
                            // gets serial 2 and, after renumbering, Order_No 3.
                            FunctionClassObj.ExecuteCommand("INSERT INTO Report_Details" +
                                                        "(Report_Id,Field_Name,Field_Formula,Field_Type,Function_Name,Display_Name,Order_By,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,group_By) VALUES(" +
                                                            lblReportId.Text + ",'" +
                                                            dtTemp.Rows[ii]["Field_Name"].ToString() + "','" +
                                                            dtTemp.Rows[ii]["Field_Formula"].ToString().Replace("'","''") + "','" +
                                                            dtTemp.Rows[ii]["Field_Type"].ToString() + "','" +
                                                            dtTemp.Rows[ii]["Function_Name"].ToString() + "','" +
                                                            dtTemp.Rows[ii]["Display_Name"].ToString().Replace("'","''") + "','" +
                                                            dtTemp.Rows[ii]["Order_By"].ToString() + "','" +
                                                            dtTemp.Rows[ii]["Criteria"].ToString().Replace("'","''") + "','" +
                                                            dtTemp.Rows[ii]["Visible_Field"].ToString() + "'," +
                                                            ii + "," + dtTemp.Rows[ii]["Order_No"].ToString() + ",'" +
                                                            dtTemp.Rows[ii]["Grand_Total"].ToString() + "','" +
                                                            dtTemp.Rows[ii]["Group_By"].ToString() + "')");
                        }
                    }
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // The position label is refreshed from currentPosition and the mode becomes
                    // Edit before reloading, so the saved record is shown again with the edit
                    // buttons enabled.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();
                    break;

                case "Cancel":
                    // Cancel returns to Edit if there are master rows to show, otherwise to the
                    // empty mode with only Add available.
                    if (dtMain.Rows.Count > 0) { lblMode.Text = "Edit"; } else { lblMode.Text = ""; }
                    break;

                case "First":
                case "Next":
                case "Previous":
                case "Last":
                    // For navigation only the position label is updated here from currentPosition,
                    // so the next Page_Load restores the same record.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any failure inside a command is shown with an "Error :" prefix; the mode label keeps
            // whatever value it had reached by then.
            Master.DisplayError("Error :" + ex.Message);
        }
        ButtonEnableDisable(lblMode.Text);
    }

    //Check whether any unique constraint fails
    private bool SaveCheck()
    {
        // Only Edit mode is checked: CheckTimeStamp on this table and the displayed row id must
        // succeed, otherwise the row was changed or removed by another user since it was loaded
        // and the save stops. In Add mode the method always returns true, but lblRowId still has
        // to hold an integer for the conversion.
        rowId = Convert.ToInt32(lblRowId.Text);

        if ((lblMode.Text == "Edit") && (!FunctionClassObj.CheckTimeStamp(TableName, rowId)))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        return true;
    }

    //Add Button ---------------------------------------------
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }

    //Save Button ---------------------------------------------
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Grid edits are copied into the session table and rebound before Save runs, because
        // MyRefresh reads the rows to insert from Session["Report_Details"] and not from the grid.
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Report_Details"] = dtTemp;
        MyButtonClick("Save");
    }

    //Cancel Button ---------------------------------------------
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Cancel");
    }

    //Delete Button ---------------------------------------------
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Delete");
    }

    //First Button ---------------------------------------------
    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("First");
    }

    //Previous Button ---------------------------------------------
    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Previous");
    }

    //Next Button ---------------------------------------------
    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Next");
    }

    //Last Button ---------------------------------------------
    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Last");
    }

    //Search Button -----------------------------------
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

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
    /// Opening tab index 2, the tab searchRecords shows its results on, clears the first search
    /// text and runs a search, which then applies no filter and lists every report of the user's
    /// active processes.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a query over Process_Rule_Master joined to Process, limited to active processes in
    /// the session list, with up to two optional conditions, and binds the result to dgvSearchGrid.
    /// It then moves to the first match, or keeps the current position when nothing matches, and
    /// reloads the record.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string SearchColumns = string.Empty;
            int SelecteditemsCount = 0;
            // Every ddSearch item other than "--Select--" becomes a selected column, whether or
            // not it is the chosen one. Item values carry a one-letter type prefix that
            // Substring(1) removes; a prefix of "n" marks a numeric column, so a value "nX" lists
            // column X and requires a numeric search value.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SearchColumns == string.Empty)
                        SearchColumns = ddSearch.Items[i].Value.Substring(1);
                    else
                        SearchColumns = SearchColumns + ", " + ddSearch.Items[i].Value.Substring(1);
                    SelecteditemsCount = SelecteditemsCount + 1;
                }
            }

            // The inner query numbers the rows by Process_Name and Report_Name as SrNo and is
            // wrapped and aliased with the table name, so the WHERE added below can refer to the
            // listed columns and to SrNo.
            string SearchQuery = "SELECT * FROM (SELECT row_number() OVER (ORDER BY Process_Name,Report_Name) SrNo, " + SearchColumns +
                                                " FROM " + TableName + " JOIN Process ON Process.Pid = " + TableName + ".Pid" +
                                                 " WHERE " + TableName + @".Pid IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" +
                                                 Convert.ToString(Session["UserProcessId"]) + "))) " + TableName;

            // The first condition applies only when both a column and a search text are given;
            // with either missing the full list is returned.
            if ((txtSearch.Text != string.Empty) && (ddSearch.SelectedValue != "--Select--"))
            {
                SearchQuery = SearchQuery + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A numeric column with a non-decimal value aborts the search, reloads the current
                // record and returns without running the query.
                if ((ddSearch.SelectedValue.Substring(0, 1) == "n") && (FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // Start With, End With and Like become LIKE patterns x%, %x and %x%; any other
                // operator value is placed as is, so "=" gives = 'x'. Apostrophes are removed from
                // the value rather than doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                    SearchQuery = SearchQuery + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    SearchQuery = SearchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    SearchQuery = SearchQuery + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    SearchQuery = SearchQuery + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                // The second condition is added only inside the first one, so it also needs the
                // first search text; RadioButtonList1 supplies the word that joins the two
                // conditions.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    SearchQuery = SearchQuery + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                    if ((ddSearch1.SelectedValue.Substring(0, 1) == "n") && (FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }

                    if (Search_Opr2.SelectedValue == "Start With")
                        SearchQuery = SearchQuery + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        SearchQuery = SearchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        SearchQuery = SearchQuery + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        SearchQuery = SearchQuery + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            // Results are ordered the same way as SrNo, so the first row carries the lowest SrNo
            // among the matches.
            dtTemp = FunctionClassObj.GetData(SearchQuery + " Order By Process_Name,Report_Name");
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position and the mode becomes Edit,
                // so the reload below shows that report.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // With no match the label is unchanged, so the reload shows the record that was
            // already current.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 2;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// The Edit command of a search row takes the text of cell 1 as the new position, reloads and
    /// returns to the first tab; that cell text must parse as an integer.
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
    /// Column 0 is hidden so the rendered table omits it; the grid's HTML is kept in
    /// Session["PrintMe"] and the browser is told to run PrintOpen(). The column stays hidden for
    /// the rest of this request.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }

    /// <summary>
    /// Exports the search grid without its first column; the Excel and Word buttons were registered
    /// with the master page in Page_Load.
    /// </summary>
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

    //Button Enable and Disable Function -----------------
    public void ButtonEnableDisable(string Mode)
    {
        // Add mode allows only Save and Cancel, Edit mode enables every button, and any other
        // value, including the empty mode, allows only Add.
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

    /// <summary>
    /// Appends a blank detail row at the end. Current grid edits are copied into the session table
    /// first so they survive the rebind. Field_Name and Function_Name "0" select "--Select--", and
    /// the defaults set Visible_Field true with no ordering, grouping or grand total.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dtrowTemp = dtTemp.NewRow();
        dtrowTemp["Field_Name"] = "0";
        dtrowTemp["Function_Name"] = "0";
        dtrowTemp["Field_Type"] = "";
        dtrowTemp["Order_By"] = false;
        dtrowTemp["Group_By"] = false;
        dtrowTemp["Visible_Field"] = true;
        dtrowTemp["Grand_Total"] = "";
        dtTemp.Rows.Add(dtrowTemp);
        // Renumbering after the add keeps Order_No equal to position plus one, so a fourth row
        // gets 4.
        for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
        {
            dtTemp.Rows[ii]["Order_No"] = (ii + 1);
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }

    /// <summary>
    /// Binds the table to gvDetails; for an empty table it adds one blank row so the grid renders a
    /// row, which is then replaced by a single cell spanning all columns with "No Field Added.".
    /// That blank row stays in the table passed in, and it is made with dtTemp.NewRow(), which
    /// works because every caller passes dtTemp itself. A null table leaves the grid unchanged.
    /// </summary>
    public void FillGrid(DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
            }
            else
            {
                paraDt.Rows.Add(dtTemp.NewRow());
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
                int TotalColumns = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }

    /// <summary>
    /// Runs for each grid row while gvDetails binds and fills that row's controls from the session
    /// table at the same index, so the grid must always be bound to the same table that is stored
    /// in the session, row for row.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddFieldName = (DropDownList)e.Row.FindControl("Field_Name");
            DropDownList ddGrandTotal = (DropDownList)e.Row.FindControl("Grand_Total");
            DropDownList ddFunction = (DropDownList)e.Row.FindControl("Function_Name");
            TextBox txtFieldType = (TextBox)e.Row.FindControl("Field_Type");
            // GetFields is rebuilt for every data row, which runs its Process_Master and
            // Process_Log queries once per row.
            DataTable dtTemp11 = GetFields();
            if (ddFieldName != null)
            {
                ddFieldName.DataSource = dtTemp11;
                ddFieldName.DataTextField = "ProcessFieldText";
                ddFieldName.DataValueField = "ProcessFieldValue";
                ddFieldName.DataBind();
                // A "--Select--" item with value "0" goes above the list from GetFields, matching
                // the "0" placeholder of new rows; a stored Field_Name that is not in the list
                // makes SelectedValue throw.
                ddFieldName.Items.Insert(0, "--Select--");
                ddFieldName.Items[0].Value = "0";

                ddFieldName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
            if (ddFunction != null)
            {
                // Function and grand total selections are set only when a value is stored, so
                // empty values keep each dropdown's own default.
                if (dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString() != String.Empty)
                {
                    ddFunction.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString();
                }
            }
            if (ddGrandTotal != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString() != String.Empty)
                {
                    ddGrandTotal.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString();
                }
            }
            if (txtFieldType != null)
            {
                // The field type box shows the type column of the matching field, such as "Date
                // Time" for Start_Time; with no match, as for "0", it keeps whatever was bound.
                DataRow[] dr = dtTemp11.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                if (dr.Length > 0)
                {
                    txtFieldType.Text = dr[0][2].ToString();
                }
            }
        }
    }

    /// <summary>
    /// Returns the selectable report fields as rows of display text, field value and type. Fixed
    /// entries come first, some with table names built from the selected process id, so process 7
    /// gives Process_7_Master.Phone_No; then every Process_Master and Process_Log field of that
    /// process is added with its name in brackets, so Amount becomes [Amount]. After SortDataTable
    /// on the display text, "--Formula" is inserted at index 0 to head the list. A process must be
    /// selected, since its id goes into both Pid filters.
    /// </summary>
    public DataTable GetFields()
    {
        DataTable dtTemp11 = new DataTable();
        dtTemp11.Columns.Add("ProcessFieldText");
        dtTemp11.Columns.Add("ProcessFieldValue");
        dtTemp11.Columns.Add("Field_Type");
        DataRow dtRow = dtTemp11.NewRow();

        dtRow[0] = "Agent_Name";
        dtRow[1] = "Agent_Name";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "File Name SAN";
        dtRow[1] = "SAN_Filename";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);


        dtRow = dtTemp11.NewRow();
        dtRow[0] = "File Name";
        dtRow[1] = "File_" + ddlProcessName.SelectedValue + "_Master.File_Name";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "File Insert Date";
        dtRow[1] = "SAN_InsertDate";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Phone_No";
        dtRow[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Phone_No";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Phone_No(Dialed)";
        dtRow[1] = "Process_" + ddlProcessName.SelectedValue + "_Log.Phone_No";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);
        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Master_Id";
        dtRow[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Extention_No";
        dtRow[1] = "Extention_No";
        dtRow[2] = "varchar";
        dtTemp11.Rows.Add(dtRow);


        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Start_Time";
        dtRow[1] = "Start_Time";
        dtRow[2] = "Date Time";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Pick_Time";
        dtRow[1] = "Pick_Time";
        dtRow[2] = "Date Time";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "End_Time";
        dtRow[1] = "End_Time";
        dtRow[2] = "Date Time";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Call_Type";
        dtRow[1] = "CallType";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Disposition";
        dtRow[1] = "callstatus";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Sub Disposition";
        dtRow[1] = "SAN_SUB_DISPOSITION";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Transfer To";
        dtRow[1] = "SAN_Transfer_To";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Transfer No";
        dtRow[1] = "SAN_Transfer_No";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Campaign_Name";
        dtRow[1] = "Campaign_Name";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Branch_Name";
        dtRow[1] = "Branch_Name";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "No_Of_Attempts";
        dtRow[1] = "No_Of_Attempts";
        dtRow[2] = "decimal";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Team Leader";
        dtRow[1] = "User_Name";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Group_Name";
        dtRow[1] = "Group_Name";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Hangup Cause";
        dtRow[1] = "HangupCause_Master.Hangup_Cause";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Callback Date ";
        dtRow[1] = "Campaign_" + ddlProcessName.SelectedValue + "_Mapping.Call_Again_Time";
        dtRow[2] = "Date Time";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Is Alternate No Dialed ";
        dtRow[1] = "IsAlternateNo";
        dtRow[2] = "Bit";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Last Disposition";
        dtRow[1] = "Disposition";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Duration";
        dtRow[1] = "Duration";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Callback Dialed PhoneNo";
        dtRow[1] = "CallBack_Dialed_PhoneNo";
        dtRow[2] = "Phone No";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "CallBack Dial Time";
        dtRow[1] = "CallBack_Dial_Time";
        dtRow[2] = "Date Time";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Callback Dialed Type";
        dtRow[1] = "CallBack_Type";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "Last IVR Digit";
        dtRow[1] = "LastIVRDigit";
        dtRow[2] = "Varchar";
        dtTemp11.Rows.Add(dtRow);

        // Brackets around the process-specific names keep names with spaces or reserved words
        // usable as SQL identifiers.
        DataTable dtTemp111 = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Master WHERE Pid=" + ddlProcessName.SelectedValue);
        for (int ii = 0; ii < dtTemp111.Rows.Count; ii++)
        {
            dtRow = dtTemp11.NewRow();
            dtRow[0] = dtTemp111.Rows[ii]["Field_Description"].ToString();
            dtRow[1] = "[" + dtTemp111.Rows[ii]["Field_Name"].ToString() + "]";
            dtRow[2] = dtTemp111.Rows[ii]["Field_Type"].ToString();
            dtTemp11.Rows.Add(dtRow);
        }

        DataTable dtTemp12 = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Log where Pid=" + ddlProcessName.SelectedValue);
        for (int ii = 0; ii < dtTemp12.Rows.Count; ii++)
        {
            dtRow = dtTemp11.NewRow();
            dtRow[0] = dtTemp12.Rows[ii]["Field_Description"].ToString();
            dtRow[1] = "[" + dtTemp12.Rows[ii]["Field_Name"].ToString() + "]";
            dtRow[2] = dtTemp12.Rows[ii]["Field_Type"].ToString();
            dtTemp11.Rows.Add(dtRow);
        }

        dtTemp11 = FunctionClassObj.SortDataTable(dtTemp11, "ProcessFieldText");

        dtRow = dtTemp11.NewRow();
        dtRow[0] = "--Formula";
        dtRow[1] = "--Formula";
        dtRow[2] = string.Empty;

        dtTemp11.Rows.InsertAt(dtRow, 0);
        return dtTemp11;
    }

    /// <summary>
    /// The grid's Edit command is used to insert a blank row at the clicked row's index rather than
    /// to edit it; the clicked row and the rows after it move down by one. After renumbering,
    /// clicking row index 2 gives the new row Order_No 3 and the clicked row 4.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dtrowTemp = dtTemp.NewRow();
        dtrowTemp["Field_Name"] = "0";
        dtrowTemp["Field_Formula"] = "";
        dtrowTemp["Display_Name"] = "";
        dtrowTemp["Function_Name"] = "0";
        dtrowTemp["Field_Type"] = "";
        dtrowTemp["Order_By"] = false;
        dtrowTemp["Group_By"] = false;
        dtrowTemp["Visible_Field"] = true;
        dtrowTemp["Grand_Total"] = "";
        dtTemp.Rows.InsertAt(dtrowTemp, e.NewEditIndex);
        for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
        {
            dtTemp.Rows[ii]["Order_No"] = (ii + 1);
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }

    /// <summary>
    /// Removes the clicked row after copying current edits into the session table, then renumbers
    /// so Order_No again runs 1..n; deleting the second of three rows leaves 1 and 2.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
        {
            dtTemp.Rows[ii]["Order_No"] = (ii + 1);
        }
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Report_Details"] = dtTemp;
    }

    /// <summary>
    /// With the add right, only the mode changes to Add; the displayed process and its detail rows
    /// stay, so the next Save takes the Add path with them. The buttons follow the new mode on the
    /// next request, when Page_Load calls ButtonEnableDisable.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
            return;
        }
        lblMode.Text = "Add";
    }



    /// <summary>
    /// Moves a detail row one place up or down. CommandArgument holds the row's Order_No; because
    /// Order_No equals position plus one, the matching row at index ii swaps numbers with the row
    /// at ii - 1 or ii + 1, and sorting by Order_No then swaps their places. With three rows, UP on
    /// 3 sets index 2 to 2 and index 1 to 3. UP on the first row or DOWN on the last returns
    /// without rebinding, which also keeps ii - 1 and ii + 1 inside the table.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton btnUpDownM = (LinkButton)sender;
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        int ii;
        int val;
        val = FunctionClassObj.StringToInt(btnUpDownM.CommandArgument.ToString());
        if (btnUpDownM.Text == "UP")
        {
            if (val > 1)
            {
                for (ii = 0; ii < dtTemp.Rows.Count; ii++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[ii]["Order_No"].ToString()) == val)
                    {
                        dtTemp.Rows[ii]["Order_No"] = val - 1;
                        dtTemp.Rows[ii - 1]["Order_No"] = val;
                        dtTemp.AcceptChanges();
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            if (val < dtTemp.Rows.Count)
            {
                for (ii = 0; ii < dtTemp.Rows.Count; ii++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[ii]["Order_No"].ToString()) == val)
                    {
                        dtTemp.Rows[ii]["Order_No"] = val + 1;
                        dtTemp.Rows[ii + 1]["Order_No"] = val;
                        dtTemp.AcceptChanges();
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
        // The sorted table replaces the session copy, so later RowIndex lookups in
        // gvDetails_RowDataBound match the new order.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");        
        Session["Report_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }

    /// <summary>
    /// Appends one row per Process_Master field of the selected process, with the name in brackets
    /// as in GetFields so the field dropdown can select it, and the same defaults as a blank row.
    /// Fields already in the list are not checked, so each click appends them again.
    /// </summary>
    protected void btnMasterFields_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Master WHERE Pid = " + ddlProcessName.SelectedValue);
        for (int ii = 0; ii < dtFields.Rows.Count; ii++)
        {
            DataRow drTemp = dtTemp.NewRow();
            drTemp["Field_Name"] = "[" + dtFields.Rows[ii]["Field_Name"].ToString() + "]";
            drTemp["Function_Name"] = "0";
            drTemp["Field_Type"] = dtFields.Rows[ii]["Field_Type"].ToString();
            drTemp["Group_By"] = false;
            drTemp["Order_By"] = false;
            drTemp["Visible_Field"] = true;
            drTemp["Grand_Total"] = "";
            dtTemp.Rows.Add(drTemp);

        }
        for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
        {
            dtTemp.Rows[ii]["Order_No"] = (ii + 1);
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }

    /// <summary>
    /// Same steps as btnMasterFields_Click, but the appended rows come from the Process_Log fields
    /// of the selected process.
    /// </summary>
    protected void btnLogFields_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Log WHERE Pid = " + ddlProcessName.SelectedValue);
        for (int ii = 0; ii < dtFields.Rows.Count; ii++)
        {
            DataRow drTemp = dtTemp.NewRow();
            drTemp["Field_Name"] = "[" + dtFields.Rows[ii]["Field_Name"].ToString() + "]";
            drTemp["Function_Name"] = "0";
            drTemp["Field_Type"] = dtFields.Rows[ii]["Field_Type"].ToString();
            drTemp["Order_By"] = false;
            drTemp["Group_By"] = false;
            drTemp["Visible_Field"] = true;
            drTemp["Grand_Total"] = "";
            dtTemp.Rows.Add(drTemp);
        }
        for (int ii = 0; ii < dtTemp.Rows.Count; ii++)
        {
            dtTemp.Rows[ii]["Order_No"] = (ii + 1);
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }

    protected void ProcessReportList_SelectedIndexChanged(object sender, EventArgs e)
    {
      
    }

    protected void BindExternalLinks()
    {



    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
}
