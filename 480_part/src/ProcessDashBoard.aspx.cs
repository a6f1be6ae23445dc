/*
 * Edits dashboard definitions stored in Dashboard_Master, each with a process, an input, display
 * options, a query, an ordered list of detail fields, a list of search fields and a set of
 * assigned users. Page_Load restores the record position and mode from labels on every request
 * and, on the first request only, loads a record and shows it through DisplayData. The toolbar
 * handlers pass command names to MyButtonClick, and MyRefresh acts on those same names to add,
 * delete, save, cancel or step between records. The two editable grids keep their rows as
 * DataTables in Session under Dashboard_Details and Dashboard_SearchFields; most grid events pass
 * the grid and that table to UpdateDtWithGridView1, change the table, store it back and rebind.
 * Saving writes the master row, then deletes and re-inserts every child row for the dashboard from
 * those session tables and the user checkboxes, with lblMode ("Add", "Edit" or empty) choosing
 * INSERT or UPDATE and the button states.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;

public partial class ProcessDashBoard : MyDataPage
{
    /// <summary>
    /// Runs before any button or grid event handler on every request, so the values it sets here
    /// are what those handlers see; the button states it sets at the end are set again by MyRefresh
    /// when a command runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // These fields are reassigned on every request and are concatenated into TableQuery here
        // and into the SQL built in MyRefresh and searchRecords, so they must be set before
        // anything else in this method.
        TableName = "Dashboard_Master";
        TableOrderBy = "Dashboard_Id";
        // The query keeps only dashboards whose process is active and listed in
        // Session["UserProcessId"], which is pasted raw inside IN(...) and so must hold a
        // comma-separated id list such as 3,7. row_no numbers those rows by Dashboard_Id, and
        // row_id is the time_stamp converted to int, which DisplayData copies into lblRowId for
        // the concurrency check in SaveCheck.
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + " WHERE Process_Id IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN("+Convert.ToString(Session["UserProcessId"])+"))";

        // The position survives postbacks only through this label, so it must always hold an
        // integer; MyRefresh resets it to "0" after the last record is deleted, and other text
        // would throw a FormatException here before the rest of the page loads.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        // The copy button follows the mode as it stood at the start of the request; handlers that
        // change the mode later in the same request (Add and Cancel in MyRefresh) set its
        // visibility themselves.
        if (lblMode.Text == "Edit")
        {
            btnCopy.Visible = true;
        }
        else
        {
            btnCopy.Visible = false;
        }
        if (!Page.IsPostBack)
        {
            // The page file name, for example "ProcessDashBoard.aspx", and the same name without
            // extension are passed with the user id, and the three right labels are filled by
            // reference; Add, Delete and btnCopy later compare those labels with the text "False".
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // The process list must be filled before DisplayData, because DisplayData selects the
            // record's Process_Id in it and then filters the input list by the selected process.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND PId IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");

            // A query string such as ?Id=12 opens that dashboard by Dashboard_Id; without it
            // GetData is called with no arguments.
            if (Request.QueryString["Id"] != null)
            {
                GetData("Dashboard_Id", Request.QueryString["Id"].ToString());
            }
            else
            {
                GetData();
            }

            DisplayData();
            // With no record to show, clearing the mode makes ButtonEnableDisable fall to its
            // default case, so only the Add button stays enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // The company name is appended to the page title on every request, including postbacks.
        Page.Title = Page.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // This uses the mode after the first-load logic above; a command handled later in the
        // request calls ButtonEnableDisable again from MyRefresh.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// This method is used to display information from database to webpage.
    /// </summary>
    public override void DisplayData()
    {
        // Fills every control from the first row of dtMain, loads the two child grids and the user
        // list for that dashboard, and falls back to ClearData when dtMain is empty; any exception
        // is shown through Master.DisplayError, after which the external link is still refreshed.
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                // lblDashboardId holds the key that every child query below and every save and
                // delete statement in MyRefresh concatenates into its SQL.
                lblDashboardId.Text = dtMain.Rows[0]["Dashboard_Id"].ToString();
                Dashboard_Name.Text = dtMain.Rows[0]["Dashboard_Name"].ToString();
                Refresh_Interval.Text = dtMain.Rows[0]["Refresh_Interval"].ToString();
                Dashboard_Remarks.Text = dtMain.Rows[0]["Dashboard_Remarks"].ToString();
                Dashboard_Query.Text = dtMain.Rows[0]["Dashboard_Query"].ToString();
                // Each flag column is read as text and handed to SelectValue together with its
                // checkbox.
                FunctionClassObj.SelectValue(ref IsEditable, dtMain.Rows[0]["IsEditable"].ToString());
                FunctionClassObj.SelectValue(ref Only_Last_Call_Log, dtMain.Rows[0]["Only_Last_Call_Log"].ToString());
                FunctionClassObj.SelectValue(ref Show_In_New_Window, dtMain.Rows[0]["Show_In_New_Window"].ToString());
                FunctionClassObj.SelectValue(ref Auto_Popup, dtMain.Rows[0]["Auto_Popup"].ToString());
                // The process must be selected before ddlInput_Id is rebound, because that list is
                // filtered by the selected process id; StringToInt converts the selected value for
                // the query.
                FunctionClassObj.SelectValue(ref ddlProcessName, dtMain.Rows[0]["Process_Id"].ToString());
                FunctionClassObj.BindDropDown(ref ddlInput_Id, "SELECT Input_Id,Input_Name FROM Input_Master WHERE Process_Id =" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddlInput_Id, dtMain.Rows[0]["Input_Id"].ToString());

                // This is the Convert(int, time_stamp) value from TableQuery; SaveCheck turns it
                // back into rowId for CheckTimeStamp when saving in Edit mode.
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                dtTemp = FunctionClassObj.GetData("SELECT * FROM DashBoard_Details WHERE Dashboard_Id = " + lblDashboardId.Text + "");

                if (dtTemp.Rows.Count > 0)
                {
                    // Order_No is renumbered 1..n in the order the rows arrive, overwriting stored
                    // values; for example stored numbers 2, 5, 9 become 1, 2, 3. The SELECT has no
                    // ORDER BY, so this numbering follows the order in which SQL Server returns
                    // the rows.
                    for (int k = 0; k < dtTemp.Rows.Count; k++)
                    {
                        dtTemp.Rows[k]["Order_No"] = (k + 1);
                    }
                }

                // Keeping the table in Session lets later postbacks (add, insert, delete, move and
                // save) work on the same rows without reading the database again.
                Session["Dashboard_Details"] = dtTemp;
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();


                // The chained assignment stores the search-field rows in Session and leaves dtTemp
                // pointing at the same table for binding.
                Session["Dashboard_SearchFields"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = " + lblDashboardId.Text + "");
                gvSearchFields.DataSource = dtTemp;
                gvSearchFields.DataBind();


                // The first SELECT lists every user except User_Id 1 who is not assigned to this
                // dashboard with IsChecked 'False'; the UNION adds the assigned users with 'True',
                // and the combined list is sorted by name. On save, each checkbox's ToolTip is
                // read back as the user id.
                string strSql = "SELECT User_Master.User_Id,User_Master.User_Name,'False' IsChecked " +
                                  " FROM User_Master " +
                                  "WHERE User_Id != 1 and User_Id  NOT IN (SELECT User_Id FROM Dashboard_User WHERE Dashboard_Id = '" + lblDashboardId.Text + "') " +
                                  "UNION " +
                                  "SELECT User_Master.User_Id,User_Master.User_Name,'True' IsChecked " +
                                  "FROM User_Master,Dashboard_User " +
                                  "WHERE User_Master.User_Id = Dashboard_User.User_Id " +
                                  "AND Dashboard_User.Dashboard_Id = '" + lblDashboardId.Text + "' ORDER BY User_Name";
                dtTemp = FunctionClassObj.GetData(strSql);

                dlUsers.DataSource = dtTemp;
                dlUsers.DataBind();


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

        // This sits outside the try block, so the process link is refreshed even when loading
        // failed.
        BindExternalLinks();
    }

    /// <summary>
    /// This method is used to Clear data from webpage.
    /// </summary>
    public override void ClearData()
    {
        // Resets the form for a blank dashboard: text boxes and flags cleared, both dropdowns set
        // to their first item, and empty child grids plus an all-unchecked user list bound;
        // exceptions are shown through Master.DisplayMessage, and the external link is always
        // refreshed.
        try
        {
            // lblDashboardId is cleared as well, so no stale key is left for the child queries and
            // save statements.
            Dashboard_Name.Text = lblDashboardId.Text = Refresh_Interval.Text = Dashboard_Remarks.Text = Dashboard_Query.Text = string.Empty;
            IsEditable.Checked = Show_In_New_Window.Checked = Auto_Popup.Checked = false;
            Only_Last_Call_Log.Checked = false;
            // ddlInput_Id is not rebound here, so it keeps the items of whichever process was last
            // selected.
            ddlProcessName.SelectedIndex = ddlInput_Id.SelectedIndex = 0;

            // Filtering on Dashboard_Id -1 is used to get an empty table that still has the child
            // table's columns, so the grid handlers can create rows with Field_Name, Order_No and
            // the other named columns.
            Session["Dashboard_Details"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM Dashboard_Details WHERE Dashboard_Id = -1");
            gvDetails.DataSource = dtTemp;
            gvDetails.DataBind();

            Session["Dashboard_SearchFields"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = -1");
            gvSearchFields.DataSource = dtTemp;
            gvSearchFields.DataBind();


            // Every user except User_Id 1 is listed unchecked, matching the first half of the
            // UNION in DisplayData.
            string strSql = " SELECT User_Master.User_Id,User_Master.User_Name,'False' IsChecked" +
                              "  FROM User_Master " +
                              " WHERE User_Id != 1 ";
            dtTemp = FunctionClassObj.GetData(strSql);
            dlUsers.DataSource = dtTemp;
            dlUsers.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayMessage(ex.Message);
        }

        BindExternalLinks();
    }

    /// <summary>
    /// This method is used to do operations on webpage according the command.
    /// </summary>
    /// <param name="command">e.g. Add,Save,Edit etc.</param>
    public override void MyRefresh(string command)
    {
        // Handles one command name at a time; errors from any case are shown with an "Error :"
        // prefix.
        try
        {
            // The cases are the same strings the toolbar handlers pass to MyButtonClick.
            switch (command)
            {
                case "Add":
                    // Only the exact text "False" blocks the action; any other value in the right
                    // label, including empty, lets it through.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }
                    // Only the mode, copy-button visibility and focus change here.
                    lblMode.Text = "Add";
                    btnCopy.Visible = false;
                    ddlProcessName.Focus();
                    break;
                case "Delete":
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }
                    // The detail rows are removed by Dashboard_Id before the inherited delete
                    // runs, while lblDashboardId still holds the current record's key.
                    FunctionClassObj.ExecuteCommand("DELETE Dashboard_Details WHERE Dashboard_Id  = " + lblDashboardId.Text);

                    // rowId is set from the displayed record's row_id before
                    // base.MyRefresh("Delete") is called.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh("Delete");
                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("Report " + Dashboard_Name.Text + " Deleted.");
                    // When nothing is left, the labels are reset so the next Page_Load still
                    // parses a position and the buttons fall back to Add only.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No more record to delete.");
                    }
                    break;
                case "Save":
                    // Without a mode (no record shown and Add not pressed) a save does nothing and
                    // returns before the button states are recomputed.
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    // SaveCheck also copies the search-field grid into the session table that the
                    // inserts below read.
                    if (!SaveCheck())
                    {
                        return;
                    }
                    
                    // In Add mode the INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the
                    // returned value is the new Dashboard_Id; storing it in lblDashboardId makes
                    // the child inserts below attach to the new row. Checkbox states are written
                    // as the strings "True" or "False", single quotes in text are doubled,
                    // Dashboard_Query is sent as a Unicode N'' literal and Refresh_Interval goes
                    // through StringToInt.
                    if (lblMode.Text == "Add")
                    {
                        lblDashboardId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Dashboard_Name,Process_Id,Refresh_Interval,IsEditable,Only_Last_Call_Log,Dashboard_Remarks,Dashboard_Query,Show_In_New_Window,Auto_Popup,Input_Id) VALUES('" + Dashboard_Name.Text.Trim().Replace("'", "''") + "','" + ddlProcessName.SelectedValue + "','" + FunctionClassObj.StringToInt(Refresh_Interval.Text) + "','" + IsEditable.Checked + "','" + Only_Last_Call_Log.Checked + "','" + Dashboard_Remarks.Text.Replace("'", "''").Trim() + "',N'" + Dashboard_Query.Text.Replace("'", "''").Trim() + "','" + Show_In_New_Window.Checked + "','" + Auto_Popup.Checked + "','" + FunctionClassObj.StringToInt(ddlInput_Id.SelectedValue) + "');SELECT SCOPE_IDENTITY()");
                        AddUserLog("Dashboard " + Dashboard_Name.Text + " Added.");
                    }
                    else
                    {
                        // In Edit mode every column of the row identified by lblDashboardId is
                        // overwritten with the current form values, using the same quoting as the
                        // INSERT.
                        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Dashboard_Name = '" + Dashboard_Name.Text.Trim().Replace("'", "''") + "',Process_Id = " + ddlProcessName.SelectedValue + ",Refresh_Interval = '" + FunctionClassObj.StringToInt(Refresh_Interval.Text) + "',IsEditable = '" + IsEditable.Checked + "',Only_Last_Call_Log = '" + Only_Last_Call_Log.Checked + "',Dashboard_Remarks = '" + Dashboard_Remarks.Text.Replace("'", "''").Trim() + "',Dashboard_Query = N'" + Dashboard_Query.Text.Replace("'", "''").Trim() + "',Show_In_New_Window = '" + Show_In_New_Window.Checked + "',Auto_Popup = '" + Auto_Popup.Checked + "',Input_Id = '" + FunctionClassObj.StringToInt(ddlInput_Id.SelectedValue) + "' WHERE  Dashboard_Id = " + lblDashboardId.Text + "");
                        AddUserLog("Dashboard " + Dashboard_Name.Text + " Saved.");
                    }

                    #region "Grid Details Save"
                    // The details are replaced wholesale: every stored row for the dashboard is
                    // deleted, then each session row is inserted unless its second column holds
                    // "0", the placeholder the add and insert handlers put into new rows.
                    FunctionClassObj.ExecuteCommand("DELETE Dashboard_Details WHERE Dashboard_Id = " + lblDashboardId.Text + "");
                    dtTemp = (DataTable)Session["Dashboard_Details"];
                    for (int j = 0; j < dtTemp.Rows.Count; j++)
                    {
                        if (dtTemp.Rows[j][1].ToString() != "0")
                        {
                            // Order_No is written as an unquoted number, taken from the
                            // renumbering done in DisplayData and the grid handlers.
                            FunctionClassObj.ExecuteCommand("INSERT INTO Dashboard_Details(Dashboard_Id,Field_Name,Field_Formula,Field_Type,Function_Name,Display_Name,Order_By,Criteria,Visible_Field,Order_No) VALUES(" + lblDashboardId.Text + ",'" + dtTemp.Rows[j]["Field_Name"].ToString() + "','" + dtTemp.Rows[j]["Field_Formula"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Field_Type"].ToString() + "','" + dtTemp.Rows[j]["Function_Name"].ToString() + "','" + dtTemp.Rows[j]["Display_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Order_By"].ToString() + "','" + dtTemp.Rows[j]["Criteria"].ToString().Replace("'","''") + "','" + dtTemp.Rows[j]["Visible_Field"].ToString() + "'," + dtTemp.Rows[j]["Order_No"].ToString() + ")");
                        }
                    }
                    #endregion

                    #region "Grid SearchFields Save"
                    // Search fields follow the same delete-then-insert pattern, after one more
                    // pass of the grid values into the session table.
                    FunctionClassObj.ExecuteCommand("DELETE Dashboard_SearchFields WHERE Dashboard_Id = " + lblDashboardId.Text + "");
                    dtTemp = (DataTable)Session["Dashboard_SearchFields"];
                    UpdateDtWithGridView1(gvSearchFields, dtTemp);
                    for (int j = 0; j < dtTemp.Rows.Count; j++)
                    {
                        if (dtTemp.Rows[j][1].ToString() != "0")
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Dashboard_SearchFields(Dashboard_Id,Field_Name,Default_Value,Field_Type,Control_Type,Combo_Value,Display_Field,Allow_Null,By_Other_DB,Formula,Default_Operator) VALUES(" + lblDashboardId.Text + ",'" + dtTemp.Rows[j]["Field_Name"].ToString() + "','" + dtTemp.Rows[j]["Default_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Field_Type"].ToString() + "','" + dtTemp.Rows[j]["Control_Type"].ToString() + "','" + dtTemp.Rows[j]["Combo_Value"].ToString().Replace("'", "''") + "',N'" + dtTemp.Rows[j]["Display_Field"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Allow_Null"].ToString() + "','" + dtTemp.Rows[j]["By_Other_DB"].ToString() + "','" + dtTemp.Rows[j]["Formula"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Default_Operator"].ToString()+"')");
                        }
                    }
                    #endregion
                    // User assignments are rebuilt from the checkboxes: all rows for the dashboard
                    // are deleted and one row is inserted per checked item, using its ToolTip as
                    // User_Id.
                    FunctionClassObj.ExecuteCommand("DELETE Dashboard_User WHERE Dashboard_Id = " + lblDashboardId.Text + "");
                    foreach (DataListItem i1 in dlUsers.Items)
                    {
                        CheckBox chk = (CheckBox)i1.FindControl("User_Name");
                        if (chk.Checked)
                        {
                            FunctionClassObj.ExecuteCommand("INSERT INTO Dashboard_User(Dashboard_Id,User_Id) Values(" + lblDashboardId.Text + "," + chk.ToolTip.ToString() + ")");
                        }
                    }

                    Master.DisplayMessage("Record saved sucessfully!!");
                    // The saved record's position is looked up by name in the same filtered,
                    // Dashboard_Id-ordered numbering as TableQuery, relying on SaveCheck having
                    // rejected a name CheckExisting reports as existing. For example, if the
                    // visible dashboards have ids 4, 9 and 12, saving id 9 gives position 2.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") AS row_no FROM " + TableName + " WHERE Process_Id IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))) AS " + TableName + " WHERE Dashboard_Name = '" + Dashboard_Name.Text.Trim().Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    // After a save the page always returns to Edit mode and reloads the record
                    // from the database, so the grids show the rows just inserted.
                    lblMode.Text = "Edit";
                    GetData();
                    DisplayData();

                    break;
                case "Cancel":
                    // Cancel returns to Edit when records exist and to no mode otherwise, showing
                    // the copy button only in Edit.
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
                    // For navigation this switch only copies currentPosition into the label, so
                    // the next request's Page_Load restores the same position.
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;

            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
        // The early returns in Add, Delete and Save leave the method before this call, so in those
        // cases the buttons keep the states Page_Load gave them.
        ButtonEnableDisable(lblMode.Text);
    }

  
   
    /// <summary>
    /// This function is used to validate data before saving.
    /// </summary>
    /// <returns>true if all data is valid.e.g input required,valid input etc</returns>
    private bool SaveCheck()
    {
        // rowId is parsed from lblRowId in every mode; in Add mode it still holds the last
        // displayed record's value, or "0", and is passed to CheckExisting with the mode.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            // In Edit mode a false result from CheckTimeStamp is reported as the record having
            // been edited or deleted by someone else since it was loaded.
            if (!FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }
        // The name is checked with single quotes doubled, the same way the INSERT and UPDATE quote
        // it.
        if (FunctionClassObj.CheckExisting(TableName, "Dashboard_Name = '" + Dashboard_Name.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Dashboard Name already Exists");
            Dashboard_Name.Focus();
            return false;
        }
        // Automatic popup is accepted only together with Show_In_New_Window.
        if (Auto_Popup.Checked == true)
        {
            if (Show_In_New_Window.Checked == false)
            {
                Master.DisplayError("Show dashboard in new window required for automatic popup dashboard on login.");
                Show_In_New_Window.Focus();
                return false;
            }
        }
        #region "Grid SearchFields Save"

        // The grid values are written into the session table and stored back before validation, so
        // MyRefresh inserts exactly the rows checked here.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;

        if (dtTemp.Rows.Count > 0)
        {
            // Every pair of search rows is compared on Field_Name joined with Display_Field,
            // spaces turned into underscores. For example, Start_Time with "From Date" and
            // Start_Time with "From_Date" both give Start_TimeFrom_Date, so the second row is
            // rejected.
            for (int k = 0; k < dtTemp.Rows.Count; k++)
            {
                string Check1 = dtTemp.Rows[k]["Field_Name"].ToString().Replace(" ", "_") + dtTemp.Rows[k]["Display_Field"].ToString().Replace(" ", "_");
                for (int l = k + 1; l < dtTemp.Rows.Count; l++)
                {
                    string Check2 = dtTemp.Rows[l]["Field_Name"].ToString().Replace(" ", "_") + dtTemp.Rows[l]["Display_Field"].ToString().Replace(" ", "_");
                    if (Check1 == Check2)
                    {
                        Master.DisplayError("Display Name alredy Exist " + dtTemp.Rows[l]["Display_Field"].ToString());
                        return false;
                    }
                }
            }
        }
        #endregion


        #region "Check For DML Queries"

        // The query is rejected when any listed keyword is followed by a whitespace character
        // anywhere in it, in any case; there is no word boundary before the keyword, so text such
        // as "last_update " also matches and is rejected.
        if (Regex.IsMatch(Dashboard_Query.Text, @"(insert|update|delete|drop|truncate|alter|exec|execute|merge|create|grant|revoke|deny)\s", RegexOptions.IgnoreCase))
        {
            Master.DisplayError("Only select statements are allowed in report query.");
            Dashboard_Query.Focus();
            return false;
        }
        #endregion
        return true;
    }

    /// <summary>
    /// Each toolbar handler passes a fixed command name to MyButtonClick; the names match the cases
    /// in MyRefresh.
    /// </summary>
    protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
    {
        MyButtonClick("Add");
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        #region "Detail Grid Update"
        // The detail table is passed through UpdateDtWithGridView1 before and after rebinding,
        // then stored back, so the session copy holds the latest grid contents before the save
        // reads it.
        dtTemp = (DataTable)(Session["Dashboard_Details"]);
        UpdateDtWithGridView1(gvDetails, dtTemp);
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Dashboard_Details"] = dtTemp;
        #endregion

        #region "Search Fields Grid Update"
        // The search-field table goes through the same write, rebind and write sequence, then
        // MyButtonClick("Save") runs with both session tables up to date.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;
        #endregion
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
        // The second criterion's validator is enabled only when a second search field has been
        // chosen.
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
        // Opening tab index 4, the search tab, clears the search text and runs searchRecords
        // without a filter, which lists every dashboard the user's processes allow.
        if (TabContainer1.ActiveTabIndex == 4)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }
    public void searchRecords()
    {
        // Builds a paged search query from the ddSearch items, applies up to two criteria, binds
        // the results to dgvSearchGrid and then reloads the form at the first match or at the
        // unchanged position.
        try
        {
            string SelectField = string.Empty;
            int fieldCount = 0;
            // Each ddSearch value starts with a one-character type prefix followed by a column
            // expression; every item except "--Select--" adds its expression without the prefix to
            // the select list. For example, values "sDashboard_Name" and "nRefresh_Interval" give
            // "Dashboard_Name, Refresh_Interval".
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (SelectField == string.Empty)
                    {
                        SelectField = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        SelectField += ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    fieldCount++;
                }
            }

            // The inner query joins Process to get Process_Name, limits rows to the user's active
            // processes and numbers them as SrNo with the same ORDER BY as TableQuery's row_no;
            // aliasing the derived table back to TableName lets the WHERE below use the same
            // column expressions as the select list.
            string strSql = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, "
                + SelectField + " FROM " + TableName + " JOIN Process ON Process.Pid = " + TableName + ".Process_Id AND " + TableName + ".Process_Id IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN(" + Convert.ToString(Session["UserProcessId"]) + "))) " + TableName;

            // A filter is applied only when both a search text and a field are given; otherwise
            // every row is listed.
            if (txtSearch.Text != string.Empty && (ddSearch.SelectedValue != "--Select--"))
            {
                strSql = strSql + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A field whose value starts with "n" needs numeric text; on failure the error is
                // shown and the current record is reloaded without searching.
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
                // Start With, End With and Like become LIKE patterns 'x%', '%x' and '%x%'; any
                // other operator value is appended as written, so "=" with text abc gives
                // "Dashboard_Name= 'abc'". Single quotes are removed from the search text.
                if (Search_Opr1.SelectedValue == "Start With")
                    strSql = strSql + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    strSql = strSql + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    strSql = strSql + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";


                // The second criterion is joined with the selected RadioButtonList1 value and
                // built the same way, with its own numeric check on txtSearch1.
                if ((ddSearch1.SelectedValue.ToString() != "--Select--"))
                {
                    strSql = strSql + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        strSql = strSql + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        strSql = strSql + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        strSql = strSql + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }

            // Results are ordered by process name and dashboard name for display, while SrNo keeps
            // the Dashboard_Id numbering used for positions.
            dtTemp = FunctionClassObj.GetData(strSql + " ORDER BY Process_Name,Dashboard_Name");
            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first result's SrNo becomes the position, so the form then shows the first
                // match listed.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // This runs whether or not anything matched; with no results the label keeps its
            // previous value and the same record is reloaded.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 4;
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
            // The text of the clicked row's second cell is taken as the record position and the
            // form tab is shown.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // The first grid column is hidden before rendering, and it stays hidden for the rest of
        // this request.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        // The rendered HTML is stored in Session["PrintMe"] and the client script PrintOpen() is
        // registered to run after the postback.
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "PrintOpen()", true);
    }

    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // The search grid is exported without its first column through ExportData, as an Excel
        // file here and as a Word file in the next handler.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "CampaignMaster.doc", "Word");
    }
    public void ButtonEnableDisable(string Mode)
    {
        // Add enables only Save and Cancel; Edit enables every button; any other mode, including
        // empty, enables only Add.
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
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        #region "Save Grid Structure"
        // Posted grid values are saved into the session table before the new row is appended, so
        // edits made in the grid are kept.
        dtTemp = (DataTable)(Session["Dashboard_Details"]);
        UpdateDtWithGridView1(gvDetails, dtTemp);

        Session["Dashboard_Details"] = dtTemp;
        #endregion


        // The new row uses "0" for Field_Name and Function_Name, the same placeholder as the
        // "--Select--" item, which also makes the save skip the row until a field is chosen.
        DataRow dr = dtTemp.NewRow();
        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Type"] = "";
        dr["Order_By"] = false;
        dr["Visible_Field"] = true;
        dtTemp.Rows.Add(dr);

        // Order_No is renumbered 1..n after the append, so the new row takes the last number.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        Session["Dashboard_Details"] = dtTemp;

        FillGrid(dtTemp);
    }

    public void FillGrid(DataTable paraDt)
    {
        // A null table binds nothing. An empty table gets one blank row added to it, which is
        // bound and then shown as a single cell spanning all columns with "No Field Added.". Both
        // callers in this page add a row first, so they take the first branch.
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
            }
            else
            {
                // The blank row comes from dtTemp.NewRow(), so dtTemp must have the same columns
                // as paraDt; in this page they are the same table.
                paraDt.Rows.Add(dtTemp.NewRow());
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
                int totcol = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = totcol;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Called once per grid row during binding; e.Row.RowIndex is used as an index into the
        // session table, so the grid must be bound to that same table in the same row order.
        dtTemp = (DataTable)Session["Dashboard_Details"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Field_Name");
            DropDownList Function_Name = (DropDownList)e.Row.FindControl("Function_Name");
            TextBox Field_Type = (TextBox)e.Row.FindControl("Field_Type");

            // GetFields runs two database queries, and it is called for every data row bound.
            DataTable dtFields = GetFields();

            if (Field_Name != null)
            {
                Field_Name.DataSource = dtFields;
                Field_Name.DataTextField = "ProcessFieldText";
                Field_Name.DataValueField = "ProcessFieldValue";
                Field_Name.DataBind();
                // "--Select--" gets value "0" so placeholder rows select it. Setting SelectedValue
                // to a value not in the list throws ArgumentOutOfRangeException, so a stored
                // Field_Name must exist in the current process's field list.
                Field_Name.Items.Insert(0, "--Select--");
                Field_Name.Items[0].Value = "0";
                Field_Name.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }

            if (Function_Name != null)
            {
                // An empty Function_Name leaves the function dropdown at its default item.
                if (dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString() != String.Empty)
                    Function_Name.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Function_Name"].ToString();
            }

            if (Field_Type != null)
            {
                DataRow[] foundRows;
                // The type shown is the third column of the matching field entry; with no match
                // the text box keeps its current text.
                foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                if (foundRows.Length > 0)
                    Field_Type.Text = foundRows[0][2].ToString();
            }
        }
    }
    /// <summary>
    /// Returns the fields offered for detail rows as text, value (the column expression written to
    /// Field_Name) and type. Fixed call fields come first, then every field of the selected process
    /// from Process_Master and Process_Log; the list is sorted by text and a "--Formula" entry is
    /// put at the top.
    /// </summary>
    public DataTable GetFields()
    {
        DataTable dtTempData = new DataTable();
        dtTempData.Columns.Add("ProcessFieldText");
        dtTempData.Columns.Add("ProcessFieldValue");
        dtTempData.Columns.Add("Field_Type");

        //For Normal Fields
        DataRow dr = dtTempData.NewRow();
        dr[0] = "Agent_Name";
        dr[1] = "Agent_Name";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Agent_Id";
        dr[1] = "Agent_Id";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "File Name";
        dr[1] = "SAN_Filename";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "File Insert Date";
        dr[1] = "SAN_InsertDate";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Phone_No";
        // Some values carry a table prefix built from the selected process id; for process 5 this
        // gives "Process_5_Master.Phone_No".
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Phone_No";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Phone_No(Dialed)";
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Log.Phone_No";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Master_Id";
        dr[1] = "Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id";
        dr[2] = "int";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Extention_No";
        dr[1] = "Extention_No";
        dr[2] = "varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Start_Time";
        dr[1] = "Start_Time";
        dr[2] = "Date Time";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Pick_Time";
        dr[1] = "Pick_Time";
        dr[2] = "Date Time";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "End_Time";
        dr[1] = "End_Time";
        dr[2] = "Date Time";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Call_Type";
        dr[1] = "CallType";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "callstatus";
        dr[1] = "callstatus";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Disposition";
        dr[1] = "Disposition";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        // "Disposition" and "Last Disposition" share the value "Disposition", so selecting by that
        // value picks whichever comes first after sorting, which is "Disposition".
        dr[0] = "Last Disposition";
        dr[1] = "Disposition";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Sub Disposition";
        dr[1] = "SAN_Sub_Disposition";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Campaign_Name";
        dr[1] = "Campaign_Name";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Branch_Name";
        dr[1] = "Branch_Name";
        dr[2] = "Varchar";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "No Of Attempts";
        dr[1] = "No_Of_Attempts";
        dr[2] = "decimal";
        dtTempData.Rows.Add(dr);

        #region "Master Fields"
        // Process fields are bracketed as identifiers, so a Field_Name of Customer Name becomes
        // "[Customer Name]".
        DataTable dtMasterData = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Master WHERE Pid=" + ddlProcessName.SelectedValue);
        for (int j = 0; j < dtMasterData.Rows.Count; j++)
        {
            dr = dtTempData.NewRow();
            dr[0] = dtMasterData.Rows[j]["Field_Description"].ToString();
            dr[1] = "[" + dtMasterData.Rows[j]["Field_Name"].ToString() + "]";
            dr[2] = dtMasterData.Rows[j]["Field_Type"].ToString();
            dtTempData.Rows.Add(dr);
        }
        #endregion

        #region "Log Fields"
        DataTable dtLogData = FunctionClassObj.GetData("SELECT Field_Name,Field_Description,Field_Type FROM Process_Log where Pid=" + ddlProcessName.SelectedValue);
        for (int j = 0; j < dtLogData.Rows.Count; j++)
        {
            dr = dtTempData.NewRow();
            dr[0] = dtLogData.Rows[j]["Field_Description"].ToString();
            dr[1] = "[" + dtLogData.Rows[j]["Field_Name"].ToString() + "]";
            dr[2] = dtLogData.Rows[j]["Field_Type"].ToString();
            dtTempData.Rows.Add(dr);
        }
        #endregion

        // The sort happens before the formula row is inserted, so "--Formula" stays first
        // regardless of sort order.
        dtTempData = FunctionClassObj.SortDataTable(dtTempData, "ProcessFieldText");

        dr = dtTempData.NewRow();
        dr[0] = "--Formula";
        dr[1] = "--Formula";
        dr[2] = string.Empty;
        dtTempData.Rows.InsertAt(dr, 0);

        return dtTempData;
    }
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // The grid's edit command is used to insert a blank row at the clicked row's index rather
        // than to enter edit mode. With three rows, editing the second inserts the blank row at
        // index 1 and renumbers Order_No to 1, 2, 3, 4, moving the old second row to 3.
        dtTemp = (DataTable)Session["Dashboard_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["Dashboard_Details"] = dtTemp;

        DataRow dr;
        dr = dtTemp.NewRow();
        dr["Field_Name"] = dr["Function_Name"] = "0";
        dr["Field_Formula"] = "";
        dr["Display_Name"] = "";
        dr["Field_Type"] = "";
        dr["Order_By"] = false;
        // Rows inserted this way start with Visible_Field false, whereas rows added by
        // LinkButtonAddLink_Click start with it true.
        dr["Visible_Field"] = false;
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        Session["Dashboard_Details"] = dtTemp;

        FillGrid(dtTemp);
    }
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Posted values are saved first so that removing row e.RowIndex removes the row the user
        // clicked with everyone else's edits kept; the remaining rows are renumbered, so deleting
        // row 2 of 1, 2, 3 leaves 1, 2.
        dtTemp = (DataTable)Session["Dashboard_Details"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
        Session["Dashboard_Details"] = dtTemp;
    }



    protected void gvSearchFields_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Works like gvDetails_RowDataBound, but for search rows the type, control type, combo
        // value and other-database flag are taken from the field list and locked unless the row's
        // Field_Name is the formula entry, in which case the stored values are shown and editable.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Field_Name");
            DropDownList Field_Type = (DropDownList)e.Row.FindControl("Field_Type");
            DropDownList Control_Type = (DropDownList)e.Row.FindControl("Control_Type");
            TextBox Combo_Value = (TextBox)e.Row.FindControl("Combo_Value");
            CheckBox By_Other_DB = (CheckBox)e.Row.FindControl("By_Other_DB");
            DropDownList Default_Operator = (DropDownList)e.Row.FindControl("Default_Operator");
            // GetSearchFields runs two database queries, and it is called again further down, so
            // each bound row costs four queries.
            DataTable dtFields = GetSearchFields();
            dtFields = FunctionClassObj.FilterRecords(dtFields, "ProcessFieldText <> '--Formula'");
            if (Field_Name != null)
            {
                Field_Name.DataSource = dtFields;
                Field_Name.DataTextField = "ProcessFieldText";
                Field_Name.DataValueField = "ProcessFieldValue";
                Field_Name.DataBind();
                Field_Name.Items.Insert(0, "--Select--");
                Field_Name.Items[0].Value = "0";
                // The stored Field_Name must be one of the list values or "0", since a missing
                // value makes SelectedValue throw.
                Field_Name.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString();

            }

            if (Default_Operator != null)
            {
                FunctionClassObj.SelectValue(ref Default_Operator, dtTemp.Rows[e.Row.RowIndex]["Default_Operator"].ToString());
            }

            if (Field_Type != null)
            {
                // The comparison lowercases the stored Field_Name and checks it against
                // "--formula", the value of the formula entry.
                if (dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString().ToLower() != "--formula")
                {
                    DataRow[] foundRows;
                    foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                    if (foundRows.Length > 0)
                    {
                        // Field_Type comes from the third column of the field list and is shown
                        // read-only for ordinary fields.
                        FunctionClassObj.SelectValue(ref Field_Type,foundRows[0][2].ToString());
                        Field_Type.Enabled = false;
                    }
                }
                else
                {
                    FunctionClassObj.SelectValue(ref Field_Type, dtTemp.Rows[e.Row.RowIndex]["Field_Type"].ToString());
                    Field_Type.Enabled = true;
                }
            }
            if (Control_Type != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString().ToLower() != "--formula")
                {
                    DataRow[] foundRows;
                    foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                    if (foundRows.Length > 0)
                    {
                        // Control_Type comes from the fourth column of the field list for ordinary
                        // fields.
                        FunctionClassObj.SelectValue(ref Control_Type,foundRows[0][3].ToString());
                        Control_Type.Enabled = false;
                    }
                }
                else
                {
                    FunctionClassObj.SelectValue(ref Control_Type, dtTemp.Rows[e.Row.RowIndex]["Control_Type"].ToString());
                    Field_Type.Enabled = true;
                }
            }

            // The list is reloaded here without the filter applied above before the remaining
            // lookups.
            dtFields = GetSearchFields();
            if (Combo_Value != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString().ToLower() != "--formula")
                {
                    DataRow[] foundRows;
                    foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                    // The combo value comes from the fifth column, and the text box is disabled
                    // for every non-formula row even when no match is found.
                    if (foundRows.Length > 0)
                        Combo_Value.Text = foundRows[0][4].ToString();
                    Combo_Value.Enabled = false;
                }
                else
                {
                    Combo_Value.Text = dtTemp.Rows[e.Row.RowIndex]["Combo_Value"].ToString();
                    Combo_Value.Enabled = true;
                }
            }
            if (By_Other_DB != null)
            {
                if (dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString().ToLower() != "--formula")
                {
                    DataRow[] foundRows;
                    foundRows = dtFields.Select("ProcessFieldValue = '" + dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString() + "'");
                    if (foundRows.Length > 0)
                    {
                        // A null By_Other_DB in the field list, which every fixed entry has, shows
                        // as unchecked.
                        if (foundRows[0][5] != System.DBNull.Value)
                        {
                            By_Other_DB.Checked = Convert.ToBoolean(foundRows[0][5]);
                        }
                        else
                        {
                            By_Other_DB.Checked = false;
                        }
                    }
                    By_Other_DB.Enabled = false;
                }
                else
                {
                    // For formula rows the stored value is parsed from its text, so "True" or
                    // "False" work and other non-empty text would throw a FormatException.
                    if (dtTemp.Rows[e.Row.RowIndex]["By_Other_DB"] != System.DBNull.Value && !string.IsNullOrEmpty(dtTemp.Rows[e.Row.RowIndex]["By_Other_DB"].ToString()))
                    {
                        By_Other_DB.Checked = Convert.ToBoolean(dtTemp.Rows[e.Row.RowIndex]["By_Other_DB"].ToString());
                    }
                    else
                    {
                        By_Other_DB.Checked = false;
                    }
                    By_Other_DB.Enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// Returns the fields offered for search rows with six columns: text, value, type, control
    /// type, combo value and a typed bool By_Other_DB. The fixed entries leave By_Other_DB null;
    /// the per-process fields are merged in, then the list is sorted and a formula entry with value
    /// "--Formula" is put first.
    /// </summary>
    public DataTable GetSearchFields()
    {
        DataTable dtTempData = new DataTable();
        dtTempData.Columns.Add("ProcessFieldText");
        dtTempData.Columns.Add("ProcessFieldValue");
        dtTempData.Columns.Add("Field_Type");
        dtTempData.Columns.Add("Control_Type");
        dtTempData.Columns.Add("Combo_Value");
        dtTempData.Columns.Add("By_Other_DB", typeof(bool));

        //For Normal Fields
        DataRow dr = dtTempData.NewRow();
        dr[0] = "Agent_Name";
        dr[1] = "Agent_Name";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Agent_Id";
        dr[1] = "Agent_Id";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "File Name";
        dr[1] = "SAN_Filename";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "File Insert Date";
        dr[1] = "SAN_InsertDate";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Phone No";
        dr[1] = "Phone_No";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Extention_No";
        dr[1] = "Extention_No";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Start Time";
        dr[1] = "Start_Time";
        dr[2] = "Date Time";
        dr[3] = "Date Time Picker";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Pick Time";
        dr[1] = "Pick_Time";
        dr[2] = "Date Time";
        dr[3] = "Date Time Picker";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "End Time";
        dr[1] = "End_Time";
        dr[2] = "Date Time";
        dr[3] = "Date Time Picker";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Call Type";
        dr[1] = "CallType";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Disposition";
        dr[1] = "callstatus";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Sub Disposition";
        dr[1] = "SAN_Sub_Disposition";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Campaign Name";
        dr[1] = "Campaign_Name";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "Branch_Name";
        dr[1] = "Branch_Name";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        dr = dtTempData.NewRow();
        dr[0] = "No Of Attempts";
        dr[1] = "No_Of_Attempts";
        dr[2] = "Decimal";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.Add(dr);

        #region "Merge Table"
        // The SQL aliases give the process columns the same names as this table, so Merge fills
        // matching columns by name, and MissingSchemaAction.Add adds any column that does not
        // exist yet; process field names are not bracketed here, unlike in GetFields.
        dtTempData.Merge(FunctionClassObj.GetData("SELECT Field_Description ProcessFieldText,Field_Name ProcessFieldValue,Field_Type,Control_Type,Combo_Value,By_Other_DB FROM Process_Master WHERE Pid = " + ddlProcessName.SelectedValue), true, MissingSchemaAction.Add);
        dtTempData.Merge(FunctionClassObj.GetData("SELECT Field_Description ProcessFieldText,Field_Name ProcessFieldValue,Field_Type,Control_Type,Combo_Value,By_Other_DB FROM Process_Log WHERE Pid = " + ddlProcessName.SelectedValue), true, MissingSchemaAction.Add);
        #endregion

        dtTempData = FunctionClassObj.SortDataTable(dtTempData, "ProcessFieldText");

        dr = dtTempData.NewRow();
        dr[0] = "--Formula--";
        dr[1] = "--Formula";
        dr[2] = "Varchar";
        dr[3] = "Text Box";
        dr[4] = "";
        dtTempData.Rows.InsertAt(dr, 0);
        return dtTempData;
    }
    protected void gvSearchFields_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Posted values are saved first, then the clicked row is removed; search rows carry no
        // order number, so nothing is renumbered.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
        Session["Dashboard_SearchFields"] = dtTemp;
    }
    protected void gvSearchFields_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // As in the detail grid, the edit command inserts a blank search row at the clicked index,
        // defaulting Allow_Null to true and By_Other_DB to false.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;
        DataRow dr;
        dr = dtTemp.NewRow();
        dr["Field_Name"] = "0";
        dr["Default_Value"] = "";
        dr["Display_Field"] = "";
        dr["Allow_Null"] = true;
        dr["By_Other_DB"] = false;
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        Session["Dashboard_SearchFields"] = dtTemp;
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
    }
    protected void LinkButtonAddField_Click(object sender, EventArgs e)
    {
        // Appends a blank search row after saving posted values; Field_Name "0" makes the save
        // skip it until a field is chosen.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;
        DataRow dr;
        dr = dtTemp.NewRow();
        dr["Field_Name"] = "0";
        dr["Default_Value"] = "";
        dr["Allow_Null"] = true;
        dr["By_Other_DB"] = false;
        dtTemp.Rows.Add(dr);
        Session["Dashboard_SearchFields"] = dtTemp;

        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
    }
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Sets every user checkbox to the state of the select-all checkbox; nothing is saved until
        // Save.
        foreach (DataListItem i in dlUsers.Items)
        {
            CheckBox chk = (CheckBox)i.FindControl("User_Name");
            chk.Checked = chkSelectAll.Checked;
        }
    }
    protected void Field_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinding between the two writes lets gvSearchFields_RowDataBound fill the type, control
        // type and combo value of the newly chosen field, and the second write copies those into
        // the session table.
        dtTemp = (DataTable)Session["Dashboard_SearchFields"];
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        gvSearchFields.DataSource = dtTemp;
        gvSearchFields.DataBind();
        UpdateDtWithGridView1(gvSearchFields, dtTemp);
        Session["Dashboard_SearchFields"] = dtTemp;
    }
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        // Copying needs the add right, compared with "False" like the Add command.
        if (lblAddRight.Text == "False")
        {
            DisplayMessage("Access Denied.");
            return;
        }
        // Switching to Add while keeping all form values, grid tables and user checks means the
        // next save inserts a new dashboard and re-inserts the child rows under its new id; only
        // the name is cleared, so a unique one must be typed. Page_Load has already set the
        // buttons for this request, so they change on the next request.
        lblMode.Text = "Add";
        Dashboard_Name.Text = "";
    }
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        // CommandArgument holds the row's Order_No; UP swaps it with the row above and any other
        // text swaps it with the row below. Rows are assumed to be sorted by Order_No, so index
        // i-1 or i+1 holds the neighbouring number; for example, UP on row 3 of 1, 2, 3 gives 1,
        // 3, 2 and the sort then swaps the two rows.
        LinkButton lbtn = (LinkButton)sender;
        dtTemp = (DataTable)Session["Dashboard_Details"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        int srNo = FunctionClassObj.StringToInt(lbtn.CommandArgument.ToString());

        if (lbtn.Text == "UP")
        {
            // The first row cannot move up, and in the other branch a row numbered at or above the
            // row count cannot move down.
            if (srNo <= 1)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == srNo)
                {
                    dtTemp.Rows[i]["Order_No"] = srNo - 1;
                    dtTemp.Rows[i - 1]["Order_No"] = srNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (srNo >= dtTemp.Rows.Count)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == srNo)
                {
                    dtTemp.Rows[i]["Order_No"] = srNo + 1;
                    dtTemp.Rows[i + 1]["Order_No"] = srNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        // The table is re-sorted by Order_No so the grid and the later save follow the new order.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["Dashboard_Details"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    protected void BindExternalLinks()
    {
        // The link opens ProcessMaster.aspx for the selected process; a non-numeric selection goes
        // through StringToInt.
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue);
    }
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only the input list is refilled for the newly selected process; the detail and search
        // grids are not rebound here.
        FunctionClassObj.BindDropDown(ref ddlInput_Id, "SELECT Input_Id,Input_Name FROM Input_Master WHERE Process_Id =" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY 1");
    }
}
