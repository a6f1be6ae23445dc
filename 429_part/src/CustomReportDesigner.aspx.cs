/*
 * Edits saved custom report definitions, each made of a master row in Custom_Report_Master plus
 * join tables, output fields, search fields and allowed users. DisplayData loads the current
 * master row from dtMain and keeps the three child sets as DataTables in Session["Report_Tables"],
 * Session["Report_Details"] and Session["Report_Search"] across postbacks. The grid handlers add,
 * insert, delete and reorder rows in those session tables. The Save branch of MyRefresh writes the
 * master row, then deletes and reinserts every child row from session. When Custom_Query is
 * unchecked, ReportQuery builds a SELECT from the session tables and stores it. Mode and position
 * live in lblMode, lblCurrentPosition and lblRowId, and ButtonEnableDisable sets the toolbar from
 * lblMode.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class CustomReportDesigner : MyDataPage
{
    /// <summary>
    /// Database name from appSettings, wrapped in square brackets; ReportQuery prefixes every table
    /// with it as [name].dbo.Table. If the key is missing, AppSettings returns null and the
    /// ToString call throws while the page object is being built.
    /// </summary>
    string sDatabaseName = "[" + System.Configuration.ConfigurationManager.AppSettings["sDatabaseName"].ToString() + "]";
    /// <summary>
    /// Runs on every request. TableName and TableOrderBy are set first because the base page's data
    /// methods and the position query in Save build SQL from them. currentPosition is read back
    /// from lblCurrentPosition, the only place the record position survives a postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Custom_Report_Master";
        TableOrderBy = "Report_Name";
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // On the first load only, the user's rights are written into the lblAddRight, lblEditRight
        // and lblDelRight labels that MyRefresh checks later, and the report dropdown is filled.
        // Then the current record is loaded; DisplayData reads dtMain, so GetData has to run
        // before it.
        if (!IsPostBack)
        {
            base.IsAuthenticatedUser(System.IO.Path.GetFileName(Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref CustomReportList, "SELECT Report_Id,Report_Name FROM Custom_Report_Master ORDER BY Report_Name");
            GetData();
            DisplayData();
            // With no reports at all the mode is blanked, so ButtonEnableDisable enables only the
            // Add button.
            if (dtMain.Rows.Count <= 0)
            { lblMode.Text = ""; }
        }
        // The company name is appended to the page title on every request, postbacks included.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        // Tab index 3 is enabled or disabled from the company's Show_Sql_Statement setting, and
        // this is re-evaluated on every request.
        TabContainer1.Tabs[3].Enabled = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 ISNULL(Show_Sql_Statement,0) FROM COMPANY_SETUP "));

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button state is recomputed from lblMode after every load, so any handler that changes
        // lblMode gets its toolbar refreshed on the next request.
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Copies row 0 of dtMain into the form controls and reloads all three child tables for that
    /// Report_Id into Session and their grids. Session is replaced on every call, so unsaved grid
    /// edits from an earlier record are discarded. Any exception is shown through
    /// Master.DisplayError instead of being thrown.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                // lblReportId drives every child query below and every child write in Save, so it
                // must be set before them.
                lblReportId.Text = dtMain.Rows[0]["Report_Id"].ToString();
                FunctionClassObj.SelectValue(ref CustomReportList, dtMain.Rows[0]["Report_Id"].ToString());
                txtReportName.Text = dtMain.Rows[0]["Report_Name"].ToString();
                FunctionClassObj.SelectValue(ref Custom_Query, dtMain.Rows[0]["Custom_Query"].ToString());
                Report_Query.Text = dtMain.Rows[0]["Report_Query"].ToString();
                // row_id is kept in lblRowId; Delete and SaveCheck convert it back to rowId for
                // the base class and the timestamp check.
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                FunctionClassObj.SelectValue(ref Allow_Export, dtMain.Rows[0]["Allow_Export"].ToString());
                Rdlc_Report.Text = dtMain.Rows[0]["Rdlc_Report"].ToString();
                // Details are ordered by Order_No so that row position matches Order_No, which the
                // up/down handlers rely on when they swap with the neighbouring row.
                Session["Report_Details"] = dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Function_Name,Order_By,Field_Type,Field_Formula,Display_Name,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,Group_By FROM Custom_Report_Details WHERE Report_Id = " + lblReportId.Text + " order BY Order_No");
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();
                Session["Report_Tables"] = dtTemp = FunctionClassObj.GetData("SELECT LEFT_TABLE_NAME,Left_Column_Name,Join_Name,Right_Table_Name,Right_Column_Name,Order_No FROM Custom_Report_Tables WHERE Report_Id=" + lblReportId.Text);
                gvReporttables.DataSource = dtTemp;
                gvReporttables.DataBind();
                Session["Report_Search"] = dtTemp = FunctionClassObj.GetData("SELECT Search_Field,Display_Field,Default_Value,Allow_Null,By_Other_Db,Control_Type,Combo_Value,Default_Operator,Order_No,Parameter FROM Custom_report_SearchFields  WHERE Report_Id = " + lblReportId.Text + " ORDER BY Order_No");
                gvSearchFields.DataSource = dtTemp;
                gvSearchFields.DataBind();

                // Builds the user checklist as a UNION of two sets: users not yet linked to the
                // report get IsChecked 'False', and linked users get 'True'. User 1 is excluded
                // from the unlinked set only, so it appears only when it is already linked. The
                // combined list is sorted by User_Name.
                dtTemp = FunctionClassObj.GetData("SELECT User_Master.User_Id,User_Master.User_Name,'False' IsChecked FROM User_Master WHERE User_Id != 1  and User_Id NOT IN (SELECT User_Id FROM Custom_Report_User WHERE Report_Id = '" + lblReportId.Text + "')  UNION  SELECT User_Master.User_Id,User_Master.User_Name,'True' IsChecked FROM User_Master,Custom_Report_User  WHERE User_Master.User_Id = Custom_Report_User.User_Id AND Custom_Report_User.Report_Id = '" + lblReportId.Text + "' ORDER BY User_Name");
                dlUsers.DataSource = dtTemp;
                dlUsers.DataBind();
                FunctionClassObj.SelectValue(ref App_Report, dtMain.Rows[0]["App_Report"].ToString());
            }
            else
            {
                // No current record means the form and all child grids are emptied.
                ClearData();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// Resets the form to a blank report. The child queries use Report_Id = -1 to get empty tables
    /// that still carry the full column schema, so the add-row handlers can call NewRow on the
    /// session tables right away.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            Rdlc_Report.Text = txtReportName.Text = lblReportId.Text = Report_Query.Text = string.Empty;
            App_Report.Checked = Allow_Export.Checked = Custom_Query.Checked = false;
            Session["Report_Details"] = dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Function_Name,Order_By,Field_Type,Field_Formula,Display_Name,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,Group_By FROM Custom_Report_Details WHERE Report_Id = -1");
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();
            Session["Report_Tables"] = dtTemp = FunctionClassObj.GetData("SELECT LEFT_TABLE_NAME,Left_Column_Name,Join_Name,Right_Table_Name,Right_Column_Name,Order_No FROM Custom_Report_Tables WHERE Report_Id= -1");
            gvReporttables.DataSource = dtTemp;
            gvReporttables.DataBind();
            Session["Report_Search"] = dtTemp = FunctionClassObj.GetData("SELECT Search_Field,Display_Field,Default_Value,Allow_Null,By_Other_Db,Control_Type,Combo_Value,Default_Operator,Order_No,Parameter FROM Custom_report_SearchFields  WHERE Report_Id = -1");
            gvSearchFields.DataSource = dtTemp;
            gvSearchFields.DataBind();
            // Every user except User_Id 1 is listed unchecked.
            dtTemp = FunctionClassObj.GetData("SELECT User_Master.User_Id,User_Master.User_Name,'False' IsChecked FROM User_Master WHERE User_Id != 1 ");
            dlUsers.DataSource = dtTemp;
            dlUsers.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayMessage(ex.Message);
        }
    }

    /// <summary>
    /// Handles the toolbar commands Add, Delete, Save, Cancel and First/Next/Previous/Last; the
    /// image button handlers forward these same names to base.MyButtonClick. An early return inside
    /// the try block skips the final ButtonEnableDisable call, so a denied or rejected action
    /// leaves the toolbar as it was.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case ("Add"):
                    // The rights labels hold the text "False" when the right is missing. On a
                    // denied Add, base.cancel() is called before returning.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        base.cancel();
                        return;
                    }
                    // Add only switches the mode; the row is created later by the Save branch,
                    // which inserts when lblMode is "Add".
                    lblMode.Text = "Add";
                    txtReportName.Focus();
                    break;
                case ("Delete"):
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // Detail and table rows for the report are removed before the base delete.
                    // rowId comes from lblRowId, which DisplayData filled from row_id.
                    FunctionClassObj.ExecuteCommand("DELETE Custom_Report_Details WHERE Report_Id  = " + lblReportId.Text);
                    FunctionClassObj.ExecuteCommand("DELETE Custom_Report_Tables WHERE Report_Id =" + lblReportId.Text);
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete"); //Delete code written in base page
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    base.AddUserLog("Report " + txtReportName.Text + " Deleted.");
                    // After deleting the last report, the mode and position labels are reset to
                    // their empty state.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = ""; lblRowId.Text = "0"; lblCurrentPosition.Text = "0";
                        Master.DisplayError("No more record to delete.");
                    }
                    break;
                case ("Save"):
                    // Save does nothing when no record is loaded and no Add is in progress.
                    if (lblMode.Text == "")
                    { return; }
                    if (lblMode.Text == "Edit" && lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    if (!SaveCheck())
                    { return; }
                    string sCommand;
                    // Single quotes are stripped and every line break (\r\n, a lone \r or a lone
                    // \n) becomes a space, so the stored query is one line. For example "SELECT
                    // a\r\nFROM b" becomes "SELECT a FROM b".
                    sCommand = Report_Query.Text.Replace("'", "").Trim();
                    sCommand = System.Text.RegularExpressions.Regex.Replace(sCommand, @"\r\n?|\n", " ");

                    // In Add mode, INSERT and SELECT SCOPE_IDENTITY() run as one batch, and the
                    // new id goes into lblReportId so the child inserts below attach to the new
                    // report. The checkbox values are written as the strings "True" and "False".
                    if (lblMode.Text == "Add")
                    {
                        lblReportId.Text =
                            FunctionClassObj.ExecuteScalarString(
                            "INSERT INTO " + TableName + " (Report_Name,Report_Query,Allow_Export,Custom_Query,Rdlc_Report,App_Report) VALUES('" +
                            txtReportName.Text.Trim().Replace("'", "''") + "','" + sCommand + "','" + Allow_Export.Checked + "',N'" + Custom_Query.Checked + "','" + Rdlc_Report.Text.Replace("'", "") + "','" + App_Report.Checked + "');SELECT SCOPE_IDENTITY()");
                        base.AddUserLog("Report " + txtReportName.Text + " Added.");
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Report_Name = '" + txtReportName.Text.Trim().Replace("'", "''") + "',Report_Query = '" + sCommand + "',Allow_Export ='" + Allow_Export.Checked + "',Custom_Query = N'" + Custom_Query.Checked + "',Rdlc_Report='" + Rdlc_Report.Text.Replace("'", "") + "',App_Report='" + App_Report.Checked + "' WHERE Report_Id = " + lblReportId.Text);
                        base.AddUserLog("Report " + txtReportName.Text + " Saved.");
                    }
                    // Each child set is replaced wholesale: all rows for the report are deleted,
                    // then every qualifying session row is inserted again. The order of rows in
                    // session therefore becomes the stored order.
                    FunctionClassObj.ExecuteCommand("DELETE Custom_Report_Tables WHERE Report_Id = " + lblReportId.Text);
                    dtTemp = (DataTable)(Session["Report_Tables"]);
                    UpdateDtWithGridView1(gvReporttables, dtTemp);
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Rows whose second column is "0" are skipped. For the join table that
                        // column is Left_Column_Name, by the column order of the SELECT that
                        // loaded it.
                        if (dtTemp.Rows[i][1].ToString() != "0")
                        {
                            FunctionClassObj.ExecuteCommand(
                                "INSERT INTO Custom_Report_Tables(Report_Id,LEFT_TABLE_NAME,Left_Column_Name,Join_Name,Right_Table_Name,Right_Column_Name,Order_No) VALUES("
                            + lblReportId.Text + ",'" + dtTemp.Rows[i]["LEFT_TABLE_NAME"].ToString() + "','" + dtTemp.Rows[i]["Left_Column_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Join_Name"].ToString() + "','" + dtTemp.Rows[i]["Right_Table_Name"].ToString() + "','" + dtTemp.Rows[i]["Right_Column_Name"].ToString() + "','" + dtTemp.Rows[i]["Order_No"].ToString() + "')"
                            );
                        }
                    }
                    FunctionClassObj.ExecuteCommand(
                               "DELETE Custom_Report_Details WHERE Report_Id = " + lblReportId.Text);
                    // Details use the same replace-all pattern. Column index 1 here is
                    // Function_Name, which new rows start with as "0", so a detail row is saved
                    // only once that value has been changed from "0".
                    dtTemp = (DataTable)(Session["Report_Details"]);
                    UpdateDtWithGridView1(gvDetails, dtTemp);
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        if (dtTemp.Rows[i][1].ToString() != "0")
                        {
                            // Field_Serial_No is written as the zero-based loop index, while
                            // Order_No is taken from the row. For three saved rows the serial
                            // numbers are 0, 1 and 2.
                            FunctionClassObj.ExecuteCommand(
                                "INSERT INTO Custom_Report_Details(Report_Id,Field_Name,Field_Formula,Field_Type,Function_Name,Display_Name,Order_By,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,group_By) VALUES("
                            + lblReportId.Text + ",'" + dtTemp.Rows[i]["Field_Name"].ToString() + "','" + dtTemp.Rows[i]["Field_Formula"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Field_Type"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Function_Name"].ToString() + "','" + dtTemp.Rows[i]["Display_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Order_By"].ToString() + "','" + dtTemp.Rows[i]["Criteria"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Visible_Field"].ToString() + "'," + i + "," + dtTemp.Rows[i]["Order_No"].ToString() + ",'" + dtTemp.Rows[i]["Grand_Total"].ToString() + "','" + dtTemp.Rows[i]["Group_By"].ToString() + "')"
                            );
                        }
                    }

                    FunctionClassObj.ExecuteCommand("DELETE Custom_Report_SearchFields WHERE Report_Id = " + lblReportId.Text);
                    // Search fields use the same pattern; column index 1 is Display_Field.
                    // Order_No goes through StringToInt before being written.
                    dtTemp = (DataTable)(Session["Report_Search"]);
                    UpdateDtWithGridView1(gvSearchFields, dtTemp);
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        if (dtTemp.Rows[i][1].ToString() != "0")
                        {
                            FunctionClassObj.ExecuteCommand(
                           "INSERT INTO Custom_report_SearchFields(Report_Id,Search_Field,Display_Field,Default_Value,Allow_Null,By_Other_Db,Control_Type,Combo_Value,Default_Operator,Order_No,Parameter) VALUES("
                           + lblReportId.Text + ",'" + dtTemp.Rows[i]["Search_Field"].ToString() + "','" + dtTemp.Rows[i]["Display_Field"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Default_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Allow_Null"].ToString() + "','" + dtTemp.Rows[i]["By_Other_Db"].ToString() + "','" + dtTemp.Rows[i]["Control_Type"].ToString() + "','" + dtTemp.Rows[i]["Combo_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[i]["Default_Operator"].ToString().Replace("'", "''") + "','" + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) + "','" + dtTemp.Rows[i]["Parameter"].ToString().Replace("'", "''") + "')"
                            );
                        }
                    }
                    // User links are rebuilt from the checklist: one row is inserted for each
                    // checked box, and the user id is taken from the checkbox ToolTip.
                    FunctionClassObj.ExecuteCommand("DELETE Custom_Report_User WHERE Report_Id = " + lblReportId.Text);
                    foreach (DataListItem li in dlUsers.Items)
                    {
                        CheckBox cb = (CheckBox)li.FindControl("User_Name");
                        if (cb.Checked)
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Custom_Report_User(Report_Id,User_Id) Values(" +
                                lblReportId.Text + "," + cb.ToolTip.ToString() + ")");
                        }
                    }
                    // When the query is not custom, it is regenerated from the session join and
                    // detail tables, overwriting what the text box held. In either case the final
                    // text is stored with its quotes doubled.
                    if (Custom_Query.Checked == false)
                    {
                        Report_Query.Text = ReportQuery((DataTable)Session["Report_Tables"], (DataTable)Session["Report_Details"]);
                    }
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Report_Query = '" + Report_Query.Text.Replace("'", "''") + "' WHERE Report_Id =" + lblReportId.Text);
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // The saved report's position is found by numbering all reports in
                    // TableOrderBy order and matching Report_Name. The name check in SaveCheck
                    // keeps that match to one row. For example, with reports A, B and C, saving B
                    // gives position 2.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT Row_No FROM (SELECT *,Row_Number() OVER (ORDER BY "
                    + TableOrderBy + ") AS Row_No FROM " + TableName + ") AS " + TableName + " WHERE Report_Name = '" + txtReportName.Text.Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // Switching to Edit and reloading refreshes lblRowId with the new row_id,
                    // which the next save's timestamp check compares against.
                    lblMode.Text = "Edit"; GetData(); DisplayData();
                    break;
                // Cancel returns to Edit if a record exists and to the blank mode otherwise; the
                // controls are not reloaded here.
                case ("Cancel"):
                    if (dtMain.Rows.Count > 0)
                    { lblMode.Text = "Edit"; }
                    else
                    { lblMode.Text = ""; }
                    break;
                // Navigation only copies currentPosition into lblCurrentPosition, so the next
                // Page_Load starts from the new position.
                case ("First"):
                case ("Next"):
                case ("Previous"):
                case ("Last"):
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
        }
        catch (Exception EX)
        {
            Master.DisplayError("Error :" + EX.Message);
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates before Save and returns false after showing the first error. In Edit mode it first
    /// runs the timestamp check on rowId, then requires Report_Name to be unique under
    /// CheckExisting. The join rows are validated only when tab 0 is active, and the search fields
    /// only when tab 2 is active. Last, the query text is scanned for data-changing keywords.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if ((lblMode.Text == "Edit") && (!FunctionClassObj.CheckTimeStamp(TableName, rowId)))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user."); return false;
        }

        if (FunctionClassObj.CheckExisting(TableName, "Report_Name = '" + txtReportName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Report Name already Exists"); txtReportName.Focus(); return false;
        }

        if (TabContainer1.ActiveTabIndex == 0)
        {
            dtTemp = (DataTable)(Session["Report_Tables"]);
            UpdateDtWithGridView1(gvReporttables, dtTemp);
            // For each join row, the left and right table must differ, and all four table and
            // column names together must not repeat those of any earlier row. For example, with
            // three rows, row index 2 is compared with rows 0 and 1.
            for (int sno = 0; dtTemp.Rows.Count > sno; sno++)
            {
                if (dtTemp.Rows[sno]["Left_Table_Name"].ToString() == dtTemp.Rows[sno]["Right_Table_Name"].ToString())
                {
                    Master.DisplayError("Left and Right Table Name can't be same at row no :" + (sno + 1)); txtReportName.Focus(); return false;
                }
                for (int j = 0; j < sno; j++)
                {

                    if (dtTemp.Rows[j]["Left_Table_Name"].ToString() == dtTemp.Rows[sno]["Left_Table_Name"].ToString())
                    {
                        if (dtTemp.Rows[j]["Right_Table_Name"].ToString() == dtTemp.Rows[sno]["Right_Table_Name"].ToString())
                        {
                            if (dtTemp.Rows[j]["Right_Column_Name"].ToString() == dtTemp.Rows[sno]["Right_Column_Name"].ToString())
                            {
                                if (dtTemp.Rows[j]["Left_Column_Name"].ToString() == dtTemp.Rows[sno]["Left_Column_Name"].ToString())
                                {
                                    Master.DisplayError("Row " + (sno + 1) + " already entered in Row " + (j + 1)); return false;
                                }
                            }
                        }
                    }
                }
                // The "--Select--" checks run only when there are at least two rows. Each pass
                // checks row 1 and the current row, so a table with a single join row skips these
                // checks.
                if (sno > 0)
                {
                    if (dtTemp.Rows[0]["Left_Column_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Left Column row No :" + (1)); return false;
                    }
                    if (dtTemp.Rows[0]["Join_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Join row No :" + (1)); return false;
                    }
                    if (dtTemp.Rows[0]["Right_Table_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Right Table row No :" + (1)); return false;
                    }
                    if (dtTemp.Rows[0]["Right_Column_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Right Column row No :" + (1)); return false;
                    }
                    if (dtTemp.Rows[sno]["Left_Column_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Left Column row No :" + (sno + 1)); return false;
                    }
                    if (dtTemp.Rows[sno]["Join_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Join row No :" + (1 + sno)); return false;
                    }
                    if (dtTemp.Rows[sno]["Right_Table_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Right Table row No :" + (sno + 1)); return false;
                    }
                    if (dtTemp.Rows[sno]["Right_Column_Name"].ToString() == "--Select--")
                    {
                        Master.DisplayError("Select Right Column row No :" + (1 + sno)); return false;
                    }
                }
            }
        }
        if (TabContainer1.ActiveTabIndex == 2)
        {
            string dup;
            dtTemp = (DataTable)(Session["Report_Search"]);
            UpdateDtWithGridView1(gvSearchFields, dtTemp);
            // Two search rows clash when Search_Field plus Display_Field, with spaces replaced by
            // underscores, are equal. For example "Orders.Id" with "Order No" and "Orders.Id" with
            // "Order_No" both give "Orders.IdOrder_No". The error names the later row's display
            // field.
            for (int a = 0; a < dtTemp.Rows.Count; a++)
            {
                dup = dtTemp.Rows[a]["Search_Field"].ToString().Replace(" ", "_") + dtTemp.Rows[a]["Display_Field"].ToString().Replace(" ", "_");
                for (int k = a + 1; k < dtTemp.Rows.Count; k++)
                {
                    if (dup == dtTemp.Rows[k]["Search_Field"].ToString().Replace(" ", "_") + dtTemp.Rows[k]["Display_Field"].ToString().Replace(" ", "_"))
                    {
                        Master.DisplayError("Display Name alredy Exist " + dtTemp.Rows[k]["Display_Field"].ToString()); return false;
                    }
                }
            }
        }
        // Rejects the text if any listed keyword followed by whitespace appears anywhere,
        // case-insensitively. There is no word boundary, so "SELECT Last_Update FROM t" is
        // rejected because "Update " matches. The text checked is what the text box holds before
        // Save regenerates a non-custom query.
        if (System.Text.RegularExpressions.Regex.IsMatch(Report_Query.Text, @"(insert|update|delete|drop|truncate|alter|exec|execute)\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            Master.DisplayError("Only select statements are allowed in report query."); Report_Query.Focus(); return false;
        }
        return true;
    }


    /// <summary>
    /// Each image button forwards its command name to base.MyButtonClick; MyRefresh has a case for
    /// each of these names.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Add");
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Save");
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Cancel");
    }
    protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Delete");
    }

    protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("First");
    }

    protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Previous");
    }

    protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Next");
    }

    protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
    {
        base.MyButtonClick("Last");
    }
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }
    /// <summary>
    /// The second search criterion's validator is active only while a second search field is
    /// chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
        { RequiredFieldValidator2.Enabled = true; } else { RequiredFieldValidator2.Enabled = false; }
    }
    /// <summary>
    /// Tab index 5 holds the search results; opening it clears the search text and lists all
    /// reports.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        if (TabContainer1.ActiveTabIndex == 5)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    /// <summary>
    /// Builds a search over TableName. Each ddSearch item value is a one-letter type flag followed
    /// by a column name. The flag "n" marks a numeric column, so "nReport_Id" selects column
    /// Report_Id and requires a numeric value. Up to two criteria are appended, joined by
    /// RadioButtonList1's value. On success the first match becomes the current record and the
    /// matches fill dgvSearchGrid.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string sFields = string.Empty;
            int CntField = 0;
            // Every real dropdown entry becomes a selected column, with its flag letter removed by
            // Substring(1).
            for (int t = 0; t < ddSearch.Items.Count; t++)
            {
                if (ddSearch.Items[t].Value != "--Select--")
                {
                    if (sFields == string.Empty)
                    {
                        sFields = ddSearch.Items[t].Value.Substring(1);
                    }
                    else
                    {
                        sFields = sFields + ", " + ddSearch.Items[t].Value.Substring(1);
                    }
                    CntField = CntField + 1;
                }
            }
            // row_number() over Report_Name gives each report an SrNo, which matches the position
            // numbering the base page navigation uses through TableOrderBy.
            string sCommand = "SELECT * FROM (SELECT row_number() OVER (ORDER BY Report_Name) SrNo, " + sFields + " FROM " + TableName + ") " + TableName;
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                sCommand = sCommand + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A numeric column with a non-numeric value stops the search and reloads the
                // current record.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text); GetData(); DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // "Start With", "End With" and "Like" become LIKE patterns with % placed
                // accordingly, and single quotes are stripped from the value. Any other operator
                // text is used as is. For example "=" with Report_Name and "Sales" gives " WHERE
                // Report_Name= 'Sales' ".
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    sCommand = sCommand + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    sCommand = sCommand + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    sCommand = sCommand + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    sCommand = sCommand + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                // The second criterion follows the same rules, joined to the first by
                // RadioButtonList1's selected value. It is only added when a first criterion is
                // present.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    sCommand = sCommand + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text); GetData(); DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                    {
                        sCommand = sCommand + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        sCommand = sCommand + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        sCommand = sCommand + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        sCommand = sCommand + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            // The results are sorted by Report_Name, the same order that numbers SrNo, so the
            // first row carries the lowest matching position.
            dtTemp = FunctionClassObj.GetData(sCommand + " Order BY Report_Name");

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
            // The record is reloaded even when nothing was found; in that case the position is the
            // one lblCurrentPosition already held.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text); GetData(); DisplayData();
            TabContainer1.ActiveTabIndex = 5;
        }
        catch (Exception ex) { Master.DisplayError(ex.Message); }
    }
    /// <summary>
    /// The Edit command in the results grid takes the SrNo from cell 1 as the new position, loads
    /// that record and switches back to the first tab.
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
    /// Column 0 of the results grid is hidden, the grid is rendered to an HTML string in
    /// Session["PrintMe"], and a client-side call to PrintOpen() is registered.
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
    /// Hides column 0 of the results grid and passes the grid to base.ExportData with an .xls file
    /// name.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "CampaignMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "CampaignMaster.doc", "Word");
    }
    /// <summary>
    /// "Add" allows only Save and Cancel. "Edit" enables every button. Any other mode, including
    /// the empty string, enables only Add.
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
    /// <summary>
    /// The details grid's Edit command inserts a blank row above the clicked row instead of editing
    /// it. The new row starts with placeholder "0" in Field_Name and Function_Name and
    /// Visible_Field true. Order_No is renumbered 1..n. e.Cancel keeps the grid out of edit mode.
    /// For example, with 3 rows and a click on index 1, the new row takes index 1 and Order_No
    /// becomes 1,2,3,4.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Details"]);
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Formula"] = "";
        dr["Display_Name"] = "";
        dr["Field_Type"] = "";
        dr["Order_By"] = false;
        dr["Group_By"] = false;
        dr["Visible_Field"]
            = true;
        dr["Grand_Total"] = "";
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        int i;
        for (i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp, ref gvDetails);
        e.Cancel = true;
    }
    /// <summary>
    /// The clicked row is removed from the session table and the remaining rows are renumbered
    /// 1..n, so there are no gaps for the up/down handlers.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Details"]);
        UpdateDtWithGridView1(gvDetails, dtTemp);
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
    /// Appends a blank detail row with the same defaults as the insert handler, then renumbers
    /// Order_No.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Details"]);
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Report_Details"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Type"] = ""; dr["Order_By"] = false; dr["Group_By"] = false; dr["Visible_Field"] = true; dr["Grand_Total"] = "";
        dtTemp.Rows.Add(dr);
        int i;
        for (i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Details"] = dtTemp;
        FillGrid(dtTemp, ref gvDetails);
    }
    /// <summary>
    /// Fills each detail row's controls from the session table at the same index, so the grid must
    /// be bound from that table in the same order. The field list comes from GetFields and is
    /// queried once for every data row. Entry 0 is "--Select--" with value "0", and entry 1 is
    /// "--Formula", which ReportQuery treats as a free-text formula.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        DataTable dtColumns;
        dtTemp = (DataTable)(Session["Report_Details"]);

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlTable_Coloumn = (DropDownList)(e.Row.FindControl("Field_Name"));
            DropDownList ddlGrand_Total = (DropDownList)(e.Row.FindControl("Grand_Total"));
            DropDownList ddlFunction = (DropDownList)(e.Row.FindControl("Function_Name"));
            TextBox txtField_Type = (TextBox)(e.Row.FindControl("Field_Type"));
            dtColumns = GetFields();
            if (ddlTable_Coloumn != null)
            {
                ddlTable_Coloumn.DataSource = dtColumns;
                ddlTable_Coloumn.DataTextField = "Name";
                ddlTable_Coloumn.DataValueField = "Name";
                ddlTable_Coloumn.DataBind();
                ddlTable_Coloumn.Items.Insert(0, "--Select--");
                ddlTable_Coloumn.Items[0].Value = "0";
                ddlTable_Coloumn.Items.Insert(1, "--Formula");
                ddlTable_Coloumn.Items[1].Value = "--Formula";
                FunctionClassObj.SelectValue(ref ddlTable_Coloumn, dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString());
            }
            if (ddlFunction != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString() != string.Empty)
                {
                    FunctionClassObj.SelectValue(ref ddlFunction, dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString());
                }
            }
            if (ddlGrand_Total != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString() != string.Empty)
                {
                    FunctionClassObj.SelectValue(ref ddlGrand_Total, dtTemp.Rows[e.Row.RowIndex]["Grand_Total"].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Removes the clicked join row, renumbers Order_No and rebinds through FillGrid, which shows a
    /// placeholder when the table ends up empty.
    /// </summary>
    protected void gvReporttables_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Tables"]);
        UpdateDtWithGridView1(gvReporttables, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Tables"] = dtTemp;
        FillGrid(dtTemp, ref gvReporttables);
    }

    /// <summary>
    /// The join grid's Edit command inserts an empty row at the clicked index, as the details grid
    /// does, and cancels the edit mode.
    /// </summary>
    protected void gvReporttables_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Tables"]);
        UpdateDtWithGridView1(gvReporttables, dtTemp);
        Session["Report_Tables"] = dtTemp;
        DataRow dr = dtTemp.NewRow();

        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Tables"] = dtTemp;
        FillGrid(dtTemp, ref gvReporttables);
        e.Cancel = true;
    }

    /// <summary>
    /// Binds each join row's dropdowns. The table lists come from sys.tables with Type 'U'. The
    /// column lists are queried for the table currently selected in that row, using '0' when none
    /// is chosen so that the list comes back empty. Each table dropdown's ToolTip stores its row
    /// index so its change handler can find the matching column dropdown.
    /// </summary>
    protected void gvReporttables_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Tables"]);

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlLeft_Table_Name = (DropDownList)(e.Row.FindControl("Left_Table_Name"));
            DropDownList ddlLeft_Column_Name = (DropDownList)(e.Row.FindControl("Left_Column_Name"));
            DropDownList ddlRight_Table_Name = (DropDownList)(e.Row.FindControl("Right_Table_Name"));
            DropDownList ddlRight_Column_Name = (DropDownList)(e.Row.FindControl("Right_Column_Name"));
            DropDownList ddlJoin = (DropDownList)(e.Row.FindControl("Join_Name"));

            if (ddlLeft_Table_Name != null && ddlLeft_Column_Name != null
                && ddlRight_Table_Name != null && ddlRight_Column_Name != null && ddlJoin != null)
            {
                FunctionClassObj.BindDropDown(ref ddlLeft_Table_Name, "SELECT NAME,NAME FROM sys.tables WHERE Type='U' ORDER BY 1 ");
                FunctionClassObj.SelectValue(ref ddlLeft_Table_Name, dtTemp.Rows[e.Row.RowIndex]["Left_Table_Name"].ToString());
                ddlLeft_Table_Name.ToolTip = e.Row.RowIndex.ToString();
                FunctionClassObj.BindDropDown(ref ddlLeft_Column_Name, "select sys.columns.NAME,sys.columns.Name from sys.columns JOIN sys.Tables ON sys.columns.Object_Id  = sys.Tables.Object_Id WHERE sys.Tables.Name ='" + (ddlLeft_Table_Name.SelectedValue == "--Select--" ? "0" : ddlLeft_Table_Name.SelectedValue) + "' ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddlLeft_Column_Name, dtTemp.Rows[e.Row.RowIndex]["Left_Column_Name"].ToString());
                FunctionClassObj.BindDropDown(ref ddlRight_Table_Name, "SELECT NAME,NAME FROM sys.tables WHERE Type='U' ORDER BY 1 ");
                FunctionClassObj.SelectValue(ref ddlRight_Table_Name, dtTemp.Rows[e.Row.RowIndex]["Right_Table_Name"].ToString());
                ddlRight_Table_Name.ToolTip = e.Row.RowIndex.ToString();
                FunctionClassObj.BindDropDown(ref ddlRight_Column_Name, "select sys.columns.NAME,sys.columns.Name from sys.columns JOIN sys.Tables ON sys.columns.Object_Id  = sys.Tables.Object_Id WHERE sys.Tables.Name ='" + (ddlRight_Table_Name.SelectedValue == "--Select--" ? "0" : ddlRight_Table_Name.SelectedValue) + "' ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddlRight_Column_Name, dtTemp.Rows[e.Row.RowIndex]["Right_Column_Name"].ToString());
                FunctionClassObj.SelectValue(ref ddlJoin, dtTemp.Rows[e.Row.RowIndex]["Join_Name"].ToString());
            }
        }
    }


    /// <summary>
    /// Appends an empty join row, renumbers Order_No and rebinds.
    /// </summary>
    protected void LinkButtonAddReportTable_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Tables"]);
        UpdateDtWithGridView1(gvReporttables, dtTemp);
        Session["Report_Tables"] = dtTemp;
        DataRow dr = dtTemp.NewRow();

        dtTemp.Rows.Add(dr);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["Report_Tables"] = dtTemp;
        FillGrid(dtTemp, ref gvReporttables);
    }

    /// <summary>
    /// Uses the row index kept in the sender's ToolTip to reload that row's left column list for
    /// the newly chosen table.
    /// </summary>
    protected void Left_Table_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlLeft_Column_Name = (DropDownList)(gvReporttables.Rows[FunctionClassObj.StringToInt(((DropDownList)sender).ToolTip)].FindControl("Left_Column_Name"));
        FunctionClassObj.BindDropDown(ref ddlLeft_Column_Name, "select sys.columns.NAME,sys.columns.Name from sys.columns JOIN sys.Tables ON sys.columns.Object_Id  = sys.Tables.Object_Id WHERE sys.Tables.Name ='" + (((DropDownList)sender).SelectedValue == "--Select--" ? "0" : ((DropDownList)sender).SelectedValue) + "' ORDER BY 1");
    }

    /// <summary>
    /// Reloads the right column list of the same row for the newly chosen table.
    /// </summary>
    protected void Right_Table_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlRight_Column_Name = (DropDownList)(gvReporttables.Rows[FunctionClassObj.StringToInt(((DropDownList)sender).ToolTip)].FindControl("Right_Column_Name"));
        FunctionClassObj.BindDropDown(ref ddlRight_Column_Name, "select sys.columns.NAME,sys.columns.Name from sys.columns JOIN sys.Tables ON sys.columns.Object_Id  = sys.Tables.Object_Id WHERE sys.Tables.Name ='" + (((DropDownList)sender).SelectedValue == "--Select--" ? "0" : ((DropDownList)sender).SelectedValue) + "' ORDER BY 1");
    }

    /// <summary>
    /// Binds each search row. Search_Field lists the same "Table.Column" names as the details grid,
    /// with "--Select--" valued "0". The control type and default operator are selected from the
    /// session row at the same index.
    /// </summary>
    protected void gvSearchFields_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Search"]);

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlSearchField = (DropDownList)(e.Row.FindControl("Search_Field"));
            DropDownList ddlControl_Type = (DropDownList)(e.Row.FindControl("Control_Type"));
            DropDownList ddloperator = (DropDownList)(e.Row.FindControl("Default_Operator"));
            if (ddlControl_Type != null && ddlSearchField != null)
            {
                DataTable dt = GetFields();

                ddlSearchField.DataSource = dt;
                ddlSearchField.DataTextField = "Name";
                ddlSearchField.DataValueField = "Name";
                ddlSearchField.DataBind();
                ddlSearchField.Items.Insert(0, "--Select--");
                ddlSearchField.Items[0].Value = "0";
                FunctionClassObj.SelectValue(ref ddlSearchField, dtTemp.Rows[e.Row.RowIndex]["Search_Field"].ToString());
                FunctionClassObj.SelectValue(ref ddlControl_Type, dtTemp.Rows[e.Row.RowIndex]["Control_Type"].ToString());
            }
            if (ddloperator != null)
            {
                FunctionClassObj.SelectValue(ref ddloperator, dtTemp.Rows[e.Row.RowIndex]["Default_Operator"].ToString());
            }
        }
    }

    /// <summary>
    /// Removes the clicked search row and renumbers Order_No.
    /// </summary>
    protected void gvSearchFields_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Search"]);
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        Session["Report_Search"] = dtTemp;
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
    }

    /// <summary>
    /// Inserts a blank search row at the clicked index with Allow_Null and By_Other_Db false, and
    /// cancels edit mode.
    /// </summary>
    protected void gvSearchFields_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Search"]);
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Report_Search"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        dr["Allow_Null"] = dr["By_Other_Db"] = false;
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        dtTemp.AcceptChanges();
        int i;
        for (i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        Session["Report_Search"] = dtTemp;
        FillGrid(dtTemp, ref gvSearchFields);
        e.Cancel = true;
    }

    /// <summary>
    /// Appends a blank search row with the same defaults.
    /// </summary>
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)(Session["Report_Search"]);
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Report_Search"] = dtTemp;
        DataRow dr = dtTemp.NewRow();
        dr["Allow_Null"] = dr["By_Other_Db"] = false;
        dtTemp.Rows.Add(dr);
        dtTemp.AcceptChanges();
        int i;
        for (i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        Session["Report_Search"] = dtTemp;
        FillGrid(dtTemp, ref gvSearchFields);
    }

    /// <summary>
    /// Returns "Table.Column" names for every column of each table named as a left or right table
    /// in the saved Custom_Report_Tables rows of the current report. With no report id it uses -1
    /// and returns no rows. Because it reads the database, join rows added since the last save do
    /// not yet add fields. An example entry is "Orders.Amount".
    /// </summary>
    public DataTable GetFields()
    {
        DataTable dt = new DataTable();
        string sReportId = string.IsNullOrEmpty(lblReportId.Text.Trim()) ? "-1" : lblReportId.Text;
        dt = FunctionClassObj.GetData("SELECT SYS.Tables.Name + '.' + SYS.COLUMNS.Name Name,SYS.Tables.Name + '.' + SYS.COLUMNS.Name NAME  FROM SYS.COLUMNS  JOIN SYS.Tables ON SYS.COLUMNS.Object_Id =SYS.TABLES.Object_Id  WHERE SYS.Tables.Name  IN(select Left_Table_Name FROM Custom_Report_Tables WHERE REPORT_ID =" + sReportId + " UNION  select Right_Table_Name from Custom_Report_Tables WHERE REPORT_ID =" + sReportId + " ) ORDER BY 1");
        return dt;
    }
    /// <summary>
    /// CommandArgument holds the clicked row's Order_No. UP swaps that Order_No with the row one
    /// position earlier, DOWN with the row one position later, and then the table is sorted by
    /// Order_No. This assumes row position matches Order_No. For example, with Order_No 1,2,3 and
    /// UP on 2, rows 0 and 1 get 2 and 1, and after sorting the clicked row is first.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton b = (LinkButton)(sender);
        dtTemp = (DataTable)(Session["Report_Details"]);
        UpdateDtWithGridView(gvDetails, dtTemp);
        int RowId = FunctionClassObj.StringToInt(b.CommandArgument.ToString());
        if (b.Text == "UP")
        {
            if (RowId > 1)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId - 1;
                        dtTemp.Rows[i - 1]["Order_No"] = RowId;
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
            // DOWN is ignored on the last row, where Order_No equals the row count.
            if (RowId < dtTemp.Rows.Count)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId + 1;
                        dtTemp.Rows[i + 1]["Order_No"] = RowId;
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
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["Report_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    /// <summary>
    /// Moves a join row up or down with the same Order_No swap and sort as the details grid.
    /// </summary>
    protected void lnkBtnUP_Click(object sender, EventArgs e)
    {
        LinkButton b = (LinkButton)(sender);
        dtTemp = (DataTable)(Session["Report_Tables"]);
        UpdateDtWithGridView(gvReporttables, dtTemp);
        int RowId = FunctionClassObj.StringToInt(b.CommandArgument.ToString());
        if (b.Text == "UP")
        {
            if (RowId > 1)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId - 1;
                        dtTemp.Rows[i - 1]["Order_No"] = RowId;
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
            if (RowId < dtTemp.Rows.Count)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId + 1;
                        dtTemp.Rows[i + 1]["Order_No"] = RowId;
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
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["Report_Tables"] = dtTemp;
        gvReporttables.DataSource = dtTemp;
        gvReporttables.DataBind();
    }
    /// <summary>
    /// Moves a search row up or down with the same Order_No swap and sort.
    /// </summary>
    protected void lnkUpDownSearch_Click(object sender, EventArgs e)
    {
        LinkButton b = (LinkButton)(sender);
        dtTemp = (DataTable)(Session["Report_Search"]);
        UpdateDtWithGridView(gvSearchFields, dtTemp);
        int RowId = FunctionClassObj.StringToInt(b.CommandArgument.ToString());
        if (b.Text == "UP")
        {
            if (RowId > 1)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId - 1;
                        dtTemp.Rows[i - 1]["Order_No"] = RowId;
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
            if (RowId < dtTemp.Rows.Count)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == RowId)
                    {
                        dtTemp.Rows[i]["Order_No"] = RowId + 1;
                        dtTemp.Rows[i + 1]["Order_No"] = RowId;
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
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["Report_Search"] = dtTemp;
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
    }
    /// <summary>
    /// Binds the table to the grid. An empty table gets one blank row so the grid renders, and that
    /// row's cells are merged into a single cell spanning all columns that reads "No Field Added.".
    /// The blank row comes from dtTemp.NewRow, and callers pass dtTemp itself, so the row stays in
    /// the session table.
    /// </summary>
    public void FillGrid(DataTable paraDt, ref GridView gv)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gv.DataSource = paraDt;
                gv.DataBind();
            }
            else
            {
                paraDt.Rows.Add(dtTemp.NewRow());
                gv.DataSource = paraDt;
                gv.DataBind();
                int columnCount = gv.Rows[0].Cells.Count;
                gv.Rows[0].Cells.Clear();
                gv.Rows[0].Cells.Add(new TableCell());
                gv.Rows[0].Cells[0].ColumnSpan = columnCount;
                gv.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
    public void FillGridSearch(DataTable paraDt, ref GridView gv)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gv.DataSource = paraDt;
                gv.DataBind();
            }
            else
            {
                gv.DataSource = paraDt;
                gv.DataBind();
                int columnCount = gv.Rows[0].Cells.Count;
                gv.Rows[0].Cells.Clear();
                gv.Rows[0].Cells.Add(new TableCell());
                gv.Rows[0].Cells[0].ColumnSpan = columnCount;
                gv.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }

    /// <summary>
    /// Builds a SELECT from the detail fields and join rows. Only visible fields are selected. A
    /// "--Formula" field uses its formula text, and a field with a function becomes FUNC(field)
    /// with an alias. The display name is added as a bracketed alias. Group By collects field names
    /// or formulas. Order By uses 1-based positions among the selected fields. Criteria apply to
    /// every non-formula field, visible or not.
    /// </summary>
    protected string ReportQuery(DataTable dtTables, DataTable dtReportField)
    {
        string sSql = "", sGroupBy = "", sOrderBy = "", sCriteria = "", Temp = "", sFromTable = "", sFields = "";
        int nSelectNo = 0;
        // Zero detail rows give "SELECT * ".
        if (dtReportField.Rows.Count == 0)
        {
            sSql = "SELECT * ";
        }
        else
        {
            sSql = "SELECT ";
        }
        for (int i = 0; i < dtReportField.Rows.Count; i++)
        {
            if (dtReportField.Rows[i]["Visible_Field"].ToString().ToLower() == "true")
            {
                nSelectNo++;
                Temp = "";
                if (dtReportField.Rows[i]["Field_Name"].ToString() == "--Formula")
                {
                    Temp = Temp + " " + dtReportField.Rows[i]["Field_Formula"].ToString();
                }
                else if (dtReportField.Rows[i]["Function_Name"].ToString() != "--Select--")
                {
                    // With no display name, the alias is the field name without dots or brackets
                    // plus "_" and the function. For example SUM on Orders.Amount gives
                    // "SUM(Orders.Amount) OrdersAmount_SUM".
                    Temp = Temp + dtReportField.Rows[i]["Function_Name"].ToString() + "(" + dtReportField.Rows[i]["Field_Name"].ToString() + ") ";
                    if (string.IsNullOrEmpty(dtReportField.Rows[i]["Display_Name"].ToString()))
                    {
                        Temp = Temp + dtReportField.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dtReportField.Rows[i]["Function_Name"].ToString();
                    }
                }
                else
                {
                    Temp = Temp + dtReportField.Rows[i]["Field_Name"].ToString();
                }
                if (!string.IsNullOrEmpty(dtReportField.Rows[i]["Display_Name"].ToString().Trim()))
                {
                    Temp = Temp + " [" + dtReportField.Rows[i]["Display_Name"].ToString() + "]";
                }

                if (string.IsNullOrEmpty(sFields))
                {
                    sFields = Temp;
                }
                else
                {
                    sFields = sFields + "," + Temp;
                }

                if (Convert.ToBoolean(dtReportField.Rows[i]["Group_By"].ToString()))
                {
                    if (string.IsNullOrEmpty(sGroupBy))
                    {
                        sGroupBy = sGroupBy + (dtReportField.Rows[i]["Field_Name"].ToString() == "--Formula" ? dtReportField.Rows[i]["Field_Formula"].ToString() : dtReportField.Rows[i]["Field_Name"].ToString());
                    }
                    else
                    {
                        sGroupBy = sGroupBy + "," + (dtReportField.Rows[i]["Field_Name"].ToString() == "--Formula" ? dtReportField.Rows[i]["Field_Formula"].ToString() : dtReportField.Rows[i]["Field_Name"].ToString());
                    }
                }
                // Order By uses nSelectNo, the field's position among visible fields. If the
                // second and fourth visible fields are sorted, the result is "Order By 2,4".
                if (Convert.ToBoolean(dtReportField.Rows[i]["Order_By"].ToString()))
                {
                    if (string.IsNullOrEmpty(sOrderBy))
                    {
                        sOrderBy = sOrderBy + nSelectNo.ToString();
                    }
                    else
                    {
                        sOrderBy = sOrderBy + "," + nSelectNo.ToString();
                    }
                }
            }
            // Each criterion is uppercased and split on " OR " and " AND ". Parts with <, > or =
            // are prefixed with the field name, other parts get "field = ". For example,
            // Orders.Amount with ">100 or <5" gives " (  Orders.Amount >100 OR Orders.Amount <5
            // )". Uppercasing also changes quoted values, so 'abc' becomes 'ABC'. Criteria from
            // different fields are joined with AND.
            if (!string.IsNullOrEmpty(dtReportField.Rows[i]["Criteria"].ToString().Trim()) && dtReportField.Rows[i]["Field_Name"].ToString() != "--Formula")
            {
                Temp = dtReportField.Rows[i]["Criteria"].ToString().ToUpper();
                Temp = Temp.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#");
                string[] Split1 = Temp.Split('#');
                if (string.IsNullOrEmpty(sCriteria))
                {
                    sCriteria = sCriteria + " ( ";
                }
                else
                {
                    sCriteria = sCriteria + " AND ( ";
                }
                for (int k = 0; k < Split1.Length; k++)
                {
                    if (Split1[k].ToLower().Trim() != "or" && Split1[k].ToLower().Trim() != "and")
                    {
                        if (Split1[k].Contains(">") || Split1[k].Contains("<") || Split1[k].Contains("="))
                        {
                            sCriteria = sCriteria + " " + dtReportField.Rows[i]["Field_Name"].ToString() + " " + Split1[k];

                        }
                        else
                        {
                            sCriteria = sCriteria + " " + dtReportField.Rows[i]["Field_Name"].ToString() + " = " + Split1[k];
                        }
                    }
                    else
                    {
                        sCriteria = sCriteria + " " + Split1[k].ToString();
                    }
                }
                sCriteria = sCriteria + " )";
            }
        }
        // The first join row's left table starts the FROM clause. Each row with a right table adds
        // a JOIN: "Default" gives a plain JOIN, and any other Join_Name is placed before JOIN. The
        // ON condition compares Right.Column = Left.Column using unqualified table names.
        for (int j = 0; dtTables.Rows.Count > j; j++)
        {
            if (j == 0)
            {
                sFromTable = sFromTable + sDatabaseName + ".dbo." + dtTables.Rows[j]["Left_Table_Name"].ToString();
            }
            if (dtTables.Rows[j]["Right_Table_Name"].ToString() != "--Select--")
            {
                sFromTable = sFromTable + (dtTables.Rows[j]["Join_Name"].ToString() == "Default" ? " JOIN " : " " + dtTables.Rows[j]["Join_Name"].ToString() + " JOIN ") + sDatabaseName + ".dbo." + dtTables.Rows[j]["Right_Table_Name"].ToString() + " ON " + dtTables.Rows[j]["Right_Table_Name"].ToString() + "." + dtTables.Rows[j]["Right_Column_Name"].ToString() + " = " + dtTables.Rows[j]["Left_Table_Name"].ToString() + "." + dtTables.Rows[j]["Left_Column_Name"].ToString();
            }

        }
        // "WHERE 1=1" is always present, so the criteria can be appended with AND whether or not
        // other conditions exist.
        sSql = sSql + sFields + " FROM " + sFromTable + (sCriteria != "" ? " WHERE 1=1 AND " + sCriteria : " WHERE 1=1 ") + (sGroupBy != "" ? " GROUP BY " + sGroupBy : "") + (sOrderBy != "" ? " Order By " + sOrderBy : "");
        return sSql;
    }
    /// <summary>
    /// Sets every user checkbox in the list to the state of the select-all box.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (DataListItem li in dlUsers.Items)
        {
            CheckBox cb = (CheckBox)li.FindControl("User_Name");
            cb.Checked = chkSelectAll.Checked;
        }
    }

    /// <summary>
    /// Copy switches to Add mode but keeps the loaded fields, session child tables and user checks,
    /// and only clears the name. The next Save therefore inserts a new report with a copy of the
    /// definition under a new Report_Id.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
            return;
        }
        lblMode.Text = "Add";
        txtReportName.Text = "";
    }
    /// <summary>
    /// The query text box is editable only while Custom_Query is checked; otherwise Save overwrites
    /// its text with the generated query.
    /// </summary>
    protected void Custom_Query_CheckedChanged(object sender, EventArgs e)
    {
        if (Custom_Query.Checked == true)
        { Report_Query.Enabled = true; }
        else
        {
            Report_Query.Enabled = false;
        }
    }
    /// <summary>
    /// Picking a report in the list loads its row directly by Report_Id, using TableQuery when it
    /// is set, or else the default query that adds row_id and row_no. rowId is set from row_id, or
    /// 0 when no row is found, and then DisplayData shows the record. Index 0 is skipped.
    /// </summary>
    protected void ProcessReportList_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (CustomReportList.SelectedIndex > 0)
        {
            string sCommand = "SELECT * FROM (";
            if (!string.IsNullOrEmpty(TableQuery))
            {
                sCommand = sCommand + TableQuery;
            }
            else
            {
                sCommand = sCommand + "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName;
            }
            sCommand = sCommand + ") as " + TableName + " where Report_Id = " + CustomReportList.SelectedValue;
            dtMain = FunctionClassObj.GetData(sCommand);
            if (dtMain.Rows.Count > 0)
            {
                rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
            }
            else
            {
                rowId = 0;
            }
            DisplayData();
        }
    }


}
