/*
 * Edits one user group at a time: the group's header settings plus four rights lists (per-form
 * rights, per-process rights, report rights with a starting day count, and allowed input screens),
 * and copies saved rights down to every user in the group. Page_Load sets the table and sort order
 * and reads the record position from a label, and on first load it checks page rights and loads
 * the current group through GetData and DisplayData. DisplayData fills the header controls and
 * reloads the four lists into Session tables bound to grids. Checkbox and grid events copy grid
 * edits back into those Session tables, and Save validates them in SaveCheck before writing them.
 * Labels such as lblMode, lblGroupId, lblRowId and lblCurrentPosition carry the page state between
 * postbacks.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;
using System.IO;


public partial class Admin_GroupRights :MyDataPage
{
    /// <summary>
    /// Scratch reference reused by the select-all loops to reach each row's checkbox; it holds no
    /// state between calls.
    /// </summary>
    private CheckBox chk;

    #region Properties
    /// <summary>
    /// Hides the base Master with the typed master page so DisplayError, DisplayMessage and
    /// registerpostback can be called directly.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
    #endregion

    #region  Page Load

    /// <summary>
    /// Runs on every request, before any button or grid event handler, so TableName, TableOrderBy
    /// and currentPosition are always set by the time MyRefresh or searchRecords builds SQL from
    /// them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //Change Required parameters here.
        TableName = "User_Mastre_Group_Rights";
        TableOrderBy = "Group_Name";

        // The position label must always hold integer text, because Convert.ToInt32 on a label's
        // empty text throws FormatException.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            // Passes the page file name with and without extension plus the session user id; the
            // three right labels come back by ref and are later compared with the string "False"
            // to block Add, Save and Delete.
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // The dashboard list must be bound before DisplayData, because DisplayData assigns its
            // SelectedValue from the loaded row.
            BindDropDown1(ref Default_Deshboard, "SELECT Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
            GetData();
            DisplayData();

            //if no data in db, system will become add mode
            if (dtMain.Rows.Count <= 0)
                lblMode.Text = "";
            

        }

        // Runs on postbacks too, appending the company name from Company_Setup to the page title
        // on each request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        // Registered on every request rather than only on first load, so both export buttons stay
        // registered with the master page across postbacks.
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Sets the button state from the mode left after loading; MyRefresh calls this again after
        // any toolbar command changes the mode.
        ButtonEnableDisable(lblMode.Text);
 
    }
    #endregion

    #region Data Manipulation Function

    /// <summary>
    /// Shows the first row of dtMain, which GetData loads for the current position, and then
    /// reloads every rights list for that group.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            // lblGroupId must be set before the four loaders below, because each one builds its
            // query from this label.
            lblGroupId.Text = dtMain.Rows[0]["Group_Id"].ToString();
            User_Group.Text = dtMain.Rows[0]["Group_Name"].ToString();
            // Setting SelectedValue to a Dashboard_Id that is not among the bound items throws, so
            // the stored id must exist in Dashboard_Master.
            Default_Deshboard.SelectedValue = dtMain.Rows[0]["Dashboard_Id"].ToString();
            CallLogReport_Days.Text = dtMain.Rows[0]["CallLogReport_Days"].ToString();
            // Edit_Calllog and the disable-selection flag are stored as text and are set through
            // SelectValue rather than by assigning Checked.
            FunctionClassObj.SelectValue(ref Edit_Calllog, Convert.ToString(dtMain.Rows[0]["Edit_Calllog"]));
            FunctionClassObj.SelectValue(ref chk_Disable_field_Selection, Convert.ToString(dtMain.Rows[0]["Disable_Field_selection"]));
            
            UserRights();
            ProcessRights();
            ProcessReportRights();
            InputEntryMaster();
        }
        else
        {
            // No group found: the empty mode enables only Add, and ClearData blanks the form.
            lblMode.Text = "";
            ClearData();
        }
    }

    /// <summary>
    /// Setting the group id to -1 matches no saved rights, so UserRights and ProcessRights list
    /// every form and process with all flags False, and the report and input lists come back empty.
    /// </summary>
    public override void ClearData()
    {
        lblGroupId.Text = "-1";
        User_Group.Text = CallLogReport_Days.Text="";
        chkSelectAll.Checked = chk_User_RightFullControl.Checked = false;
        // Index 0 is the "--Select--" placeholder that BindDropDown1 inserts with value "0".
        Default_Deshboard.SelectedIndex = 0;
        chk_Disable_field_Selection.Checked = Edit_Calllog.Checked = false;
        UserRights();
        ProcessRights();
        ProcessReportRights();
        InputEntryMaster();
    }

    /// <summary>
    /// Builds the per-form rights list as a UNION: forms with no saved row for this group get
    /// 'False' in all four flags, and saved rows are joined to Menu_Master with RegisteredModule =
    /// 1. The result is the working copy that the checkbox events edit and that Save writes back.
    /// </summary>
    public void UserRights()
    {
        string sqlStatement = "SELECT Form_Id,Menu_Name Form_Desc,'False' Form_Open,'False' Form_Update,'False' Form_Insert,'False' Form_Delete FROM Menu_Master "
                            + "WHERE Form_Id NOT IN (SELECT Form_Id FROM User_Rights_Group_Rights WHERE Group_Id = '" + lblGroupId.Text + "') UNION "
                            + "SELECT Menu_Master.Form_Id,Menu_Master.Menu_Name Form_Desc,User_Rights_Group_Rights.Form_Open,User_Rights_Group_Rights.Form_Update,User_Rights_Group_Rights.Form_Insert,User_Rights_Group_Rights.Form_Delete "
                            + "FROM User_Rights_Group_Rights JOIN Menu_Master ON User_Rights_Group_Rights.Form_Id = Menu_Master.Form_Id WHERE RegisteredModule = 1 AND User_Rights_Group_Rights.Group_Id = '" + lblGroupId.Text + "' ORDER BY Form_Desc";

        // Session and dtTemp point to the same DataTable, so later edits made through either one
        // are seen by both.
        Session["dtUserRights"] = dtTemp = FunctionClassObj.GetData(sqlStatement);
        // With no menu rows at all, the grid is not rebound and none of the select-all boxes is
        // touched.
        if (dtTemp.Rows.Count > 0)
        {
            gvUserRights.DataSource = dtTemp;
            gvUserRights.DataBind();

        // A header "all" box is ticked only when this group's count of 'True' rows for that flag
        // equals the total form count; for example, 20 forms with 20 Form_Open = 'True' rows ticks
        // chkOpenUserAll, while 19 leaves it as bound.
        int totalForms = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Id)  totalForm FROM Menu_Master");
        int openUserRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Open) openRights FROM User_Rights_Group_Rights WHERE Form_Open = 'True' and Group_Id = " + lblGroupId.Text);

            if (totalForms == openUserRights)
            {
                CheckBox chkOpenUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkOpenUserAll");
                chkOpenUserAll.Checked = true;
            }
        int insertUserRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Insert) insertRights FROM User_Rights_Group_Rights WHERE Form_Insert = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalForms == insertUserRights)
            {
                CheckBox chkInsertUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkInsertUserAll");
                chkInsertUserAll.Checked = true;
            }
        int updateUserRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Update) updateRights FROM User_Rights_Group_Rights WHERE Form_Update = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalForms == updateUserRights)
            {
                CheckBox chkUpdateUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkUpdateUserAll");
                chkUpdateUserAll.Checked = true;
            }
        int deleteUserRights = FunctionClassObj.ExecuteScalar("SELECT Count(Form_Delete) deleteRights FROM User_Rights_Group_Rights WHERE Form_Delete = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalForms == deleteUserRights)
            {
                CheckBox chkDeleteUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkDeleteUserAll");
                chkDeleteUserAll.Checked = true;
            }

            // Full control is ticked only when all four flag counts reach the total form count.
            if (totalForms == openUserRights && totalForms == insertUserRights && totalForms == updateUserRights && totalForms == deleteUserRights)
                chk_User_RightFullControl.Checked = true;
        }
    }

    /// <summary>
    /// Same pattern as UserRights for processes: saved Process_Rights_Group_Rights rows are joined
    /// to Process, and processes without a row for this group are added with every flag 'False',
    /// ordered by name.
    /// </summary>
    public void ProcessRights()
    {
        string sqlStatement = "SELECT Process.PId as Process_Id,Process.Process_Name,Process_Rights_Group_Rights.View_Process,Process_Rights_Group_Rights.View_Report,Process_Rights_Group_Rights.Import_Data,Process_Rights_Group_Rights.Export_Data FROM Process_Rights_Group_Rights JOIN Process "
                            + "ON Process_Rights_Group_Rights.Process_Id = Process.PId WHERE Process_Rights_Group_Rights.Group_Id = '" + lblGroupId.Text + "' "
                            + "UNION SELECT Pid Process_Id,Process_Name,'False' View_Process,'False' View_Report,'False' Import_Data,'False' Export_Data FROM Process WHERE Pid NOT IN (SELECT Process_Id FROM Process_Rights_Group_Rights WHERE Group_Id = '" + lblGroupId.Text + "') ORDER BY Process_Name ";

        Session["dtProcessRights"] = dtTemp = FunctionClassObj.GetData(sqlStatement);
        if (dtTemp.Rows.Count > 0)
        {
            gvRights.DataSource = dtTemp;
            gvRights.DataBind();

            // Despite their names, the insert, update and delete counts below measure View_Report,
            // Import_Data and Export_Data; each header box is ticked only when its count equals
            // the number of processes.
            int totalProcess = FunctionClassObj.ExecuteScalar("SELECT Count(PId) AS totalProcess FROM Process");
            int openProcessRights = FunctionClassObj.ExecuteScalar("SELECT Count(View_Process) as openRights FROM Process_Rights_Group_Rights WHERE View_Process = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalProcess == openProcessRights)
            {
                CheckBox chkViewAll = (CheckBox)gvRights.HeaderRow.FindControl("chkViewAll");
                chkViewAll.Checked = true;
            }
            int insertProcessRights = FunctionClassObj.ExecuteScalar("SELECT Count(View_Report) as insertRights FROM Process_Rights_Group_Rights WHERE View_Report = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalProcess == insertProcessRights)
            {
                CheckBox chkViewReportAll = (CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll");
                chkViewReportAll.Checked = true;
            }
            int updateProcessRights = FunctionClassObj.ExecuteScalar("SELECT Count(Import_Data) as updateRights FROM Process_Rights_Group_Rights WHERE Import_Data = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalProcess == updateProcessRights)
            {
                CheckBox chkImportDataAll = (CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll");
                chkImportDataAll.Checked = true;
            }
            int deleteProcessRights = FunctionClassObj.ExecuteScalar("SELECT count(Export_Data) as deleteRights FROM Process_Rights_Group_Rights WHERE Export_Data = 'True' AND Group_Id = " + lblGroupId.Text);
            if (totalProcess == deleteProcessRights)
            {
                CheckBox chkExportDataAll = (CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll");
                chkExportDataAll.Checked = true;
            }
            // The process select-all box is ticked only when every one of the four columns is
            // fully granted.
            if (totalProcess == openProcessRights && totalProcess == insertProcessRights && totalProcess == updateProcessRights && totalProcess == deleteProcessRights)
                chkSelectAll.Checked = true;
        }
    }

    /// <summary>
    /// Loads only the saved report rows and binds them directly, so a group with none shows an
    /// empty grid; each row's report dropdown is filled by gvDetails1_RowDataBound, which reads
    /// this Session table.
    /// </summary>
    public void ProcessReportRights()
    {
        Session["dtProcessReportRight"] = dtTemp = FunctionClassObj.GetData("SELECT Report_Id,Report_Days_From FROM Process_Report_Group_Rights where Group_Id =" + lblGroupId.Text);
        gvDetails1.DataSource = dtTemp;
        gvDetails1.DataBind();
    }

    /// <summary>
    /// Loads the allowed input screens; through FillGrid an empty result gains one blank row, and
    /// that row stays in the Session table until Save skips it.
    /// </summary>
    public void InputEntryMaster()
    {
        Session["dtInputEntryMaster"] = dtTemp = FunctionClassObj.GetData("SELECT Input_Id FROM Input_Group_Rights WHERE Group_Id = " + lblGroupId.Text);
        FillGrid(ref gvScreen, dtTemp);
    }

    /// <summary>
    /// Handles the toolbar commands routed through MyButtonClick; each path ends at
    /// ButtonEnableDisable, except the early returns for missing rights or a failed check.
    /// </summary>
    public override void MyRefresh(string command)
    {
        int x;

        DataTable dtUserIds = null;
        switch (command)
        {
            case "Add":
                // Rights labels hold the text "True" or "False" from IsAuthenticatedUser, so only
                // the exact string "False" denies access.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                // The displayed values are not cleared here, so a Save in Add mode inserts
                // whatever the controls hold at that moment.
                lblMode.Text = "Add";
                btnCopy.Visible = false;
                User_Group.Focus();
                break;

            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is set for the base Delete handler, which runs after the group's rights
                // rows have been removed from the four child tables.
                rowId = Convert.ToInt32(lblRowId.Text);
                FunctionClassObj.ExecuteCommand("DELETE User_Rights_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                FunctionClassObj.ExecuteCommand("DELETE Process_Report_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                FunctionClassObj.ExecuteCommand("DELETE Input_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record delete successfully.");
                // The log text uses the group name still shown in the textbox, because the form
                // has not been reloaded yet.
                AddUserLog("Group Right " + User_Group.Text + " Deleted");

                //no more data, set system to Add mode
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Group_Id) FROM User_Mastre_Group_Rights ") == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No more record to delete.");
                    DisplayData();

                }
                break;

            // Order matters: the rights check, then a non-empty mode, then SaveCheck, which both
            // validates and copies the grid edits into the Session tables that the writes below
            // read.
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                if (lblMode.Text == "")
                    return;
                if (SaveCheck() == false)
                {
                    return;
                }

                // The header row is written from the first tab, for a copy, or in Add mode,
                // because a new group has to be inserted before its id exists for the rights rows.
                if (TabContainer1.ActiveTabIndex == 0 || Copy_Group.Checked == true || lblMode.Text == "Add")
                {
                    // The INSERT is followed by SELECT SCOPE_IDENTITY(), so the new identity comes
                    // back into lblGroupId and every later statement uses it; apostrophes are
                    // stripped from the name, and the checkboxes render as "True" or "False".
                    if (lblMode.Text == "Add")

                        lblGroupId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + "(Group_Name,Disable_Field_Selection,Edit_Calllog,CallLogReport_Days,Dashboard_Id) Values('" + User_Group.Text.Replace("'", "").Trim() + "','"
                                                     + chk_Disable_field_Selection.Checked + "','" + Edit_Calllog.Checked + "'," + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "")) + ",'" + Default_Deshboard.SelectedValue + "');SELECT SCOPE_IDENTITY()");
                    else
                    {
                        // In Edit mode the same settings are also pushed to the User_Master rows
                        // whose User_Group_Id matches this group.
                        FunctionClassObj.ExecuteCommand("UPDATE USER_MASTER SET Disable_Field_Selection = '" + chk_Disable_field_Selection.Checked + "',Edit_Calllog = '" + Edit_Calllog.Checked + "',CallLogReport_Days =" + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "")) + ", Dashboard_Id =" + Default_Deshboard.SelectedValue + " WHERE User_Group_Id =" + lblGroupId.Text);

                    }
                    // This also runs right after an insert, rewriting the same values on the new
                    // row.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Group_Name = '" + User_Group.Text.Replace("'", "").Trim() + "',Disable_Field_Selection ='"
                        + chk_Disable_field_Selection.Checked + "',Edit_Calllog ='" + Edit_Calllog.Checked + "',CallLogReport_Days =" + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "")) + ", Dashboard_Id =" + Default_Deshboard.SelectedValue + " WHERE Group_Id =" + lblGroupId.Text);
                }

                // Users of the group are read once here and reused by each tab block below to
                // replace their personal rights.
                dtUserIds = FunctionClassObj.GetData("SELECT USER_ID From User_Master WHERE User_Group_Id = " + lblGroupId.Text);

                // User rights are rewritten wholesale: all of the group's rows are deleted and
                // every Session row is inserted again. The positional VALUES order is group, form,
                // open, insert, update, delete, so it depends on the table's column order.
                if (TabContainer1.ActiveTabIndex == 1 || Copy_Group.Checked == true)
                {
                    FunctionClassObj.ExecuteCommand("DELETE User_Rights_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                    dtTemp = (DataTable)Session["dtUserRights"];
                    for (x = 0; x < dtTemp.Rows.Count; x++)
                        FunctionClassObj.ExecuteCommand("INSERT INTO User_Rights_Group_Rights Values(" + lblGroupId.Text + "," + dtTemp.Rows[x]["Form_Id"] + ",'" + dtTemp.Rows[x]["Form_Open"] + "','" + dtTemp.Rows[x]["Form_Insert"] + "','" + dtTemp.Rows[x]["Form_Update"] + "','" + dtTemp.Rows[x]["Form_Delete"] + "')");
                    // Each member's Rights_Master rows are deleted, then refilled by copying the
                    // group rows just written, with that member's User_Id.
                    for (x = 0; x < dtUserIds.Rows.Count; x++)
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Rights_Master WHERE User_Id = " + dtUserIds.Rows[x]["User_Id"]);
                        FunctionClassObj.ExecuteCommand("INSERT INTO Rights_Master(Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete,User_Id)" +
                               " (Select Form_Id,Form_Open,Form_Insert,Form_Update,Form_Delete," + dtUserIds.Rows[x]["User_Id"] + " FROM User_Rights_Group_Rights where GROUP_Id=" + lblGroupId.Text + ")");
                    }
                }
                // Process rights follow the same delete-and-reinsert pattern, then each member's
                // Process_Rights rows are replaced from the group rows.
                if (TabContainer1.ActiveTabIndex == 2 || Copy_Group.Checked == true)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Group_Rights where Group_Id =" + lblGroupId.Text);
                    dtTemp = (DataTable)Session["dtProcessRights"];
                    for (x = 0; x < dtTemp.Rows.Count; x++)
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Group_Rights Values("
                             + lblGroupId.Text + "," + dtTemp.Rows[x]["Process_Id"] + ",'" + dtTemp.Rows[x]["View_Process"] + "','" + dtTemp.Rows[x]["View_Report"]
                             + "','" + dtTemp.Rows[x]["Import_Data"] + "','" + dtTemp.Rows[x]["Export_Data"] + "')");

                    for (x = 0; x < dtUserIds.Rows.Count; x++)
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Process_Rights WHERE User_Id = " + dtUserIds.Rows[x]["User_Id"]);
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights(Process_Id,View_Process,View_Report,Import_Data,Export_Data,User_Id) " +
                            "(Select Process_Id,View_Process,View_Report,Import_Data,Export_Data," + dtUserIds.Rows[x]["User_Id"] + " FROM Process_Rights_Group_Rights WHERE Group_Id = " + lblGroupId.Text + ")");
                    }

                }
                // Report rows whose Report_Id does not convert to a positive number, such as the
                // "0" placeholders added by the add-row link, are skipped. Values go in as group,
                // Report_Days_From, Report_Id.
                if (TabContainer1.ActiveTabIndex == 3 || Copy_Group.Checked == true)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Process_Report_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                    dtTemp = (DataTable)Session["dtProcessReportRight"];
                    for (x = 0; x < dtTemp.Rows.Count; x++)
                        if (FunctionClassObj.StringToInt(dtTemp.Rows[x]["Report_Id"].ToString()) > 0)
                            FunctionClassObj.ExecuteCommand("INSERT INTO Process_Report_Group_Rights Values("
                                + lblGroupId.Text + "," + FunctionClassObj.StringToInt(dtTemp.Rows[x]["Report_Days_From"].ToString()) + "," + dtTemp.Rows[x]["Report_Id"] + ")");

                    for (x = 0; x < dtUserIds.Rows.Count; x++)
                    {
                        FunctionClassObj.ExecuteCommand("DELETE Process_Rights_Reports WHERE User_Id=" + dtUserIds.Rows[x]["User_Id"]);
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports (Report_Days_From,Report_id,User_Id) " +
                            "(Select Report_Days_From,Report_Id," + dtUserIds.Rows[x]["User_Id"] + " from Process_Report_Group_Rights where Group_id =" + lblGroupId.Text + ")"); ;
                    }
                }
                // Input screens are rewritten for the group only; unlike the other tabs, nothing
                // is copied to individual users here.
                if (TabContainer1.ActiveTabIndex == 4 || Copy_Group.Checked == true)
                {
                    FunctionClassObj.ExecuteCommand("DELETE Input_Group_Rights WHERE Group_Id =" + lblGroupId.Text);
                    dtTemp = (DataTable)Session["dtInputEntryMaster"];
                    for (int i = 0; dtTemp.Rows.Count > i; i++)
                        if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Input_Id"].ToString()) > 0)
                            FunctionClassObj.ExecuteCommand("INSERT INTO Input_Group_Rights(Group_Id,Input_Id) Values('" + lblGroupId.Text + "','" + dtTemp.Rows[i]["Input_Id"].ToString() + "')");
                }
                AddUserLog("Group Rights " + User_Group.Text + " Updated");
                Master.DisplayMessage("Record saved successfully.");

                // Recomputes the saved group's position as its row_number in TableOrderBy order,
                // the same numbering searchRecords exposes as SrNo; for example, groups Admin,
                // Sales and Users give Sales position 2.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() OVER (ORDER BY " + TableOrderBy + ") as row_no "
                     + "FROM " + TableName + ") as " + TableName + " WHERE Group_Id = '" + lblGroupId.Text + "'");

                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // Reloading from the database replaces the Session tables with what was actually
                // stored.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;


            // Cancel does not reload the record; it only restores the mode from whether dtMain has
            // rows.
            case "Cancel":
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
                // Navigation only copies currentPosition into the label, so Page_Load on the next
                // request reads the same position back.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;

        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Returns false after showing an error; on success it has copied the grid state of each tab
    /// being saved into its Session table, which the Save writes depend on.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
        {
            // The timestamp check applies only in Edit mode; a new record has no row to compare
            // against yet.
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                Master.DisplayError("Record is already Edited/Deleted by some other user.");
                return false;
            }
        }

        // The name is compared with apostrophes stripped and trimmed, the same form in which it is
        // stored; the mode and rowId are passed along with the name condition.
        if (FunctionClassObj.CheckExisting(TableName, "Group_Name = '" + User_Group.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId) == true)
        {
            Master.DisplayError("Group already Exists.");
            return false;
        }

        // Enforces the rule that Insert, Update or Delete needs Open on the same form; for
        // example, Form_Update "True" with Form_Open "False" stops the save and names that form.
        // The values are compared as the strings "True" and "False".
        if (TabContainer1.ActiveTabIndex == 1 || Copy_Group.Checked == true)
        {
            dtTemp = (DataTable)Session["dtUserRights"];
            UpdateDtWithGridView(gvUserRights, dtTemp);
            for (int x = 0; x < dtTemp.Rows.Count; x++)
                if (dtTemp.Rows[x]["Form_Insert"].ToString() == "True" || dtTemp.Rows[x]["Form_Update"].ToString() == "True" || dtTemp.Rows[x]["Form_Delete"].ToString() == "True")
                    if (dtTemp.Rows[x]["Form_Open"].ToString() == "False")
                    {
                        Master.DisplayError("Open rights are must for Insert/Update/Delete rights for " + dtTemp.Rows[x]["Form_Desc"].ToString());
                        return false;
                    }
            Session["dtUserRights"] = dtTemp;
        }

        // Same rule for processes: View Report, Import Data or Export Data each require View
        // Process on that row.
        if (TabContainer1.ActiveTabIndex == 2 || Copy_Group.Checked == true)
        {
            dtTemp = (DataTable)Session["dtProcessRights"];
            UpdateDtWithGridView(gvRights, dtTemp);
            for (int x = 0; x < dtTemp.Rows.Count; x++)
                if (dtTemp.Rows[x]["View_Report"].ToString() == "True" || dtTemp.Rows[x]["Import_Data"].ToString() == "True" || dtTemp.Rows[x]["Export_Data"].ToString() == "True")
                    if (dtTemp.Rows[x]["View_Process"].ToString() == "False")
                    {
                        Master.DisplayError("View Process rights are must for View Report/Import Data/Export Data rights for " + dtTemp.Rows[x]["Process_Name"].ToString());
                        return false;
                    }
            Session["dtProcessRights"] = dtTemp;
        }

        // Pairwise duplicate check on Report_Id, reporting the later row as a 1-based number; for
        // example, ids 5, 3, 5 report Row No 3. Two unselected rows both holding "0" also count as
        // duplicates.
        if (TabContainer1.ActiveTabIndex == 3 || Copy_Group.Checked == true)
        {
            dtTemp = (DataTable)Session["dtProcessReportRight"];
            UpdateDtWithGridView(gvDetails1, dtTemp);
            for (int x = 0; x < dtTemp.Rows.Count; x++)
            {
                for (int y = x + 1; y < dtTemp.Rows.Count; y++)
                    if (dtTemp.Rows[x]["Report_Id"].ToString() == dtTemp.Rows[y]["Report_ID"].ToString())
                    {
                        Master.DisplayError("Report Name Already Exist at Row No " + (y + 1));
                        return false;
                    }
            }
            Session["dtProcessReportRight"] = dtTemp;
        }

        // Same pairwise duplicate check for input screens, reporting the later row's 1-based
        // number.
        if (TabContainer1.ActiveTabIndex == 4 || Copy_Group.Checked == true)
        {
            dtTemp = (DataTable)Session["dtInputEntryMaster"];
            UpdateDtWithGridView(gvScreen, dtTemp);

            for (int x = 0; x < dtTemp.Rows.Count; x++)
            {
                for (int y = x + 1; y < dtTemp.Rows.Count; y++)
                    if (dtTemp.Rows[x]["Input_Id"].ToString() == dtTemp.Rows[y]["Input_Id"].ToString())
                    {
                        Master.DisplayError("Screen Name Already Exist at Row No " + (y + 1));
                        return false;
                    }
            }
            Session["dtInputEntryMaster"] = dtTemp;
        }

        return true;
    }
    #endregion

    #region Control Events
    /// <summary>
    /// The toolbar handlers all pass a command name to MyButtonClick, which leads to the MyRefresh
    /// override above.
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
    /// Starts a copy: the id and name are blanked, but the grids and Session tables keep the shown
    /// group's rights, so the next Save in Add mode writes every tab under the new id because
    /// Copy_Group is checked.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        if (lblAddRight.Text == "False")
        {
            base.DisplayMessage("Access Denied.");
            return;
        }
        lblGroupId.Text = User_Group.Text = "";
        Copy_Group.Checked = true;
        lblMode.Text = "Add";
    }

    #endregion
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second condition's validator is enabled only while a second search column is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }
    /// <summary>
    /// Tab index 5 is the search tab; clearing the text makes the search list every group.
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
    /// Search item values carry a one-character type prefix before the column name: Substring(1)
    /// gives the column, and a prefix "n" marks it as numeric.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string columnsToSelect = "";
            int colIndex = 0;
            // Every search column except the placeholder is put in the select list, so the results
            // grid shows all searchable columns.
            for (int i = 0; i < ddSearch.Items.Count; i++)
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (columnsToSelect == "")
                        columnsToSelect = ddSearch.Items[i].Value.Substring(1);
                    else
                        columnsToSelect += ", " + ddSearch.Items[i].Value.Substring(1);
                    colIndex += 1;
                }

            // SrNo is the row_number in TableOrderBy order, which matches the position numbering
            // used by GetData and Save; "Where 1=1" lets the conditions be appended with AND.
            string sqlStatement = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + " ) as SrNo, " + columnsToSelect + " FROM " + TableName + ") AS " + TableName + " Where 1=1 ";
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                sqlStatement += " AND " + ddSearch.SelectedValue.Substring(1);

                // A numeric column with non-numeric text reloads the current record and stops
                // without running the query.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch.Text.Trim()) == false)
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // Start With, End With and Like become LIKE patterns; any other operator value,
                // such as "=", is placed in front of the quoted text as it is. Apostrophes are
                // removed from the search text.
                if (Search_Opr1.SelectedValue == "Start With")
                    sqlStatement += " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    sqlStatement += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    sqlStatement += " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    sqlStatement += Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // RadioButtonList1 supplies the keyword that joins the second condition to the
                    // first.
                    sqlStatement += RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
                    if (ddSearch1.SelectedValue.Substring(0, 1) == "n" && FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()) == false)
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }
                    if (Search_Opr2.SelectedValue == "Start With")
                        sqlStatement += " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        sqlStatement += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        sqlStatement += " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        sqlStatement += Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }

            dtTemp = FunctionClassObj.GetData(sqlStatement);

            // With no match the position is left unchanged; otherwise the first match becomes the
            // current record and the page switches to Edit mode.
            if (dtTemp.Rows.Count == 0)
                Master.DisplayError("No Record Found.");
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
            TabContainer1.ActiveTabIndex = 5;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// Cell 1 holds the row's SrNo, which is used directly as the record position before switching
    /// back to the first tab.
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
    /// Three states: Add allows only Save and Cancel; Edit allows everything and shows Copy; any
    /// other mode, including the empty no-record mode, allows only Add.
    /// </summary>
    public void ButtonEnableDisable(string Mode)
    {
        switch (Mode)
        {
            case "Add":
                imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                btnCopy.Visible = false;
                break;

            case "Edit":

                imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                btnCopy.Visible = true;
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
        // The first column is hidden before rendering so it stays out of the printed HTML; the
        // markup is passed through Session["PrintMe"] to the client-side PrintOpen script.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Excel and Word exports render the same search grid through ExportData under a fixed file
        // name.
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessRights.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ProcessRights.doc", "Word");
    }

    /// <summary>
    /// Binds the first result column as value and the second as text, then inserts a "--Select--"
    /// item with value "0" at index 0; an empty result leaves only that item.
    /// </summary>
    public void BindDropDown1(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable TempTable = FunctionClassObj.GetData(sql);
        templist.DataSource = TempTable;

        if (TempTable.Rows.Count > 0)
        {
            templist.DataValueField = TempTable.Columns[0].ToString();
            templist.DataTextField = TempTable.Columns[1].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "--Select--");
            templist.Items[0].Value = "0";
            templist.SelectedItem.Text = "--Select--";
        }
        else
        {
            templist.Items.Clear();
            templist.Items.Insert(0, "--Select--");
            templist.Items[0].Value = "0";
            templist.SelectedItem.Text = "--Select--";
        }
    }


    #region User Rights
    /// <summary>
    /// Each row checkbox copies the whole grid into the Session table, so the edits survive
    /// postbacks until Save reads them.
    /// </summary>
    protected void Form_OpenUserRights_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void Form_InsertUserRights_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void Form_Update_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void Form_Delete_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    /// <summary>
    /// A header box sets one column in every row to its own state, then syncs the grid into the
    /// Session table.
    /// </summary>
    protected void chkOpenUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvUserRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Open");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void chkInsertUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvUserRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Insert");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void chkUpdateUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvUserRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Update");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    protected void chkDeleteUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvUserRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Delete");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;

    }
    /// <summary>
    /// Full control sets all four columns in every row and the four header boxes to the same state
    /// before syncing.
    /// </summary>
    protected void chk_User_RightFullControl_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvUserRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Open");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Insert");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Update");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gr.Cells[0].FindControl("Form_Delete");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        CheckBox chkOpenUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkOpenUserAll");
        chkOpenUserAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkInsertUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkInsertUserAll");
        chkInsertUserAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkUpdateUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkUpdateUserAll");
        chkUpdateUserAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkDeleteUserAll = (CheckBox)gvUserRights.HeaderRow.FindControl("chkDeleteUserAll");
        chkDeleteUserAll.Checked = ((CheckBox)sender).Checked;

        dtTemp = (DataTable)Session["dtUserRights"];
        UpdateDtWithGridView(gvUserRights, dtTemp);
        Session["dtUserRights"] = dtTemp;
    }
    #endregion


    #region processright

    /// <summary>
    /// Process select-all sets all four process columns and their header boxes, then syncs into the
    /// Session table.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;

            chk = (CheckBox)gr.Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;

            chk = (CheckBox)gr.Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;

            chk = (CheckBox)gr.Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        CheckBox chkViewAll = (CheckBox)gvRights.HeaderRow.FindControl("chkViewAll");
        chkViewAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkViewReportAll = (CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll");
        chkViewReportAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkImportDataAll = (CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll");
        chkImportDataAll.Checked = ((CheckBox)sender).Checked;

        CheckBox chkExportDataAll = (CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll");
        chkExportDataAll.Checked = ((CheckBox)sender).Checked;

        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }

    /// <summary>
    /// Despite the handler names, Open, Insert, Update and Delete here drive View_Process,
    /// View_Report, Import_Data and Export_Data.
    /// </summary>
    protected void chkOpenAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void chkInsertAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void chkUpdateAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvRights.Rows)
        {
            chk = (CheckBox)gr.Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }

    /// <summary>
    /// The remaining process handlers all do the same thing: copy the gvRights state into the
    /// Session table.
    /// </summary>
    protected void Form_Open_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void CheckBox3_CheckedChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    protected void TextBox_TextChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessRights"];
        UpdateDtWithGridView(gvRights, dtTemp);
        Session["dtProcessRights"] = dtTemp;
    }
    #endregion


    #region ReportRights
    /// <summary>
    /// Syncs the grid first so unsaved choices are kept, then appends a row with "0" placeholders
    /// that Save skips unless a report is picked.
    /// </summary>
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessReportRight"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Report_Id"] = "0";
        dr["Report_Days_From"] = "0";
        dtTemp.Rows.Add(dr);
        Session["dtProcessReportRight"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    /// <summary>
    /// Each data row's dropdown is bound from Report_Master and set from the Session row with the
    /// same index, so the Session table must match the grid's row order.
    /// </summary>
    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessReportRight"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)e.Row.FindControl("Report_Id");
            if (ddl != null)
            {
                FunctionClassObj.BindDropDown(ref ddl, "select Report_Id,Report_Name from Report_Master");
                ddl.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }
    }
    /// <summary>
    /// The grid is synced before the row is removed, so edits in the other rows are kept;
    /// AcceptChanges then marks the remaining rows unchanged.
    /// </summary>
    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessReportRight"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["dtProcessReportRight"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }
    /// <summary>
    /// The edit command is used to insert a blank row at the clicked index rather than to edit in
    /// place; for example, clicking index 1 puts the new row at index 1 and pushes the old one
    /// down. The synced table is also stored under Session["dtMaster"].
    /// </summary>
    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["dtProcessReportRight"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtMaster"] = dtTemp;

        DataRow dr = dtTemp.NewRow();
        dr["Report_Id"] = "0";
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);

        Session["dtProcessReportRight"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    /// <summary>
    /// A null table is ignored. An empty table gets one blank row added to the table itself, so the
    /// row persists in Session, and the grid shows it as a single cell spanning every column with
    /// "No Field Added.".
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

                int TotalColumns = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }

    #endregion


    #region Input Entry Rights
    /// <summary>
    /// Appends an input-screen row with Input_Id "0" after syncing the grid; Save skips it unless a
    /// screen is chosen.
    /// </summary>
    protected void LinkButtonScreen_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["dtInputEntryMaster"];
        UpdateDtWithGridView(gvScreen, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dr["Input_Id"] = "0";
        dtTemp.Rows.Add(dr);
        Session["dtInputEntryMaster"] = dtTemp;
        FillGrid(ref gvScreen, dtTemp);
    }

    /// <summary>
    /// Binds each row's dropdown from Input_Master and selects the Session row's Input_Id; the
    /// Session row order must match the grid.
    /// </summary>
    protected void gvScreen_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["dtInputEntryMaster"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddl = (DropDownList)e.Row.FindControl("Input_Id");
            if (ddl != null)
            {
                FunctionClassObj.BindDropDown(ref ddl, "SELECT Input_Id,Input_Name FROM Input_Master");
                ddl.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Input_Id"].ToString();
            }
        }
    }
    /// <summary>
    /// Syncs the grid, removes the chosen row and rebinds; an emptied table gets the FillGrid
    /// placeholder row.
    /// </summary>
    protected void gvScreen_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtInputEntryMaster"];
        UpdateDtWithGridView(gvScreen, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        Session["dtInputEntryMaster"] = dtTemp;
        FillGrid(ref gvScreen, dtTemp);
    }
    /// <summary>
    /// As in the report grid, the edit command inserts a new "0" row at the clicked index instead
    /// of entering edit mode.
    /// </summary>
    protected void gvScreen_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["dtInputEntryMaster"];
        UpdateDtWithGridView(gvScreen, dtTemp);

        DataRow dr = dtTemp.NewRow();
        dr["Input_Id"] = "0";
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        Session["dtInputEntryMaster"] = dtTemp;
        FillGrid(ref gvScreen, dtTemp);
    }

    #endregion

}
