/*
 * Edits report definitions kept in Report_Master, each with an ordered list of field rows in
 * Report_Details, and shows only reports whose process is active and whose Pid appears in
 * Session["UserProcessId"]. Page_Load sets the inherited table settings on every request and, on
 * the first request, binds the lists and loads a record. DisplayData copies the current master row
 * into the form and loads its detail rows into a DataTable held in Session["Report_Details"],
 * which is the grid's working copy. Each grid handler reads that table, merges the grid's edits
 * into it, changes it, renumbers Order_No from 1 and stores it back. MyRefresh routes the toolbar
 * commands; Save writes the master row, then deletes and reinserts the detail rows from the
 * session table.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.IO;

public partial class ProcessReportMaster : MyDataPage
{


    /// <summary>
    /// Runs on every request, postbacks included, so the table settings and the restored position
    /// are in place before any click handler runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName is spliced into the INSERT, UPDATE and search statements below, so it must
        // stay the physical table name.
        this.TableName = "Report_Master";

        this.TableOrderBy = "Report_Name";

        // row_id turns the time_stamp column into an int that DisplayData keeps in lblRowId for
        // the concurrency check in SaveCheck; row_no numbers rows by process name, then report
        // name, the same order the Save position lookup and the search SrNo use, so a position
        // found there points to the same record here.
        this.TableQuery = "SELECT Report_Master.*,Convert(int, Report_Master.time_stamp) as row_id, " +
              "row_number() over (order by Process_Name,Report_Name) as row_no from Report_Master " +
              "JOIN     Process ON Process.Pid = Report_Master.Pid " +
              " WHERE Report_Master.Pid IN " +
              "(SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))";
        // lblCurrentPosition carries the record position across postbacks; Convert.ToInt32 throws
        // if its text is not a whole number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);


        // Copy is offered only while an existing record is being edited, and this is decided again
        // on every request from lblMode.
        if (lblMode.Text == "Edit")
        {
            btnCopy.Visible = true;
        }
        else
        {
            btnCopy.Visible = false;
        }


        if (!IsPostBack)
        {
            // Fills the three right labels passed by ref; MyRefresh and btnCopy_Click later deny
            // an action only when a label's text is exactly "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            // The report picker lists the same reports as TableQuery, sorted by name only, so its
            // order differs from the row_no navigation order.
            FunctionClassObj.BindDropDown(ref ProcessReportList, "SELECT Report_Id,Report_Name FROM Report_Master " +
              "JOIN     Process ON Process.Pid = Report_Master.Pid " +
              " WHERE Report_Master.Pid IN " +
              "(SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + ")) ORDER BY Report_Name");

            // An Id in the query string opens that report directly; with no Id the default load is
            // used.
            if (Request.QueryString["Id"] != null)
            {
                GetData("Report_Id", Request.QueryString["Id"].ToString());
            }
            else
            {
                GetData();
            }
            DisplayData();

            // With no records the mode is blanked, so ButtonEnableDisable leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        this.Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Runs after every load so the toolbar matches whatever mode the labels now hold.
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Fills the form from the first row of dtMain, which holds the current record after GetData,
    /// and rebuilds the session detail table for that record.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblReportId.Text = dtMain.Rows[0]["Report_Id"].ToString();
                FunctionClassObj.SelectValue(ref ProcessReportList, dtMain.Rows[0]["Report_Id"].ToString());
                txtReportName.Text = dtMain.Rows[0]["Report_Name"].ToString();
                Report_Query.Text = dtMain.Rows[0]["Report_Query"].ToString();
                // Last_Call_Log and Disposed_By are stored as the selected index of their radio
                // lists, so StringToInt turns the stored text straight back into an index.
                rdoReportOption.SelectedIndex = FunctionClassObj.StringToInt(dtMain.Rows[0]["Last_Call_Log"].ToString());
                rbDisposed.SelectedIndex = FunctionClassObj.StringToInt(dtMain.Rows[0]["Disposed_By"].ToString());
                FunctionClassObj.SelectValue(ref By_Master_fields, dtMain.Rows[0]["By_Master_Fields"].ToString());
                FunctionClassObj.SelectValue(ref IsAgentReport, dtMain.Rows[0]["IsAgentReport"].ToString());
                FunctionClassObj.SelectValue(ref With_Call_Recording, dtMain.Rows[0]["With_Call_Recording"].ToString());
                // Setting SelectedValue to a Pid that is not among the bound items throws; the
                // catch below shows the message and the rest of the fields stay as already set.
                ddlProcessName.SelectedValue = dtMain.Rows[0]["Pid"].ToString();
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                // Details are read in Order_No order and then renumbered 1..n, so gaps or repeats
                // in the stored numbers become contiguous; stored 2, 5, 5 becomes 1, 2, 3. The
                // up/down handler depends on Order_No equalling the row index plus one.
                dtTemp = FunctionClassObj.GetData("SELECT * FROM Report_Details WHERE Report_Id = " + lblReportId.Text + " order BY Order_No");
                if (dtTemp.Rows.Count > 0)
                {
                    for (int y = 0; dtTemp.Rows.Count > y; y++)
                    {
                        dtTemp.Rows[y]["Order_No"] = y + 1;
                    }
                }
                // This session table is what every grid handler and the Save command work on, so
                // it must be replaced whenever a different record is shown.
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
        // Runs even after an error so the process link follows the dropdown.
        BindExternalLinks();
    }

    /// <summary>
    /// Resets the form to an empty new report and gives the grid an empty detail table.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            this.txtReportName.Text = this.lblReportId.Text = this.Report_Query.Text = string.Empty;
            ddlProcessName.SelectedValue = "--Select--";
            // Index 2 of the report option list is the default for a blank report.
            rdoReportOption.SelectedIndex = 2;
            rbDisposed.SelectedIndex = 0;
            IsAgentReport.Checked = false;
            By_Master_fields.Checked = false;
            With_Call_Recording.Checked = false;
            // Report_Id = -1 returns no rows but still yields the Report_Details column layout, so
            // later NewRow calls on this table have every column.
            Session["Report_Details"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM Report_Details WHERE Report_Id = -1");
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayMessage(ex.Message);
        }
        BindExternalLinks();
    }

    /// <summary>
    /// Handles each toolbar command by name; whatever happens, the toolbar is re-synced with the
    /// mode at the end.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case "Add":
                    // The add right is checked only here, when Add mode is entered, and not again
                    // when the new record is saved.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    else
                    {
                        lblMode.Text = "Add";
                        btnCopy.Visible = false;
                        ddlProcessName.Focus();
                    }
                    break;
                case "Delete":

                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    else
                    {
                        // The detail rows are deleted first, then the inherited Delete removes the
                        // master row identified by rowId taken from lblRowId.
                        FunctionClassObj.ExecuteCommand("DELETE Report_Details WHERE Report_Id  = " + lblReportId.Text);
                        this.rowId = Convert.ToInt32(lblRowId.Text);
                        base.MyRefresh("Delete");
                        Master.DisplayMessage("Record deleted sucessfully!!");
                        base.AddUserLog("Report " + txtReportName.Text + " Deleted.");
                        // When the last record is gone the mode and position labels drop back to
                        // their empty state so Page_Load restores position 0.
                        if (dtMain.Rows.Count == 0)
                        {
                            lblMode.Text = "";
                            lblRowId.Text = "0";
                            lblCurrentPosition.Text = "0";
                            Master.DisplayError("No more record to delete.");
                        }
                    }
                    break;
                case "Save":
                    // Save does nothing when no record is loaded and Add was not chosen.
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    else
                    {
                        // The edit right is checked only in Edit mode; Add mode was already gated
                        // when it was entered.
                        if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                        {
                            Master.DisplayError("Access Denied.");
                            return;
                        }
                        if (SaveCheck())
                        {
                            if (lblMode.Text == "Add")
                            {
                                // SCOPE_IDENTITY after the INSERT returns the new Report_Id into
                                // lblReportId, which the detail inserts below then use. Check
                                // boxes are written as the text 'True' or 'False', the radio lists
                                // as their index, and Campaign_Unique is always 'False'.
                                lblReportId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Report_Name,Pid,Last_Call_Log,By_Master_Fields,Report_Query,Campaign_Unique,Disposed_By,IsAgentReport,With_Call_Recording) " +
                                    "VALUES('" + txtReportName.Text.Trim().Replace("'", "''") + "'," + ddlProcessName.SelectedValue + ",'" + rdoReportOption.SelectedIndex + "','" + By_Master_fields.Checked + "'," +
                                    "'" + Report_Query.Text.Replace("'", "''").Trim() + "','False','" + rbDisposed.SelectedIndex + "','" + IsAgentReport.Checked + "','" + With_Call_Recording.Checked + "')" +
                                    ";SELECT SCOPE_IDENTITY()");

                                base.AddUserLog("Report " + txtReportName.Text + " Added.");
                            }
                            else
                            {
                                FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Report_Name = '" + txtReportName.Text.Trim().Replace("'", "''") + "',Pid = " + ddlProcessName.SelectedValue +
                                    ",Last_Call_Log ='" + rdoReportOption.SelectedIndex + "',By_Master_Fields ='" + By_Master_fields.Checked + "',IsAgentReport = '" + IsAgentReport.Checked + "'" +
                                    ",Report_Query = '" + Report_Query.Text.Replace("'", "''").Trim() + "',Campaign_Unique = 'False',Disposed_By = '" + rbDisposed.SelectedIndex + "',With_Call_Recording = '" + With_Call_Recording.Checked + "'" +
                                    " WHERE Report_Id = " + lblReportId.Text);

                                base.AddUserLog("Report " + txtReportName.Text + " Saved.");
                            }
                            // Details are replaced wholesale: every stored row for the report is
                            // deleted, then each row of the session table is inserted again.
                            FunctionClassObj.ExecuteCommand("DELETE Report_Details WHERE Report_Id = " + lblReportId.Text);
                            dtTemp = (DataTable)Session["Report_Details"];

                            for (int i = 0; i < dtTemp.Rows.Count; i++)
                            {
                                // Rows whose second column holds "0" are skipped; new grid rows
                                // start with "0" in Field_Name and Function_Name, so an untouched
                                // placeholder row is not saved. Field_Serial_No receives the loop
                                // index i, counting skipped rows too, while Order_No keeps the
                                // 1-based grid order; the third row gets serial 2 and Order_No 3.
                                if (dtTemp.Rows[i][1].ToString() != "0")
                                {
                                    FunctionClassObj.ExecuteCommand("INSERT INTO Report_Details(Report_Id,Field_Name,Field_Formula,Field_Type,Function_Name,Display_Name,Order_By,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,group_By) " +
                                       "VALUES(" + lblReportId.Text + ",'" + dtTemp.Rows[i]["Field_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Field_Formula"].ToString().Replace("'", "''") + "'," +
                                       "'" + dtTemp.Rows[i]["Field_Type"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Function_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Display_Name"].ToString().Replace("'", "''") + "'," +
                                       "'" + dtTemp.Rows[i]["Order_By"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Criteria"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Visible_Field"].ToString().Replace("'", "''") + "'," +
                                       "" + i + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) + ",'" + dtTemp.Rows[i]["Grand_Total"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Group_By"].ToString().Replace("'", "''") + "')");
                                }
                            }
                            Master.DisplayMessage("Record saved sucessfully!!");
                            // Finds the saved report's place by rerunning the TableQuery numbering
                            // and picking the row with this name; SaveCheck has just rejected
                            // duplicate names, so one row is expected.
                            currentPosition = Convert.ToInt32(FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT Report_Master.*,Convert(int, Report_Master.time_stamp) as row_id, " +
              "row_number() over (order by Process_Name,Report_Name) as row_no from Report_Master " +
              "JOIN     Process ON Process.Pid = Report_Master.Pid " +
              " WHERE Report_Master.Pid IN " +
              "(SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))" +
             ") AS " + TableName + " WHERE Report_Name = '" + txtReportName.Text.Trim().Replace("'", "''") + "'"));

                            lblCurrentPosition.Text = Convert.ToString(currentPosition);
                            // After a save the page switches to Edit and reloads the record from
                            // its new position.
                            lblMode.Text = "Edit";
                            GetData();
                            DisplayData();
                        }
                    }
                    break;
                case "Cancel":
                    // Cancel returns to Edit when records exist, otherwise to the blank mode with
                    // Copy hidden.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                        btnCopy.Visible = true;
                    }
                    else
                    {
                        lblMode.Text = "";
                        btnCopy.Visible = false;
                    }
                    break;
                case "First":
                case "Next":
                case "Previous":
                case "Last":
                    // Writes currentPosition back into the label so the next request restores it
                    // in Page_Load.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Runs three checks in order and stops at the first failure, showing its message and returning
    /// false.
    /// </summary>
    private bool SaveCheck()
    {
        // rowId is the int form of time_stamp loaded with the record; CheckTimeStamp compares it
        // only in Edit mode.
        this.rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        // The mode and rowId go along with the name condition so CheckExisting can look for the
        // name among other rows.
        if (FunctionClassObj.CheckExisting(TableName, "Report_Name = '" + txtReportName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Report Name already Exists");
            txtReportName.Focus();
            return false;
        }

        // Rejects the query if any listed keyword is followed by whitespace anywhere, ignoring
        // case and word boundaries; "SELECT Flex_Update FROM t" passes, while "SELECT Flex_Update
        // , x FROM t" is rejected because "Update " is followed by a space.
        if (System.Text.RegularExpressions.Regex.IsMatch(Report_Query.Text, @"(insert|update|delete|drop|truncate|alter|exec|execute|merge|create|grant|revoke|deny)\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            Master.DisplayError("Only select statements are allowed in report query.");
            Report_Query.Focus();
            return false;
        }
        return true;
    }
    #region "Button Events"

    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Add");
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Grid cells edited since the last postback are merged into the session table before Save
        // reads it.
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Report_Details"] = dtTemp;
        this.MyButtonClick("Save");
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Cancel");
    }

    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        this.MyButtonClick("Last");
    }
    #endregion

    #region "Search Events"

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

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 2)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Builds a listing of reports from the search controls, shows it in dgvSearchGrid and moves
    /// the form to the first hit.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string fields = string.Empty;
            int counter = 0;
            // Each item value except "--Select--" is a one-character type prefix followed by a
            // column expression; Substring(1) drops the prefix, and every such item becomes a
            // selected column.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (fields == string.Empty)
                    {
                        fields = ddSearch.Items[i].Value.Substring(1);

                    }
                    else
                    {
                        fields = fields + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    counter = counter + 1;
                }
            }
            // SrNo is numbered inside the subquery, before the WHERE below filters it, so each hit
            // keeps its position in the full list; if only the third report matches, its SrNo is
            // still 3 and can be used as currentPosition.
            string sql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY Process_Name,Report_Name) SrNo, " + fields + " FROM " + TableName + " " +
                       "JOIN     Process ON Process.Pid = " + TableName + ".Pid WHERE " + TableName + ".Pid IN " +
                       "(SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))) " + TableName + "";

            // A filter is added only when both a value and a column are given; otherwise every
            // report is listed.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                sql = sql + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // The prefix "n" marks a numeric column; a non-numeric value reloads the current
                // record and stops the search.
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
                // Start With, End With and Like become LIKE patterns; any other operator text is
                // placed as it stands between column and value. Apostrophes are removed from the
                // value, so "O'Neil" with Start With gives Like 'ONeil%'.
                if (Search_Opr1.SelectedValue == "Start With")
                {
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
                    sql = sql + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // The second condition is used only when the first was applied; RadioButtonList1's
                // value joins the two conditions.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    sql = sql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        sql = sql + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            dtTemp = FunctionClassObj.GetData(sql + " Order By Process_Name,Report_Name");
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the current position; when nothing matches the
                // label keeps its old value, so the reload below shows the same record.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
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
    /// The second cell of the clicked search row is taken as the record position, and the form tab
    /// is shown.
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
    /// Hides the first grid column, renders the search grid to HTML, keeps it in Session["PrintMe"]
    /// and asks the browser to run PrintOpen.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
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
    #endregion

    /// <summary>
    /// Add mode enables only Save and Cancel; Edit enables every button; any other mode, including
    /// empty, enables only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                {
                    this.imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    this.imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    this.imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
            case "Edit":
                {
                    this.imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    this.imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                }
            default:
                {
                    imgBtnAdd.Enabled = true;
                    this.imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    this.imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                }
        }
    }
    #region "Details Grid View Events"

    /// <summary>
    /// Appends a blank detail row after merging the grid's current edits, so nothing typed is lost
    /// by the rebind.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dr = dtTemp.NewRow();

        // "0" is the value of the "--Select--" item bound in gvDetails_RowDataBound and the marker
        // Save uses to skip the row.
        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Type"] = "";

        dr["Order_By"] = false;
        dr["Group_By"] = false;
        dr["Visible_Field"] = true;
        dr["Grand_Total"] = "";
        dtTemp.Rows.Add(dr);

        // Renumbering keeps Order_No equal to row index plus one; AcceptChanges leaves all rows
        // unchanged in the table's row-state tracking.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();

        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }
    /// <summary>
    /// Binds the detail grid; an empty table gets one blank row so the grid renders a row, whose
    /// cells are then replaced by one cell spanning every column with a notice.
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
                int columncount = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = columncount;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
    /// <summary>
    /// For each data row, fills its field list and selects the stored values from the session table
    /// row with the same index, so grid order must match table order.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList lstFieldName = (DropDownList)e.Row.FindControl("Field_Name");
            DropDownList lstGrandTotal = (DropDownList)e.Row.FindControl("Grand_Total");
            DropDownList lstFunctionName = (DropDownList)e.Row.FindControl("Function_Name");
            TextBox txtFieldType = (TextBox)e.Row.FindControl("Field_Type");
            // GetFields is rebuilt for each data row, so each row runs its two field queries
            // again.
            DataTable dtFields = GetFields();
            if (lstFieldName != null)
            {
                lstFieldName.DataSource = dtFields;
                lstFieldName.DataTextField = "ProcessFieldText";
                lstFieldName.DataValueField = "ProcessFieldValue";
                lstFieldName.DataBind();
                // The "--Select--" item is given value "0" to match the placeholder written into
                // new rows.
                lstFieldName.Items.Insert(0, "--Select--");
                lstFieldName.Items[0].Value = "0";
                lstFieldName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
            if (lstFunctionName != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString() != "")
                {
                    lstFunctionName.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString();
                }
            }
            if (lstGrandTotal != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString() != "")
                {
                    lstGrandTotal.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString();
                }
            }
            // The type box shows the third column of the field entry whose value equals the stored
            // Field_Name; with no match it keeps its text.
            if (txtFieldType != null)
            {
                DataRow[] foundRows;
                foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                if (foundRows.Length > 0)
                {
                    txtFieldType.Text = foundRows[0][2].ToString();
                }
            }



        }
    }
    /// <summary>
    /// Builds the choices for a detail row as text, value and type columns: fixed call fields, some
    /// qualified with table names built from the selected Pid, then the master and log field
    /// definitions of that process.
    /// </summary>
    public DataTable GetFields()
    {
        DataTable dtField = new DataTable();
        dtField.Columns.Add("ProcessFieldText");
        dtField.Columns.Add("ProcessFieldValue");
        dtField.Columns.Add("Field_Type");
        DataRow dr;
        dr = dtField.NewRow();
        dr[0] = "Agent_Name";
        dr[1] = "Agent_Name";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "File Name SAN";
        dr[1] = "SAN_Filename";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "File Name";
        // With Pid 7 the value becomes File_7_Master.File_Name; the Process_ and Campaign_ entries
        // below are built the same way.
        dr[1] = "File_" + ddlProcessName.SelectedValue + "_Master.File_Name";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "File Insert Date";
        dr[1] = "SAN_InsertDate";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Phone_No";
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Phone_No";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Phone_No(Dialed)";
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Log.Phone_No";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Master_Id";
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Extention_No";
        dr[1] = "Extention_No";
        dr[2] = "varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Start_Time";
        dr[1] = "Start_Time";
        dr[2] = "Date Time";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Pick_Time";
        dr[1] = "Pick_Time";
        dr[2] = "Date Time";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "End_Time";
        dr[1] = "End_Time";
        dr[2] = "Date Time";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Call_Type";
        dr[1] = "CallType";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Disposition";
        dr[1] = "callstatus";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Sub Disposition";
        dr[1] = "SAN_SUB_DISPOSITION";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Transfer To";
        dr[1] = "SAN_Transfer_To";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Transfer No";
        dr[1] = "SAN_Transfer_No";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Campaign_Name";
        dr[1] = "Campaign_Name";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Branch_Name";
        dr[1] = "Branch_Name";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "No_Of_Attempts";
        dr[1] = "No_Of_Attempts";
        dr[2] = "decimal";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Team Leader";
        dr[1] = "User_Name";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Group_Name";
        dr[1] = "Group_Name";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Hangup Cause";
        dr[1] = "HangupCause_Master.Hangup_Cause";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Callback Date ";
        dr[1] = "Campaign_" + ddlProcessName.SelectedValue + "_Mapping.Call_Again_Time";
        dr[2] = "Date Time";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Is Alternate No Dialed ";
        dr[1] = "IsAlternateNo";
        dr[2] = "Bit";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Last Disposition";
        dr[1] = "Disposition";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Duration";
        dr[1] = "Duration";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Callback Dialed PhoneNo";
        dr[1] = "CallBack_Dialed_PhoneNo";
        dr[2] = "Phone No";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "CallBack Dial Time";
        dr[1] = "CallBack_Dial_Time";
        dr[2] = "Date Time";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Callback Dialed Type";
        dr[1] = "CallBack_Type";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        dr = dtField.NewRow();
        dr[0] = "Last IVR Digit";
        dr[1] = "LastIVRDigit";
        dr[2] = "Varchar";
        dtField.Rows.Add(dr);
        DataTable dtMasterField = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Master WHERE Pid=" + ddlProcessName.SelectedValue + "");
        for (int i = 0; i < dtMasterField.Rows.Count; i++)
        {
            dr = dtField.NewRow();
            dr[0] = dtMasterField.Rows[i]["Field_Description"].ToString();
            // Field names are wrapped in brackets, the same form btnMasterFields_Click and
            // btnLogFields_Click write, so rows they add select the matching item.
            dr[1] = "[" + dtMasterField.Rows[i]["Field_Name"].ToString() + "]";
            dr[2] = dtMasterField.Rows[i]["Field_Type"].ToString();
            dtField.Rows.Add(dr);
        }
        DataTable dtLogField = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Log where Pid=" + ddlProcessName.SelectedValue + "");
        for (int i = 0; i < dtLogField.Rows.Count; i++)
        {
            dr = dtField.NewRow();
            dr[0] = dtLogField.Rows[i]["Field_Description"].ToString();
            dr[1] = "[" + dtLogField.Rows[i]["Field_Name"].ToString() + "]";
            dr[2] = dtLogField.Rows[i]["Field_Type"].ToString();
            dtField.Rows.Add(dr);
        }
        // Sorting by display text happens before "--Formula" is inserted, so that entry always
        // stays first.
        dtField = FunctionClassObj.SortDataTable(dtField, "ProcessFieldText");
        dr = dtField.NewRow();
        dr[0] = "--Formula";
        dr[1] = "--Formula";
        dr[2] = String.Empty;
        dtField.Rows.InsertAt(dr, 0);
        return dtField;
    }

    /// <summary>
    /// The grid's Edit command inserts a blank row at the clicked row's index instead of entering
    /// edit mode; clicking Edit on the third row puts the new row at index 2 and the old rows from
    /// there move down.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dr = dtTemp.NewRow();

        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Formula"] = "";
        dr["Display_Name"] = "";
        dr["Field_Type"] = "";

        dr["Order_By"] = false;
        dr["Group_By"] = false;
        dr["Visible_Field"] = true;
        dr["Grand_Total"] = "";
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();

        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }
    /// <summary>
    /// Removes the clicked row after merging the grid's edits, then renumbers the rest from 1.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Report_Details"] = dtTemp;
    }
    /// <summary>
    /// Copy switches to Add while keeping the loaded fields and session details and clearing the
    /// name; Save then inserts a new report and lblReportId takes the new identity.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
            return;
        }
        this.lblMode.Text = "Add";
        txtReportName.Text = "";
    }

    /// <summary>
    /// Moves a detail row one place up or down. CommandArgument carries the row's Order_No, and the
    /// neighbour is found by index because Order_No equals index plus one.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton lnkUpDown = (LinkButton)sender;
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView(gvDetails, dtTemp);
        int hiiden = FunctionClassObj.StringToInt(lnkUpDown.CommandArgument.ToString());
        if (lnkUpDown.Text == "UP")
        {
            // Row 1 cannot move up and the last row cannot move down, so those clicks change
            // nothing.
            if (hiiden <= 1)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == hiiden)
                {
                    // Moving Order_No 3 up gives index 2 the number 2 and index 1 the number 3;
                    // sorting by Order_No below then swaps the two rows.
                    dtTemp.Rows[i]["Order_No"] = hiiden - 1;
                    dtTemp.Rows[i - 1]["Order_No"] = hiiden;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (hiiden >= dtTemp.Rows.Count)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == hiiden)
                {
                    dtTemp.Rows[i]["Order_No"] = hiiden + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = hiiden;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["Report_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    /// <summary>
    /// Appends one detail row for each master field defined for the selected process, after the
    /// existing rows; rows already present are not checked, so a second click adds them again.
    /// </summary>
    protected void btnMasterFields_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        DataTable dt = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Master WHERE Pid = " + ddlProcessName.SelectedValue + "");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dtTemp.NewRow();
            dr["Field_Name"] = "[" + dt.Rows[i]["Field_Name"].ToString() + "]";
            dr["Function_Name"] = "0";
            dr["Field_Type"] = dt.Rows[i]["Field_Type"].ToString();
            dr["Group_By"] = false;
            dr["Order_By"] = false;
            dr["Visible_Field"] = true;
            dr["Grand_Total"] = "";
            dtTemp.Rows.Add(dr);
        }
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }
    /// <summary>
    /// Same as btnMasterFields_Click but takes the fields from the process log definitions.
    /// </summary>
    protected void btnLogFields_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["Report_Details"];
        this.UpdateDtWithGridView1(gvDetails, dtTemp);
        DataTable dt = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Log WHERE Pid = " + ddlProcessName.SelectedValue + "");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dtTemp.NewRow();
            dr["Field_Name"] = "[" + dt.Rows[i]["Field_Name"].ToString() + "]";
            dr["Function_Name"] = "0";
            dr["Field_Type"] = dt.Rows[i]["Field_Type"].ToString();
            dr["Order_By"] = false;
            dr["Group_By"] = false;
            dr["Visible_Field"] = true;
            dr["Grand_Total"] = "";
            dtTemp.Rows.Add(dr);
        }
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }

        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp);
    }



    protected void ProcessReportList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is skipped; any other choice loads that report by Report_Id.
        if (ProcessReportList.SelectedIndex > 0)
        {
            GetData("Report_Id", ProcessReportList.SelectedValue);
            DisplayData();
        }
    }


    #endregion

    /// <summary>
    /// Points the process link at the selected process; DisplayData and ClearData call it so it
    /// follows the dropdown.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue);
    }
}
