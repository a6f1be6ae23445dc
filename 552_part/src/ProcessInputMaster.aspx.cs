/*
 * Maintains Input_Master records, each tied to an active process the session user may use, plus
 * four child lists per record: Master, Log and Search field rows in Input_Detail, and disposition
 * rows in Input_Disposition. The toolbar buttons pass a command string to MyButtonClick, and
 * MyRefresh handles the same command names. Between postbacks, the hidden labels lblMode,
 * lblCurrentPosition, lblRowId and lblEntryId carry state. The child lists live as DataTables in
 * Session under dtLog, dtMaster, dtSearch and dtDisposition. Each grid event reads its grid back
 * into the table, changes it, stores it and rebinds. Save writes the header row and only the child
 * list whose tab is active, and tab 5 lists search hits.
 */
using System;
using System.Data;
using System.Web;
using System.IO;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;

/// <summary>
/// Implements IRequiresSessionState because all four child lists, the user's process list and the
/// rights checks depend on Session being available on every request.
/// </summary>
public class Admin_ProcessInputMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region Web Controls

    protected System.Web.UI.WebControls.ImageButton imgBtnAdd;
    protected System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected System.Web.UI.WebControls.ImageButton imgBtnDelete;
    protected System.Web.UI.WebControls.ImageButton imgBtnFirst;
    protected System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    protected System.Web.UI.WebControls.ImageButton imgBtnNext;
    protected System.Web.UI.WebControls.ImageButton imgBtnLast;
    protected System.Web.UI.WebControls.ImageButton printButton;
    protected System.Web.UI.WebControls.ImageButton printExcel;
    protected System.Web.UI.WebControls.ImageButton printWord;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    protected System.Web.UI.WebControls.DropDownList ddSearch;
    protected System.Web.UI.WebControls.DropDownList Search_Opr1;
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected System.Web.UI.WebControls.DropDownList ddSearch1;
    protected System.Web.UI.WebControls.DropDownList Search_Opr2;
    protected System.Web.UI.WebControls.TextBox txtSearch1;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected System.Web.UI.WebControls.Button BtnSearch;
    protected System.Web.UI.WebControls.Panel Panel2;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    /// <summary>
    /// Holds the Input_Id of the displayed record. It is empty after ClearData and stays empty in
    /// Add mode until the insert returns the new id, and child-tab saves are skipped while it is
    /// empty.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblEntryId;
    protected System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected System.Web.UI.WebControls.TextBox txtEntryName;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.CheckBox Display_Disposition;
    protected System.Web.UI.WebControls.CheckBox Editable_Disposition;
    protected System.Web.UI.WebControls.CheckBox Display_Campaign;
    protected System.Web.UI.WebControls.CheckBox Editable_Campaign;
    protected System.Web.UI.WebControls.CheckBox Display_Call_Back;
    protected System.Web.UI.WebControls.CheckBox Editable_Call_Back;
    protected System.Web.UI.WebControls.CheckBox Dispaly_Call_Back_No;
    protected System.Web.UI.WebControls.CheckBox Editable_Call_Back_No;
    protected System.Web.UI.WebControls.CheckBox Display_Branch;
    protected System.Web.UI.WebControls.CheckBox Editable_Branch;
    protected System.Web.UI.WebControls.CheckBox Display_Log;
    protected System.Web.UI.WebControls.CheckBox Log_Editable;
    protected System.Web.UI.WebControls.CheckBox Display_Attachements;
    protected System.Web.UI.WebControls.CheckBox Dispaly_Agent_Transfer;
    protected System.Web.UI.WebControls.CheckBox Editable_Agent_Transfer;
    protected System.Web.UI.WebControls.CheckBox Display_Campaign_Transfer;
    protected System.Web.UI.WebControls.CheckBox Editable_Campaign_Transfer;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    /// <summary>
    /// Grid for the Master field list. Its rows map by index onto Session["dtMaster"], and its
    /// event handlers are gvDetails1_*.
    /// </summary>
    protected System.Web.UI.WebControls.GridView gvDetails1;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLink1;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    /// <summary>
    /// Grid for the Log field list. Its rows map by index onto Session["dtLog"], and its event
    /// handlers are gvDetails_*.
    /// </summary>
    protected System.Web.UI.WebControls.GridView gvDetails;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLink;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected System.Web.UI.WebControls.GridView gvDetailsSearch;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLink2;
    protected System.Web.UI.WebControls.TextBox Input_Remarks;
    protected AjaxControlToolkit.TabPanel TabPanel4;
    protected System.Web.UI.WebControls.GridView gvDetailsDisposition;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLinkDisposition;
    protected AjaxControlToolkit.TabPanel TabPanel6;
    /// <summary>
    /// Search results grid. Cell 1 of each item is read back as the record position when the Edit
    /// command fires, and column 0 is hidden before printing or exporting.
    /// </summary>
    protected System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel5;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    /// <summary>
    /// Text is parsed with Convert.ToInt32 on every request, so it must always hold an integer; the
    /// code resets it to "0" rather than leaving it empty.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblCurrentPosition;
    /// <summary>
    /// Holds row_id of the displayed record, which is the row's time_stamp converted to int. It is
    /// passed as rowId to the duplicate and concurrency checks and to the delete path.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblRowId;
    /// <summary>
    /// Mode flag with three states, "Add", "Edit" or empty. ButtonEnableDisable and the Save/Cancel
    /// branches of MyRefresh key off this text.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblMode;
    /// <summary>
    /// The three rights labels are filled once by IsAuthenticatedUser. MyRefresh treats only the
    /// exact text "False" as a denial.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblAddRight;
    protected System.Web.UI.WebControls.Label lblEditRight;
    protected System.Web.UI.WebControls.Label lblDelRight;
    protected System.Web.UI.UpdateProgress UpdateProgress1;

    #endregion


    /// <summary>
    /// These four fields are only per-request handles. Each handler reloads them from the matching
    /// Session entry before use, because a new page object serves each request.
    /// </summary>
    DataTable dtLog;
    DataTable dtMaster;
    DataTable dtSearch;
    DataTable dtDisposition;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance as ASP.global_asax;
        }
    }
    /// <summary>
    /// Casts the master page so DisplayError, DisplayMessage and registerpostback can be called.
    /// The cast throws if the page is given a different master.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return ((Administrator_MasterPage)base.Master);
        }
    }
    /// <summary>
    /// Runs before any click or grid handler. Table settings and currentPosition must therefore be
    /// in place here for those handlers to use.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Input_Master";
        TableOrderBy = "Input_Name";
        // row_id turns time_stamp into an int for the concurrency check. row_no numbers the
        // visible rows in Input_Name order and acts as the record position. The filter keeps only
        // rows whose process is active and whose Pid appears in the comma-separated list in
        // Session["UserProcessId"].
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from "
                   + TableName + " where Process_Id IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN("
                   + Convert.ToString(Session["UserProcessId"]) + "))";

        // Restores the position shown on the last render. Every navigation, search and save relies
        // on this value before it calls GetData.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // Rights are checked only on the first load. The results stay in the three labels for
            // all later postbacks.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // The process list uses the same active-and-allowed filter as TableQuery. Its selected
            // value becomes Process_Id on save and feeds the Pid filter of every field dropdown in
            // the child grids.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");

            //  Get the Data
            GetData();
            DisplayData();

            // With no records to show, the mode is cleared so only Add stays enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }

        }
        Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);

        // Sets the buttons from the mode kept from the last render. MyRefresh calls this again at
        // its end because the command handlers run after Page_Load and may change the mode.
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Copies row 0 of dtMain into the form, so GetData must run first with the wanted
    /// currentPosition. It then reloads all four child lists from the database into Session, which
    /// discards any unsaved grid edits. Any exception, such as a DBNull flag column, which
    /// Convert.ToBoolean cannot convert, stops the remaining assignments and is shown through the
    /// master page.
    /// </summary>
    public override void DisplayData()
    {
        try
        {
            if (dtMain.Rows.Count > 0)
            {
                lblEntryId.Text = dtMain.Rows[0]["Input_Id"].ToString();
                txtEntryName.Text = dtMain.Rows[0]["Input_Name"].ToString();
                Input_Remarks.Text = dtMain.Rows[0]["Input_Remarks"].ToString();
                // Setting SelectedValue to a process that is not in the dropdown throws, and the
                // catch then reports it. This can happen when the record's process is inactive or
                // not allowed for this user.
                ddlProcessName.SelectedValue = dtMain.Rows[0]["Process_Id"].ToString();

                // Keeps this record's row_id so a later Save or Delete can compare it with the
                // current row.
                lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

                Dispaly_Agent_Transfer.Checked = Convert.ToBoolean(dtMain.Rows[0]["Dispaly_Agent_Transfer"]);
                Dispaly_Call_Back_No.Checked = Convert.ToBoolean(dtMain.Rows[0]["Dispaly_Call_Back_No"]);
                Display_Call_Back.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Call_Back"]);
                Display_Branch.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Branch"]);
                Display_Campaign.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Campaign"]);
                Display_Campaign_Transfer.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Campaign_Transfer"]);
                Display_Disposition.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Disposition"]);
                Display_Log.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Log"]);
                Editable_Agent_Transfer.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Agent_Transfer"]);
                Editable_Call_Back_No.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Call_Back_No"]);
                Editable_Call_Back.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Call_Back"]);
                Editable_Branch.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Branch"]);
                Editable_Campaign.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Campaign"]);
                Editable_Campaign_Transfer.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Campaign_Transfer"]);
                Editable_Disposition.Checked = Convert.ToBoolean(dtMain.Rows[0]["Editable_Disposition"]);
                Log_Editable.Checked = Convert.ToBoolean(dtMain.Rows[0]["Log_Editable"]);
                Display_Attachements.Checked = Convert.ToBoolean(dtMain.Rows[0]["Display_Attachements"]);

                // One query loads every detail row of the record, and FilterRecords splits it by
                // Input_Type into the three lists. Each list is stored in Session before FillGrid,
                // so the blank row FillGrid may add also ends up in the stored table.
                dtTemp = FunctionClassObj.GetData("SELECT * FROM Input_Detail WHERE Input_Id = " + lblEntryId.Text);
                Session["dtLog"] = dtLog = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Log'");
                FillGrid(ref gvDetails, dtLog);
                Session["dtMaster"] = dtMaster = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Master'");
                FillGrid(ref gvDetails1, dtMaster);
                Session["dtSearch"] = dtSearch = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Search'");
                FillGrid(ref gvDetailsSearch, dtSearch);

                // Dispositions come from their own table. They are kept only in Session here, and
                // the dtDisposition field is reloaded from Session by the handlers that need it.
                Session["dtDisposition"] = dtTemp = FunctionClassObj.GetData("Select Disposition From Input_Disposition Where Input_Id =" + (lblEntryId.Text));
                FillGrid(ref gvDetailsDisposition, (DataTable)Session["dtDisposition"]);
            }
            else
            {
                ClearData();
            }
        }
        catch (Exception Exc)
        {
            Master.DisplayError(Exc.Message);
        }

    }
    /// <summary>
    /// Resets the form to an empty record. Querying with Input_Id = -1 returns no rows but keeps
    /// the full column set, so the empty lists still have the Field_Name, IsEditable and Order_No
    /// columns that the add and insert handlers write to.
    /// </summary>
    public override void ClearData()
    {
        try
        {
            txtEntryName.Text = lblEntryId.Text = Input_Remarks.Text = string.Empty;
            // Assumes the process dropdown contains an item with the value "--Select--". If it
            // does not, the assignment throws and the catch reports the error.
            ddlProcessName.SelectedValue = "--Select--";
            Dispaly_Agent_Transfer.Checked = Dispaly_Call_Back_No.Checked = Display_Call_Back.Checked = Display_Branch.Checked = Display_Campaign.Checked = Display_Campaign_Transfer.Checked = Display_Disposition.Checked = Display_Log.Checked = false;
            Editable_Agent_Transfer.Checked = Editable_Call_Back_No.Checked = Editable_Call_Back.Checked = Editable_Branch.Checked = Editable_Campaign.Checked = Editable_Campaign_Transfer.Checked = Editable_Disposition.Checked = Log_Editable.Checked = false;
            Display_Attachements.Checked = false;

            dtTemp = FunctionClassObj.GetData("SELECT * FROM Input_Detail WHERE Input_Id = -1");
            Session["dtLog"] = dtLog = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Log'");
            FillGrid(ref gvDetails, dtLog);
            Session["dtMaster"] = dtMaster = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Master'");
            FillGrid(ref gvDetails1, dtMaster);
            Session["dtSearch"] = dtSearch = FunctionClassObj.FilterRecords(dtTemp, "Input_Type = 'Search'");
            FillGrid(ref gvDetailsSearch, dtSearch);
            Session["dtDisposition"] = dtTemp = FunctionClassObj.GetData("Select Disposition From Input_Disposition Where Input_Id = -1");
            FillGrid(ref gvDetailsDisposition, (DataTable)Session["dtDisposition"]);
        }
        catch (Exception Exc)
        {
            Master.DisplayError("Error :" + Exc.Message);
        }
    }
    /// <summary>
    /// Dispatches on the command name. The early returns in Add, Delete and Save skip the final
    /// ButtonEnableDisable, so the buttons then stay as Page_Load set them.
    /// </summary>
    public override void MyRefresh(string command)
    {
        try
        {
            switch (command)
            {
                case "Add":
                    // Rights are compared as text. Any value other than "False", including an
                    // empty label, lets the command through.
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
                    // The record's Input_Detail rows are removed before base.MyRefresh handles the
                    // Delete command. rowId is loaded from lblRowId first so it is set for that
                    // call.
                    FunctionClassObj.ExecuteCommand("DELETE Input_Detail WHERE Input_Id  = " + lblEntryId.Text);
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh(command);

                    Master.DisplayMessage("Record deleted sucessfully!!");
                    AddUserLog("Process Input Master " + txtEntryName.Text + " Deleted.");
                    // When no rows remain, the position labels go back to "0" rather than empty so
                    // the next Page_Load can still parse them. The empty mode also leaves only Add
                    // enabled.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        Master.DisplayError("No More Record to Delete.");
                    }
                    break;

                case "Save":
                    // With no mode, meaning nothing is displayed and Add was not pressed, Save
                    // does nothing.
                    if (lblMode.Text == "")
                    {
                        return;
                    }
                    if (SaveCheck() == false)
                    {
                        return;
                    }

                    // The header row is written when adding, when the first tab is active, or when
                    // remarks are filled in. For example, in Edit mode on the Log tab with empty
                    // remarks, only the log rows are replaced.
                    if (lblMode.Text == "Add" || TabContainer1.ActiveTabIndex == 0 || !string.IsNullOrEmpty(Input_Remarks.Text))
                    {
                        if (lblMode.Text == "Add")
                        {
                            // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the
                            // scalar result is the new Input_Id. Storing it in lblEntryId lets the
                            // child-tab blocks below save against the new record in the same
                            // request. Each checkbox is embedded as bool.ToString(), which gives
                            // 'True' or 'False', and apostrophes in the name and remarks are
                            // doubled.
                            lblEntryId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Input_Name,Process_Id,Display_Disposition,Display_Campaign,Display_Call_Back,Dispaly_Call_Back_No,Display_Branch,Display_Campaign_Transfer,Dispaly_Agent_Transfer,Display_Log,Editable_Disposition,Editable_Campaign,Editable_Call_Back,Editable_Call_Back_No,Editable_Branch,Editable_Campaign_Transfer,Editable_Agent_Transfer,Log_Editable,Display_Attachements,Input_Remarks) VALUES('"
                                                                        + txtEntryName.Text.Trim().Replace("'", "''") + "'," + ddlProcessName.SelectedValue + ",'" + Display_Disposition.Checked + "','" + Display_Campaign.Checked + "','" + Display_Call_Back.Checked + "','" + Dispaly_Call_Back_No.Checked + "','" + Display_Branch.Checked + "','" + Display_Campaign_Transfer.Checked + "','" + Dispaly_Agent_Transfer.Checked + "','" + Display_Log.Checked + "','" + Editable_Disposition.Checked + "','" + Editable_Campaign.Checked + "','" + Editable_Call_Back.Checked + "','" + Editable_Call_Back_No.Checked + "','" + Editable_Branch.Checked + "','" + Editable_Campaign_Transfer.Checked + "','" + Editable_Agent_Transfer.Checked + "','" + Log_Editable.Checked + "','" + Display_Attachements.Checked + "','" + Input_Remarks.Text.Replace("'", "''").Trim() + "');SELECT SCOPE_IDENTITY()");
                            AddUserLog("Process Input Master " + txtEntryName.Text + " Added.");

                        }
                        else
                        {
                            // Updates every header column in place by Input_Id. The concurrency
                            // check on row_id has already run in SaveCheck when the first tab is
                            // active.
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Input_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "',Process_Id = " + ddlProcessName.SelectedValue + ",Display_Disposition = '" + Display_Disposition.Checked + "',Display_Campaign = '" + Display_Campaign.Checked + "',Display_Call_Back = '" + Display_Call_Back.Checked + "',Dispaly_Call_Back_No = '" + Dispaly_Call_Back_No.Checked + "',Display_Branch = '" + Display_Branch.Checked + "',Display_Campaign_Transfer = '" + Display_Campaign_Transfer.Checked + "',Dispaly_Agent_Transfer = '" + Dispaly_Agent_Transfer.Checked + "',Display_Log = '" + Display_Log.Checked + "',Editable_Disposition = '" + Editable_Disposition.Checked + "',Editable_Campaign = '" + Editable_Campaign.Checked + "',Editable_Call_Back = '" + Editable_Call_Back.Checked + "',Editable_Call_Back_No = '" + Editable_Call_Back_No.Checked + "',Editable_Branch = '" + Editable_Branch.Checked + "',Editable_Campaign_Transfer = '" + Editable_Campaign_Transfer.Checked + "',Editable_Agent_Transfer = '" + Editable_Agent_Transfer.Checked + "',Log_Editable = '" + Log_Editable.Checked + "',Display_Attachements = '" + Display_Attachements.Checked + "',Input_Remarks = '" + Input_Remarks.Text.Replace("'", "''").Trim() + "' WHERE  Input_Id = " + lblEntryId.Text);
                            AddUserLog("Process Input Master " + txtEntryName.Text + " Saved.");

                        }
                    }

                    // On the Master tab, all Master rows of the record are deleted and rebuilt
                    // from the session table. Rows whose field reads "--Select--" or empty are
                    // skipped, and this also drops the blank row FillGrid adds to an empty list.
                    // Column 1 of the detail table is read as the field name here.
                    if (TabContainer1.ActiveTabIndex == 1 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        int i;
                        FunctionClassObj.ExecuteCommand("DELETE Input_Detail WHERE Input_Id = " + lblEntryId.Text + " AND Input_Type = 'Master'");
                        dtMaster = (DataTable)Session["dtMaster"];
                        for (i = 0; i < dtMaster.Rows.Count; i++)
                        {
                            if (dtMaster.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtMaster.Rows[i][1].ToString()))
                            {
                                // Order_No is saved as the table holds it, so the order set by the
                                // add, insert and UP/DOWN handlers is what gets stored.
                                // Convert.ToBoolean throws on a DBNull isEditable, and the outer
                                // catch then reports it.
                                FunctionClassObj.ExecuteCommand("INSERT INTO Input_Detail(Input_Id,Field_Name,IsEditable,Order_No,Input_Type) VALUES(" + lblEntryId.Text + ",'" + dtMaster.Rows[i][1].ToString().Replace("'", "''") + "','" + Convert.ToBoolean(dtMaster.Rows[i]["isEditable"]) + "','" + dtMaster.Rows[i]["Order_No"].ToString().Replace("'", "''") + "','Master')");
                            }
                        }
                    }
                    // Same delete-and-rebuild as the Master tab, applied to rows of type Log.
                    if (TabContainer1.ActiveTabIndex == 2 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        int i;
                        FunctionClassObj.ExecuteCommand("DELETE Input_Detail WHERE Input_Id = " + lblEntryId.Text + " AND Input_Type = 'log'");
                        dtLog = (DataTable)Session["dtLog"];
                        for (i = 0; i < dtLog.Rows.Count; i++)
                        {
                            if (dtLog.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtLog.Rows[i][1].ToString()))
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO Input_Detail(Input_Id,Field_Name,IsEditable,Order_No,Input_Type) VALUES(" + lblEntryId.Text + ",'" + dtLog.Rows[i][1].ToString().Replace("'", "''") + "','" + Convert.ToBoolean(dtLog.Rows[i]["isEditable"]) + "','" + dtLog.Rows[i]["Order_No"].ToString().Replace("'", "''") + "','Log')");
                            }
                        }
                    }
                    // Same delete-and-rebuild for Search rows. These rows carry no IsEditable
                    // value, and the field name is read by column name here.
                    if (TabContainer1.ActiveTabIndex == 3 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        int i;
                        FunctionClassObj.ExecuteCommand("DELETE Input_Detail WHERE Input_Id = " + lblEntryId.Text + " AND Input_Type = 'Search'");
                        dtSearch = (DataTable)Session["dtSearch"];
                        for (i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            if (dtSearch.Rows[i][1].ToString() != "--Select--" && !string.IsNullOrEmpty(dtSearch.Rows[i][1].ToString()))
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO Input_Detail(Input_Id,Field_Name,Order_No,Input_Type) VALUES(" + lblEntryId.Text + ",'" + dtSearch.Rows[i]["Field_Name"].ToString().Replace("'", "''") + "','" + dtSearch.Rows[i]["Order_No"].ToString().Replace("'", "''") + "','Search')");
                            }
                        }
                    }
                    // Dispositions are replaced wholesale for the record and saved without any
                    // order column. Placeholder and empty selections are skipped.
                    if (TabContainer1.ActiveTabIndex == 4 && !string.IsNullOrEmpty(lblEntryId.Text))
                    {
                        int i;
                        FunctionClassObj.ExecuteCommand("DELETE Input_Disposition WHERE Input_Id = " + lblEntryId.Text);
                        dtDisposition = (DataTable)Session["dtDisposition"];
                        for (i = 0; i < dtDisposition.Rows.Count; i++)
                        {
                            if (dtDisposition.Rows[i]["Disposition"].ToString() != "--Select--" && !string.IsNullOrEmpty(dtDisposition.Rows[i]["Disposition"].ToString()))
                            {
                                FunctionClassObj.ExecuteCommand("INSERT INTO Input_Disposition(Input_Id,Disposition) VALUES(" + lblEntryId.Text + ",'" + dtDisposition.Rows[i]["Disposition"].ToString().Replace("'", "''") + "')");
                            }
                        }
                    }
                    
                    Master.DisplayMessage("Record saved sucessfully!!");
                    // Finds the saved record's position so the form reloads it. row_no comes from
                    // TableQuery's Input_Name ordering; for example, with existing names "A" and
                    // "C", saving "B" gives position 2. This relies on Input_Name being unique,
                    // which SaveCheck enforces on the first tab.
                    currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (" + TableQuery + ") AS " + TableName + " WHERE Input_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "'");
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    lblMode.Text = "Edit";
                    //  Get the Data
                    GetData();
                    DisplayData();
                    break;

                case "Cancel":
                    // Cancel only resets the mode. Whatever base handling the command also gets
                    // decides which record is then shown.
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                    break;

                // The four navigation commands only copy currentPosition into the label. The next
                // request's Page_Load then restores the same record.
                case "First":
                case "Next":
                case "Previous":
                case "Last":
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
            }
        }
        catch (Exception Exc)
        {
            Master.DisplayError("Error :" + Exc.Message);
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Validates only the tab that is active. The first tab checks for a duplicate name and a
    /// changed or removed row, and each child tab rejects a repeated field or disposition value. A
    /// false result stops the save with an error already shown.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        if (TabContainer1.ActiveTabIndex == 0)
        {
            // CheckExisting gets the mode and rowId. In Edit mode, this lets the record being
            // edited keep its own name.
            if (FunctionClassObj.CheckExisting(TableName, "Input_Name = '" + txtEntryName.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId) == true)
            {
                Master.DisplayError("Input Name already Exists");
                txtEntryName.Focus();
                return false;
            }
            if (lblMode.Text == "Edit")
            {
                // rowId is the time_stamp value read when the record was shown. A mismatch means
                // the row was changed or removed after it was loaded, and the save is refused.
                if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
                {
                    Master.DisplayError("Record already Edited/Deleted by some other user.");
                    return false;
                }
            }
        }
        if (TabContainer1.ActiveTabIndex == 1)
        {
            dtMaster = (DataTable)Session["dtMaster"];
            // Pairwise duplicate search. The message reports the 1-based position of the first
            // copy; for rows Name, Phone, Name, the pair at index 0 and 2 gives "Name Already
            // Exists at Position 1".
            for (int i = 0; i < dtMaster.Rows.Count; i++)
            {
                string name = dtMaster.Rows[i]["Field_Name"].ToString();

                for (int j = i + 1; j < dtMaster.Rows.Count; j++)
                {
                    if (name == dtMaster.Rows[j]["Field_Name"].ToString())
                    {
                        Master.DisplayError(name + " Already Exists at Position " + (i + 1));
                        return false;
                    }
                }
            }
        }
        if (TabContainer1.ActiveTabIndex == 2)
        {
            dtLog = (DataTable)Session["dtLog"];
            for (int i = 0; i < dtLog.Rows.Count; i++)
            {
                string name = dtLog.Rows[i]["Field_Name"].ToString();

                for (int j = i + 1; j < dtLog.Rows.Count; j++)
                {
                    if (name == dtLog.Rows[j]["Field_Name"].ToString())
                    {
                        Master.DisplayError(name + " Already Exists at Position " + (i + 1));
                        return false;
                    }
                }
            }
        }
        if (TabContainer1.ActiveTabIndex == 3)
        {
            dtSearch = (DataTable)Session["dtSearch"];
            for (int i = 0; i < dtSearch.Rows.Count; i++)
            {
                string name = dtSearch.Rows[i]["Field_Name"].ToString();

                for (int j = i + 1; j < dtSearch.Rows.Count; j++)
                {
                    if (name == dtSearch.Rows[j]["Field_Name"].ToString())
                    {
                        Master.DisplayError(name + " Already Exists at Position " + (i + 1));
                        return false;
                    }
                }
            }
        }
        // Dispositions are compared by the Disposition column, because that table has no
        // Field_Name column.
        if (TabContainer1.ActiveTabIndex == 4)
        {
            dtDisposition = (DataTable)Session["dtDisposition"];
            for (int i = 0; i < dtDisposition.Rows.Count; i++)
            {
                string name = dtDisposition.Rows[i]["Disposition"].ToString();

                for (int j = i + 1; j < dtDisposition.Rows.Count; j++)
                {
                    if (name == dtDisposition.Rows[j]["Disposition"].ToString())
                    {
                        Master.DisplayError(name + " Already Exists at Position " + (i + 1));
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
    /// <summary>
    /// All four grids are read back into their session tables before the Save command runs.
    /// SaveCheck and the child-tab save blocks read only those tables, so unsaved dropdown and
    /// checkbox choices would otherwise be lost.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {

        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);
        Session["dtLog"] = dtLog;

        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);
        Session["dtMaster"] = dtMaster;

        dtSearch = (DataTable)Session["dtSearch"];
        UpdateDtWithGridView(gvDetailsSearch, dtSearch);
        Session["dtSearch"] = dtSearch;

        dtDisposition = (DataTable)Session["dtDisposition"];
        UpdateDtWithGridView(gvDetailsDisposition, dtDisposition);
        Session["dtDisposition"] = dtDisposition;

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
    /// <summary>
    /// The second value box is required only when a second search field is chosen.
    /// </summary>
    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddSearch1.SelectedValue == "--Select--")
        {
            RequiredFieldValidator2.Enabled = false;
        }
        else
        {
            RequiredFieldValidator2.Enabled = true;
        }
    }
    /// <summary>
    /// Tab 5 holds the search results. Opening it clears the first search value and reruns the
    /// search, so it lists every visible record.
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
    /// Each ddSearch value is a one-character type marker followed by a column expression.
    /// Substring(1) strips the marker, and a marker of "n" requires a numeric search value. Every
    /// non-placeholder item joins the select list; for example, items valued "sInput_Name" and
    /// "nInput_Id" would select "Input_Name, Input_Id".
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strSqlIns = string.Empty;
            int counter = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strSqlIns == string.Empty)
                    {
                        strSqlIns = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strSqlIns = strSqlIns + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    counter++;
                }
            }

            // SrNo is numbered over the same active, allowed rows in the same Input_Name order as
            // TableQuery's row_no, and before any WHERE filter is applied. That is why a hit's
            // SrNo can serve as the record position.
            string searchSQL = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo," + strSqlIns + " FROM " + TableName + " JOIN Process on "
                              + TableName + ".Process_Id = Process.Pid AND "
                              + TableName + ".Process_Id IN (SELECT pid FROM Process WHERE Process_Status = 'True' AND Pid IN("
                              + Convert.ToString(Session["UserProcessId"]) + "))) AS " + TableName;

            // The WHERE clause is added only when both a value and a field are given. Otherwise
            // all records are listed, and the second condition is ignored as well.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {

                searchSQL = searchSQL + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A non-numeric value for a numeric field reloads the current record and returns
                // before the results grid is rebound.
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
                // "Start With", "End With" and "Like" become LIKE patterns. Apostrophes are
                // removed rather than doubled; for example, O'Neil with "Start With" becomes Like
                // 'ONeil%'.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    searchSQL = searchSQL + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    searchSQL = searchSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    searchSQL = searchSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    // Any other operator value is appended as it stands, directly after the
                    // column. For example, "=" gives "WHERE Input_Name= 'abc' ".
                    searchSQL = searchSQL + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                //  Second Search condition
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's value joins the two conditions. It relies on the trailing
                    // space each first-condition branch leaves.
                    searchSQL = searchSQL + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        searchSQL = searchSQL + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        searchSQL = searchSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        searchSQL = searchSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        searchSQL = searchSQL + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }
            // The results are bound to dgvSearchGrid, which the print and export handlers also
            // use, so what they output is the latest search.
            dtTemp = FunctionClassObj.GetData(searchSQL);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first hit's SrNo becomes the position, so the form shows the first match.
                // With no hits, the label is unchanged and the current record is reloaded.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
            }

            dgvSearchGrid.DataSource = dtTemp;
            dgvSearchGrid.DataBind();

            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();

            TabContainer1.ActiveTabIndex = 5;
        }
        catch (Exception Exc)
        {
            Master.DisplayError(Exc.Message);
        }
    }
    /// <summary>
    /// For the Edit command, cell 1 of the clicked item is read as SrNo, which is the record
    /// position. The form then reloads that record and returns to the first tab.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            //  Get the Data
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    /// <summary>
    /// "Add" allows only Save and Cancel, "Edit" enables every button, and any other mode,
    /// including empty, allows only Add.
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

    #region Printing & Exporting

    /// <summary>
    /// Hides the first grid column before rendering the search results to HTML. That HTML goes into
    /// Session["PrintMe"], and the client function PrintOpen is registered to run after the
    /// response.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {

        dgvSearchGrid.Columns[0].Visible = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();

        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);

        Session["PrintMe"] = stringWrite.ToString();

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);

    }


    /// <summary>
    /// Exports the current search results. The first column is hidden first, as it is for printing.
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

    #endregion

    #region Input Tabs


    /// <summary>
    /// A null table is ignored. An empty table gets one real blank row so the grid shows its header
    /// and a single "No Field Added." cell spanning all columns. That blank row stays in the table,
    /// and the save loops skip it because its name reads as empty.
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
                int totalcol = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = totalcol;
                gvPara.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
    /// <summary>
    /// Appends a Log row holding "0" and IsEditable false. It then renumbers Order_No 1..n in table
    /// order; for example, three rows plus one become 1, 2, 3, 4. AcceptChanges only resets row
    /// states, because saving uses explicit SQL per row.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {

        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);

        DataRow dr = dtLog.NewRow();
        dr["Field_Name"] = "0";
        dr["IsEditable"] = false;
        dtLog.Rows.Add(dr);

        for (int i = 0; i < dtLog.Rows.Count; i++)
        {
            dtLog.Rows[i]["Order_No"] = (i + 1);
        }

        dtLog.AcceptChanges();
        Session["dtLog"] = dtLog;
        FillGrid(ref gvDetails, dtLog);
    }
    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);

        DataRow dr = dtMaster.NewRow();
        dr["Field_Name"] = "0";
        dr["IsEditable"] = false;
        dtMaster.Rows.Add(dr);

        for (int i = 0; i < dtMaster.Rows.Count; i++)
        {
            dtMaster.Rows[i]["Order_No"] = (i + 1);
        }

        dtMaster.AcceptChanges();
        Session["dtMaster"] = dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }
    /// <summary>
    /// Each Log row's dropdown is filled with the Process_Log fields of the currently selected
    /// process, which costs one query per row. Its selection is taken from the session row at the
    /// same index, so grid and table row order must match.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            dtLog = (DataTable)Session["dtLog"];

            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Field_Name");
            CheckBox isEditable = (CheckBox)e.Row.FindControl("isEditable");
           
            if (Field_Name != null)
            {
                FunctionClassObj.BindDropDown(ref Field_Name, "SELECT Field_Name,Field_Name FieldName FROM Process_Log WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Field_Name");
                Field_Name.SelectedValue = dtLog.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
            if (isEditable != null)
            {
                // A null isEditable leaves the checkbox at its default instead of throwing in
                // Convert.ToBoolean.
                if (dtLog.Rows[e.Row.RowIndex]["isEditable"] != DBNull.Value)
                {
                    isEditable.Checked = Convert.ToBoolean(dtLog.Rows[e.Row.RowIndex]["isEditable"]);
                }
            }
        }
    }
    /// <summary>
    /// The grid's Edit command is reused to insert a blank row above the clicked row. For example,
    /// with rows 1, 2, 3 and a click on index 1, the new row takes index 1 and renumbering gives
    /// 1..4. EditIndex is never set, so the grid stays out of edit mode.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);
        Session["dtLog"] = dtLog;

        DataRow dr = dtLog.NewRow();
        dr["Field_Name"] = "0";
        dr["IsEditable"] = false;
        dtLog.Rows.InsertAt(dr, e.NewEditIndex);

        for (int i = 0; i < dtLog.Rows.Count; i++)
        {
            dtLog.Rows[i]["Order_No"] = (i + 1);
        }

        dtLog.AcceptChanges();
        Session["dtLog"] = dtLog;
        FillGrid(ref gvDetails, dtLog);
    }
    /// <summary>
    /// Removes the clicked row without renumbering, so Order_No can have gaps such as 1, 3. The
    /// UP/DOWN handlers still swap neighbours correctly in that case.
    /// </summary>
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtLog = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtLog);
        dtLog.Rows.RemoveAt(e.RowIndex);
        dtLog.AcceptChanges();
        Session["dtLog"] = dtLog;
        FillGrid(ref gvDetails, dtLog);
    }
    /// <summary>
    /// Same as the Log binding, except the Master tab's choices come from Process_Master.
    /// </summary>
    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            dtMaster = (DataTable)Session["dtMaster"];
            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Field_Name");
            CheckBox isEditable = (CheckBox)e.Row.FindControl("isEditable");

            if (Field_Name != null)
            {
                FunctionClassObj.BindDropDown(ref Field_Name, "SELECT Field_Name,Field_Name FieldName FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Field_Name");
                Field_Name.SelectedValue = dtMaster.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
            if (isEditable != null)
            {
                if (dtMaster.Rows[e.Row.RowIndex]["isEditable"] != DBNull.Value)
                {
                    isEditable.Checked = Convert.ToBoolean(dtMaster.Rows[e.Row.RowIndex]["isEditable"]);
                }
            }
        }
    }
    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);
        dtMaster.Rows.RemoveAt(e.RowIndex);
        dtMaster.AcceptChanges();
        Session["dtMaster"] = dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }
    /// <summary>
    /// Inserts a blank Master row above the clicked row and renumbers Order_No, in the same way as
    /// the Log version.
    /// </summary>
    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtMaster = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtMaster);
        Session["dtMaster"] = dtMaster;
        DataRow dr = dtMaster.NewRow();
        dr["Field_Name"] = "0";
        dr["IsEditable"] = false;
        dtMaster.Rows.InsertAt(dr, e.NewEditIndex);

        for (int i = 0; i < dtMaster.Rows.Count; i++)
        {
            dtMaster.Rows[i]["Order_No"] = (i + 1);
        }

        dtMaster.AcceptChanges();
        Session["dtMaster"] = dtMaster;
        FillGrid(ref gvDetails1, dtMaster);
    }
    /// <summary>
    /// CommandArgument carries the row's Order_No. UP swaps that value with the row above, and any
    /// other button text swaps it with the row below. The table is then sorted by Order_No and
    /// rebound. For example, with Order_No 1, 2, 3, UP on 2 gives row 1 the value 1 and row 0 the
    /// value 2, and the sort swaps them. UP on 1 and DOWN on the last row return unchanged, and the
    /// neighbour swap assumes the rows are already in Order_No order.
    /// </summary>
    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton myButton = (LinkButton)sender;
        dtTemp = (DataTable)Session["dtMaster"];
        UpdateDtWithGridView(gvDetails1, dtTemp);

        int iOrder_No = FunctionClassObj.StringToInt(myButton.CommandArgument.ToString());
        if (myButton.Text == "UP")
        {
            if (iOrder_No <= 1)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No - 1);
                    dtTemp.Rows[i - 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (iOrder_No >= dtTemp.Rows.Count)
            {
                return;
            }

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No + 1);
                    dtTemp.Rows[i + 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }

        // Binds directly instead of through FillGrid, because a row was clicked and the table
        // cannot be empty here.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["dtMaster"] = dtTemp;
        gvDetails1.DataSource = dtTemp;
        gvDetails1.DataBind();
    }
    /// <summary>
    /// Same swap-and-sort as the Master version, applied to the Log list and its grid.
    /// </summary>
    protected void lnkUpDownLog_Click(object sender, EventArgs e)
    {
        LinkButton myButton = (LinkButton)sender;
        dtTemp = (DataTable)Session["dtLog"];
        UpdateDtWithGridView(gvDetails, dtTemp);

        int iOrder_No = FunctionClassObj.StringToInt(myButton.CommandArgument.ToString());
        if (myButton.Text == "UP")
        {
            if (iOrder_No <= 1)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No - 1);
                    dtTemp.Rows[i - 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (iOrder_No >= dtTemp.Rows.Count)
            {
                return;
            }

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No + 1);
                    dtTemp.Rows[i + 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }

        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["dtLog"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    /// <summary>
    /// Search choices come from Process_Master, the same source as the Master tab. Search rows have
    /// no editable checkbox.
    /// </summary>
    protected void gvDetailsSearch_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            dtSearch = (DataTable)Session["dtSearch"];

            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Field_Name");

            if (Field_Name != null)
            {
                FunctionClassObj.BindDropDown(ref Field_Name, "SELECT Field_Name,Field_Name FieldName FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Field_Name");
                Field_Name.SelectedValue = dtSearch.Rows[e.Row.RowIndex]["Field_Name"].ToString();
            }
        }
    }
    protected void gvDetailsSearch_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtSearch = (DataTable)Session["dtSearch"];
        UpdateDtWithGridView(gvDetailsSearch, dtSearch);
        dtSearch.Rows.RemoveAt(e.RowIndex);
        dtSearch.AcceptChanges();
        Session["dtSearch"] = dtSearch;
        FillGrid(ref gvDetailsSearch, dtSearch);
    }
    /// <summary>
    /// Inserts a blank Search row above the clicked row and renumbers Order_No. No IsEditable value
    /// is set because the Search insert does not save one.
    /// </summary>
    protected void gvDetailsSearch_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtSearch = (DataTable)Session["dtSearch"];
        UpdateDtWithGridView(gvDetailsSearch, dtSearch);
        Session["dtSearch"] = dtSearch;
        DataRow dr = dtSearch.NewRow();
        dr["Field_Name"] = "0";
        dtSearch.Rows.InsertAt(dr, e.NewEditIndex);

        for (int i = 0; i < dtSearch.Rows.Count; i++)
        {
            dtSearch.Rows[i]["Order_No"] = (i + 1);
        }

        dtSearch.AcceptChanges();
        Session["dtSearch"] = dtSearch;
        FillGrid(ref gvDetailsSearch, dtSearch);
    }
    protected void LinkButtonAddLink2_Click(object sender, EventArgs e)
    {
        dtSearch = (DataTable)Session["dtSearch"];
        UpdateDtWithGridView(gvDetailsSearch, dtSearch);

        DataRow dr = dtSearch.NewRow();
        dr["Field_Name"] = "0";
        dtSearch.Rows.Add(dr);

        for (int i = 0; i < dtSearch.Rows.Count; i++)
        {
            dtSearch.Rows[i]["Order_No"] = (i + 1);
        }

        dtSearch.AcceptChanges();
        Session["dtSearch"] = dtSearch;
        FillGrid(ref gvDetailsSearch, dtSearch);
    }
    /// <summary>
    /// Same swap-and-sort as the Master version, applied to the Search list and its grid.
    /// </summary>
    protected void lnkUpDownSearch_Click(object sender, EventArgs e)
    {
        LinkButton myButton = (LinkButton)sender;
        dtTemp = (DataTable)Session["dtSearch"];
        UpdateDtWithGridView(gvDetailsSearch, dtTemp);

        int iOrder_No = FunctionClassObj.StringToInt(myButton.CommandArgument.ToString());
        if (myButton.Text == "UP")
        {
            if (iOrder_No <= 1)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No - 1);
                    dtTemp.Rows[i - 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            if (iOrder_No >= dtTemp.Rows.Count)
            {
                return;
            }

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == iOrder_No)
                {
                    dtTemp.Rows[i]["Order_No"] = (iOrder_No + 1);
                    dtTemp.Rows[i + 1]["Order_No"] = iOrder_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }

        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["dtSearch"] = dtTemp;
        gvDetailsSearch.DataSource = dtTemp;
        gvDetailsSearch.DataBind();
    }
    /// <summary>
    /// The disposition dropdown has the ID "Disposition". It is filled with the Call_Status values
    /// of the selected process and preselected from the session row at the same index.
    /// </summary>
    protected void gvDetailsDisposition_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            dtDisposition = (DataTable)Session["dtDisposition"];

            DropDownList Field_Name = (DropDownList)e.Row.FindControl("Disposition");

            if (Field_Name != null)
            {
                FunctionClassObj.BindDropDown(ref Field_Name, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + " ORDER BY Call_Status");
                Field_Name.SelectedValue = dtDisposition.Rows[e.Row.RowIndex]["Disposition"].ToString();
            }
        }
    }
    protected void gvDetailsDisposition_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtDisposition = (DataTable)Session["dtDisposition"];
        UpdateDtWithGridView(gvDetailsDisposition, dtDisposition);
        dtDisposition.Rows.RemoveAt(e.RowIndex);
        dtDisposition.AcceptChanges();
        Session["dtDisposition"] = dtDisposition;
        FillGrid(ref gvDetailsDisposition, dtDisposition);
    }
    /// <summary>
    /// Inserts a blank disposition row above the clicked row. There is no order column to renumber,
    /// and the table is stored without AcceptChanges.
    /// </summary>
    protected void gvDetailsDisposition_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtDisposition = (DataTable)Session["dtDisposition"];
        UpdateDtWithGridView(gvDetailsDisposition, dtDisposition);
        Session["dtDisposition"] = dtDisposition;
        DataRow dr = dtDisposition.NewRow();
        dr["Disposition"] = "0";
        dtDisposition.Rows.InsertAt(dr, e.NewEditIndex);
        Session["dtDisposition"] = dtDisposition;
        FillGrid(ref gvDetailsDisposition, dtDisposition);
    }
    /// <summary>
    /// Appends a disposition row holding "0" and rebinds. Dispositions are saved without any order.
    /// </summary>
    protected void LinkButtonAddLinkDisposition_Click(object sender, EventArgs e)
    {
        dtDisposition = (DataTable)Session["dtDisposition"];
        UpdateDtWithGridView(gvDetailsDisposition, dtDisposition);

        DataRow dr = dtDisposition.NewRow();
        dr["Disposition"] = "0";
        dtDisposition.Rows.Add(dr);

        dtDisposition.AcceptChanges();
        Session["dtDisposition"] = dtDisposition;
        FillGrid(ref gvDetailsDisposition, dtDisposition);
    }

    #endregion
}
