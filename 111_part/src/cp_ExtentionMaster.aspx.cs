/*
 * Maintains extension records in Admin_Extention_Master, limited to the processes listed in the
 * session's UserProcessId. Each request rebuilds the base-class query, and the first load binds
 * the lookup drop-downs and shows one record. Toolbar clicks pass a command name to MyButtonClick,
 * and the MyRefresh override handles those same names. The hidden labels lblMode, lblRowId and
 * lblCurrentPosition carry the mode and the record between postbacks, and ButtonEnableDisable
 * mirrors the mode on the buttons. A search tab builds a dynamic SELECT and jumps to a hit by its
 * row number, while two bulk paths import rows from an uploaded sheet or generate a numeric range
 * of extensions under a company-wide cap.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.IO;
using System.Data.OleDb;

public partial class cp_ExtentionMastert : MyDataPage
{
    /// <summary>
    /// Hides the inherited Master with a cast to Administrator_MasterPage so DisplayError,
    /// DisplayMessage and registerpostback can be called directly; the cast throws
    /// InvalidCastException if the page runs under a different master.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // TableName, TableOrderBy and TableQuery are set on every request, postbacks included,
        // before any click handler runs, because the save, delete and search code read them.
        TableName = "Admin_Extention_Master";
        TableOrderBy = "Extention_No";
        // row_id is time_stamp converted to int and ends up in lblRowId for the concurrency check
        // in SaveCheck; row_no numbers the rows by Extention_No. The session's process ids are
        // pasted directly into the IN list.
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ")";
        // The position survives postbacks only through this label; Convert.ToInt32 throws if it
        // holds non-numeric text.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            try
            {
                // Page and user are checked, and the three right labels are filled by ref;
                // MyRefresh later compares their text with "False" to refuse Add and Delete.
                IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                FunctionClassObj.BindDropDown(ref ddlPBXIP, "Select PBX_IP,PBX_IP + ' : ' +  IsNull(PBX_Name, '') AS PBXName FROM PBX_Master ORDER BY PBX_IP");
                // The first item of the bound list is given the value "0", so index 0 stands for
                // no PBX both here and in DisplayData.
                ddlPBXIP.Items[0].Value = "0";
                FunctionClassObj.BindDropDown(ref dtProcessName, "SELECT Pid,Process_Name FROM Process where Process_Status = 1 and Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
                dtProcessName.Items[0].Value = "0";
                FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
                FunctionClassObj.BindDropDown(ref Context_Name, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");
                FunctionClassObj.BindDropDown(ref Context_DND, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");

                // Unlike dtProcessName, which follows the session process list, this list and
                // lsProcess_Name hold the processes the user has active view rights on in
                // Process_Rights.
                FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND Process_Status = 'True' AND View_Process = 'True' ORDER BY Process_Name");
                FunctionClassObj.BindListBox(ref lsProcess_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND Process_Status = 'True' AND View_Process = 'True' ORDER BY Process_Name");
                // Item 0 is removed so it can't be ticked and written to Extension_Process;
                // RemoveAt(0) would throw if the list came back empty.
                lsProcess_Name.Items.RemoveAt(0);
                FunctionClassObj.BindDropDown(ref importProcess_Name, "SELECT Pid,Process_Name FROM Process where Process_Status = 1 and Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
                FunctionClassObj.BindDropDown(ref importGroup_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
                FunctionClassObj.BindDropDown(ref importContext_Name, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");
                FunctionClassObj.BindDropDown(ref importPBX_IP, "Select PBX_IP,PBX_IP + ' : ' +  IsNull(PBX_Name, '') AS PBXName FROM PBX_Master ORDER BY PBX_IP");
                
                // When another page links here with ?Id=, the record is found by Extention_No
                // rather than by position.
                if (Request.QueryString["Id"] != null)
                {
                    GetData("Extention_No", Request.QueryString["Id"].ToString());
                }
                else
                    GetData();
                
                DisplayData();
                // With no record, the mode is blanked so that ButtonEnableDisable below leaves
                // only Add enabled.
                if (dtMain.Rows.Count <= 0)
                    lblMode.Text = "";
            }
            catch (Exception exc)
            {
                Master.DisplayError(exc.Message);
            }
        }
        // Runs on every request, appending the first Company_Setup row's company name to the
        // title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button state is recomputed from lblMode on every load, including after an exception in
        // the first-load block.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Copies row 0 of dtMain, the current record, into the edit controls, then ticks its processes
    /// from Extension_Process. lblExtentionNo keeps the number as loaded, so an edit that changes
    /// txtExtentionNo can still find the old row in the UPDATE. An empty dtMain resets the form
    /// through ClearData instead. Both paths end by rebuilding the external links.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblExtentionNo.Text = dtMain.Rows[0]["Extention_No"].ToString();
            txtExtentionNo.Text = dtMain.Rows[0]["Extention_No"].ToString();
            txtComputer_Name.Text = dtMain.Rows[0]["Computer_Name"].ToString();
            FunctionClassObj.SelectValue(ref dtProcessName, dtMain.Rows[0]["pid"].ToString());
            FunctionClassObj.SelectValue(ref Group_Id, dtMain.Rows[0]["Group_Id"].ToString());
            FunctionClassObj.SelectValue(ref Context_Name, dtMain.Rows[0]["Context"].ToString());
            FunctionClassObj.SelectValue(ref Context_DND, dtMain.Rows[0]["Context_DND"].ToString());
            

            // A null or "0" PBX_IP selects the placeholder; any other value is matched against the
            // list values.
            if (dtMain.Rows[0]["PBX_IP"] == DBNull.Value || dtMain.Rows[0]["PBX_IP"].ToString() == "0")
                ddlPBXIP.SelectedIndex = 0;
            else
                FunctionClassObj.SelectValue(ref ddlPBXIP, dtMain.Rows[0]["PBX_IP"].ToString());
            FunctionClassObj.SelectValue(ref No_CRM, dtMain.Rows[0]["No_CRM"].ToString());
            FunctionClassObj.SelectValue(ref APP_AGENT, dtMain.Rows[0]["APP_AGENT"].ToString());
            FunctionClassObj.SelectValue(ref Enable_Recording_On_App, dtMain.Rows[0]["Enable_Recording_On_App"].ToString());
            // SaveCheck and the Delete command read this row_id back to identify and version-check
            // the record.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();

            // All selections are cleared first so ticks from the previously shown record don't
            // carry over.
            foreach (ListItem li in lsProcess_Name.Items)
                li.Selected = false;

            // The key has its apostrophes stripped, not doubled, which is the same form the save
            // code uses when writing Extension_Process, so the lookup matches what was stored.
            dtTemp = FunctionClassObj.GetData("SELECT Process_Id FROM Extension_Process WHERE Extension_No = '" + txtExtentionNo.Text.Replace("'", "").Trim() + "'");
            // Each stored Process_Id ticks the list item with the same value; for example, a row
            // with 7 ticks the item whose Value is "7".
            foreach (DataRow dr in dtTemp.Rows)
                foreach (ListItem li in lsProcess_Name.Items)
                    if (li.Value.ToString() == dr[0].ToString())
                        li.Selected = true;

        }
        else
            ClearData();
        BindExternalLinks();
    }

    /// <summary>
    /// Resets the form to the defaults for a new extension: blank number and computer name, the
    /// first item in each drop-down, APP_AGENT and No_CRM unticked and Enable_Recording_On_App
    /// ticked. lblRowId and lblCurrentPosition are not touched.
    /// </summary>
    public override void ClearData()
    {
        txtExtentionNo.Text = lblExtentionNo.Text = string.Empty;
        txtComputer_Name.Text = "";
        dtProcessName.SelectedIndex = Group_Id.SelectedIndex = 0;
        Context_Name.SelectedIndex = Context_DND.SelectedIndex = 0;
        APP_AGENT.Checked = No_CRM.Checked = false;
        Enable_Recording_On_App.Checked = true;
        foreach (ListItem li in lsProcess_Name.Items)
        {
            li.Selected = false;
        }

        BindExternalLinks();
    }

    /// <summary>
    /// Handles the toolbar commands by name and ends by syncing the buttons with lblMode. Add only
    /// changes the mode, Delete removes the record and its related rows, and Save writes the master
    /// row, rewrites the process links and reloads the record at its new position.
    /// </summary>
    public override void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the exact text "False" blocks the action. The early return also skips the
                // closing ButtonEnableDisable call; the Delete denial below does the same.
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                lblMode.Text = "Add";
                txtExtentionNo.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId is taken from lblRowId before the base Delete handling runs, so that
                // handling acts on the record shown.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                // After the base handling, the extension's process links are removed by the
                // apostrophe-stripped key. The matching Phone row is removed over the ODBC
                // connection, comparing upper-cased numbers with apostrophes doubled.
                FunctionClassObj.ExecuteCommand("DELETE Extension_Process WHERE Extension_No = '" + txtExtentionNo.Text.Replace("'", "").Trim() + "'");
                FunctionClassObj.ODBCExecuteCommand("DELETE Phone WHERE UPPER(Phone_No) = '" + lblExtentionNo.Text.ToUpper().Replace("'", "''") + "'");
                Master.DisplayMessage("Record deleted sucessfully!!");

                AddUserLog("Extention " + txtExtentionNo.Text + " Deleted.");
                // If no rows remain, the mode, row id and position labels are reset so the next
                // load starts blank.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    Master.DisplayError("No More Record to Delete");
                }
                break;
            case "Save":
                // Save does nothing when no mode is active, and nothing is written unless
                // SaveCheck passes.
                if (lblMode.Text == "")
                    return;
                if (SaveCheck() == false)
                    return;
                // Defaults for the placeholders are Pid "0" and an empty PBX_IP.
                string ProcessId = "0",PBXIp="";
                if (dtProcessName.SelectedValue != "--Select--")
                    ProcessId = dtProcessName.SelectedValue;
                if (ddlPBXIP.SelectedIndex > 0)
                    PBXIp = ddlPBXIP.SelectedValue;
                if (lblMode.Text == "Add")
                {
                    // SrNo starts at 0, Computer_Name is written as an empty string, and the
                    // booleans are written as their .NET text "True" or "False". Group_Id.Text on
                    // a drop-down returns its selected value. The PBX IP has its spaces removed
                    // here but not in the UPDATE.
                    FunctionClassObj.ExecuteCommand("INSERT INTO " + TableName + " (Extention_No,Pid,PBX_IP,Context,SrNo,Last_Call_Save_Time,Computer_Name,Group_Id,No_CRM,Context_DND,APP_AGENT,Enable_Recording_On_App) Values('" + txtExtentionNo.Text.Trim().Replace("'", "''") + "','" + ProcessId + "','" + PBXIp.Replace(" ", "") + "','" + Context_Name.SelectedValue.Replace("'", "''") + "',0,GETDATE(),'','" + FunctionClassObj.StringToInt(Group_Id.Text) + "','" + No_CRM.Checked + "','" + Context_DND.SelectedValue.Replace("'", "''") + "','" + APP_AGENT.Checked + "','" + Enable_Recording_On_App.Checked + "')");
                    AddUserLog("Extention " + txtExtentionNo.Text + " Added.");
                }
                else
                {
                    // The WHERE clause uses lblExtentionNo, the number as loaded, so the number
                    // itself can be changed; SaveCheck has already ruled out a clash with another
                    // row.
                    FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Extention_No = '" + txtExtentionNo.Text.Trim().Replace("'", "''") + "', Pid = '" + ProcessId + "',PBX_IP = '" + PBXIp + "',Context ='" + Context_Name.SelectedValue.Replace("'", "''") + "',Last_Call_Save_Time = GETDATE(),Group_Id = '" + FunctionClassObj.StringToInt(Group_Id.Text) + "',No_CRM = '" + No_CRM.Checked + "',Context_DND = '" + Context_DND.SelectedValue.Replace("'", "''") + "',APP_AGENT='" + APP_AGENT.Checked + "',Enable_Recording_On_App='" + Enable_Recording_On_App.Checked + "' WHERE Extention_No = '" + lblExtentionNo.Text.Replace("'", "''") + "'");
                    AddUserLog("Extention " + txtExtentionNo.Text + " Edited.");
                }

                // The process links are deleted and re-inserted on every save, keyed by the number
                // now in the text box.
                FunctionClassObj.ExecuteCommand("DELETE Extension_Process WHERE Extension_No = '" + txtExtentionNo.Text.Replace("'", "").Trim() + "'");

                foreach (ListItem li in lsProcess_Name.Items)
                {
                    // Each ticked item becomes one Extension_Process row, with the Pid value going
                    // in unquoted as a number.
                    if (li.Selected)
                        FunctionClassObj.ExecuteCommand("INSERT INTO Extension_Process(Process_Id,Extension_No) Values(" + li.Value + ",'" + txtExtentionNo.Text.Replace("'", "").Trim() + "')");
                }

                // A context stored as the literal placeholder text --Select-- is blanked across
                // the whole table, not just in this row.
                FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Context ='' WHERE Context LIKE '--Select--'" +
                                                ";UPDATE " + TableName + " SET Context_DND = '' WHERE Context_DND LIKE '--Select--'");

                Master.DisplayMessage("Record saved sucessfully!!");

                // Finds the saved number's 1-based rank in Extention_No order. For example, with
                // rows 101, 102 and 103, saving 103 gives 3, which becomes the new position before
                // the reload.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") as row_no FROM " + TableName + ") as " + TableName + " WHERE Extention_No = '" + txtExtentionNo.Text.Replace("'", "''") + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            case "Cancel":
                // Cancel returns to Edit when a record is loaded and to the blank mode otherwise;
                // the form fields themselves are not reloaded here.
                if (dtMain.Rows.Count > 0)
                    lblMode.Text = "Edit";
                else
                    lblMode.Text = "";
                break;
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                // Navigation only copies currentPosition into the label, so Page_Load reads it
                // back on the next postback.
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Returns false and shows a message when an edit's row no longer passes the time-stamp check
    /// against rowId, or when CheckExisting reports the typed number for the current mode and
    /// rowId.
    /// </summary>
    private bool SaveCheck()
    {
        // rowId is read in Add mode as well, where lblRowId still holds the last displayed
        // record's value.
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit")
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false)
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        if (FunctionClassObj.CheckExisting(TableName, "Extention_No = '" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Extention No already Exists");
            txtExtentionNo.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each toolbar button passes its command name to MyButtonClick; the names match the cases in
    /// MyRefresh.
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
    /// Add enables only Save and Cancel, Edit enables every button, and any other mode, including
    /// the empty string, leaves only Add. For example, after the last record is deleted lblMode is
    /// "", so only Add stays usable.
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

    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // RequiredFieldValidator2 is active only while a second search column is chosen.
        if (ddSearch1.SelectedValue != "--Select--")
            RequiredFieldValidator2.Enabled = true;
        else
            RequiredFieldValidator2.Enabled = false;
    }

    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // Tab 1 is the search tab; opening it clears the search text and runs an unfiltered
        // search, so the grid lists every record.
        if (TabContainer1.ActiveTabIndex == 1)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }
    }

    /// <summary>
    /// Builds a SELECT over the user's processes, adds up to two WHERE conditions from the search
    /// controls, binds the grid and moves the form to the first hit. Each ddSearch value is a
    /// one-character type flag followed by a column expression, where "n" marks a numeric column.
    /// Errors are shown through the master page instead of propagating.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            String selectColumns = String.Empty;
            int selCount = 0;
            // Every non-placeholder ddSearch item adds its column, minus the flag, to the inner
            // select list, whichever item is selected; for example, "nPid" contributes Pid.
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (selectColumns == String.Empty)
                        selectColumns = ddSearch.Items[i].Value.Substring(1);
                    else
                        selectColumns = selectColumns + ", " + ddSearch.Items[i].Value.Substring(1);
                    selCount += 1;
                }
            }
            // The outer query projects SrNo, Extention_No, Computer_Name and Process_Name by name,
            // so the inner list must provide them. A Computer_Name of '0' and a null Process_Name
            // show as None. SrNo is numbered over the Pid-filtered rows in TableOrderBy order
            // before the outer WHERE narrows them, the same numbering TableQuery gives row_no.
            string query = "SELECT SrNo,Extention_No,CASE WHEN Computer_Name = '0' THEN 'None' ELSE Computer_Name END ComputerName,CASE WHEN Process_Name IS NULL THEN 'None' ELSE Process_Name END Process_Name FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo," + selectColumns + " FROM " + TableName + " LEFT OUTER JOIN Process ON Process.Pid = " + TableName + ".Pid  WHERE " + TableName + ".Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ")) AS " + TableName;
            // Filtering applies only when a column is chosen and text was typed; otherwise every
            // row is listed.
            if (ddSearch.SelectedValue != "--Select--" && txtSearch.Text != String.Empty)
            {
                query = query + " WHERE " + ddSearch.SelectedValue.Substring(1);
                // A numeric column with non-numeric text shows an error and redisplays the current
                // record instead of running the query.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }
                // Start With, End With and Like become LIKE patterns; for example, Start With and
                // 10 give LIKE '10%'. Any other operator value is pasted in as it stands before
                // the quoted text. Apostrophes are removed from the text, not doubled.
                if (Search_Opr1.SelectedValue == "Start With")
                    query = query + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else if (Search_Opr1.SelectedValue == "End With")
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                else if (Search_Opr1.SelectedValue == "Like")
                    query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                else
                    query = query + (Search_Opr1.SelectedValue) + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The RadioButtonList1 value is placed between the first condition and the
                    // second column to join the two conditions.
                    query = query + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                        query = query + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else if (Search_Opr2.SelectedValue == "End With")
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    else if (Search_Opr2.SelectedValue == "Like")
                        query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    else
                        query = query + (Search_Opr2.SelectedValue) + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                }
            }
            // With no hits, the grid keeps its old data and the position is unchanged. With hits,
            // the form moves to the first hit's SrNo and enters Edit mode.
            dtTemp = FunctionClassObj.GetData(query);
            if (dtTemp.Rows.Count == 0)
                Master.DisplayMessage("No Record Found.");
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
            TabContainer1.ActiveTabIndex = 1;
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    protected void dgvSearchGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 1 holds SrNo, which becomes the new position; cell 0 is the column hidden for
            // print and export.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }
    /// <summary>
    /// Hides the first grid column, renders the grid to HTML, stores it in Session["PrintMe"] and
    /// calls the client function PrintOpen.
    /// </summary>
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ExtentionMaster.xls", "Excel");
    }

    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "ExtentionMaster.doc", "Word");
    }

    /// <summary>
    /// Imports extensions from an uploaded sheet into the process chosen in importProcess_Name. The
    /// file is saved under ~/temp, read through OLE DB into a DataTable and checked for
    /// Extention_No and Computer_Name columns. Each row is classified against snapshots of
    /// Admin_Extention_Master and Computer_Master taken before the loop. A Status column records
    /// each row's outcome for gvFileData, and the temp file is deleted in the finally block.
    /// </summary>
    protected void btnSaveFile_Click(object sender, EventArgs e)
    {
        try
        {
            
            if (FileToUpload.HasFile)
            {
                String fileExtension = System.IO.Path.GetExtension(FileToUpload.PostedFile.FileName).ToLower();
                OleDbConnection oledbConn = new OleDbConnection();
                if (fileExtension == ".xls" || fileExtension == ".xlsx" || fileExtension == ".csv")
                {
                    // The name is built from two-digit year, month, day, minutes, seconds and four
                    // fractional digits, with no hour part.
                    String SaveLocation = DateTime.Now.ToString("yyMMddmmssffff") + fileExtension;
                    String SavePath = Server.MapPath("~/temp");
                    FileToUpload.SaveAs(SavePath + "\\" + SaveLocation);
                    try
                    {
                        string connectionString, Query;
                        // .xls opens with the Jet 4.0 provider and .xlsx with ACE 12.0, both with
                        // HDR so the first row supplies the column names.
                        if (fileExtension == ".xls")
                        {
                            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SavePath + "\\" + SaveLocation + ";Mode=12;Extended Properties='Excel 8.0;HDR=Yes'";
                            OleDbConnection excelConnection = new OleDbConnection(connectionString);
                            excelConnection.Open();

                            DataTable dtsheet;
                            dtsheet = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            excelConnection.Close();

                            // Only the first table returned by the schema query is imported; any
                            // other sheets are ignored.
                            Query = "SELECT * FROM [" + dtsheet.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else if (fileExtension == ".xlsx")
                        {
                            connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + SavePath + "\\" + SaveLocation + ";Extended Properties='Excel 12.0 Xml;HDR=YES'";
                            OleDbConnection excelConnection = new OleDbConnection(connectionString);
                            excelConnection.Open();

                            DataTable dtsheet;
                            dtsheet = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            excelConnection.Close();

                            Query = "SELECT * FROM [" + dtsheet.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else
                        {
                            // For CSV, the data source is the folder and the file name serves as
                            // the table name in the query.
                            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SavePath + ";Extended Properties='text;HDR=Yes'";
                            Query = "SELECT * FROM " + SaveLocation;
                        }
                        oledbConn = new OleDbConnection(connectionString);
                        OleDbDataAdapter oleda = new OleDbDataAdapter(Query, oledbConn);
                        DataTable dt = new DataTable();
                        oledbConn.Open();
                        oleda.Fill(dt);

                        Boolean Extentionflag = false, ComputerNameflag = false;

                        // Column names are matched case-insensitively; extra columns are allowed
                        // and carried into the status grid.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (dt.Columns[i].ColumnName.ToString().ToLower() == "extention_no")
                                Extentionflag = true;

                            if (dt.Columns[i].ColumnName.ToString().ToLower() == "computer_name")
                                ComputerNameflag = true;
                        }

                        if (!Extentionflag)
                        {
                            Master.DisplayError("Invalid File : Column Extention_No not found.");
                            return;
                        }
                        if (!ComputerNameflag)
                        {
                            Master.DisplayError("Invalid File : Column Computer_Name not found.");
                            return;
                        }
                        dt.Columns.Add("Status", typeof(string));
                        int Pid = FunctionClassObj.StringToInt(importProcess_Name.SelectedValue);
                        // A Pid that isn't positive stops the import with "Invalid Process Name."
                        // before any row is read.
                        if (Pid > 0)
                        {
                            // The snapshots are not refreshed inside the loop, so two rows of one
                            // file with the same extension are both judged against the state
                            // before the import.
                            DataTable dtExt = FunctionClassObj.GetData("SELECT Pid,Extention_No,Computer_Name FROM Admin_Extention_Master");
                            DataTable dtCompControl = FunctionClassObj.GetData("SELECT Computer_Id,Computer_Name FROM Computer_Master");
                            string strQuery = "";
                            int success = 0;
                            DataTable dtSelectedExt, dtAllExt2, dtExtComp, dtComputerName;
                            string strExten, strComputer;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Apostrophes are doubled once, and the same strings feed both the
                                // in-memory filters and the SQL text below.
                                strExten = dt.Rows[i]["Extention_No"].ToString().Replace("'", "''");
                                strComputer = dt.Rows[i]["Computer_Name"].ToString().Replace("'", "''");
                                // The four filters find, in order: the same extension, computer
                                // and process; the same extension and computer in any process; the
                                // extension alone; and the computer name in Computer_Master.
                                dtSelectedExt = FunctionClassObj.FilterRecords(dtExt, "Extention_No = '" + strExten.Trim() + "' AND Computer_Name = '" + strComputer + "' AND Pid = " + Pid + "");
                                dtAllExt2 = FunctionClassObj.FilterRecords(dtExt, "Extention_No = '" + strExten.Trim() + "' AND Computer_Name = '" + strComputer + "'");
                                dtExtComp = FunctionClassObj.FilterRecords(dtExt, "Extention_No = '" + strExten.Trim() + "'");
                                dtComputerName = FunctionClassObj.FilterRecords(dtCompControl, "Computer_Name = '" + strComputer.Trim() + "'");
                                // Checks run in order: blank extension, blank computer, an exact
                                // match already in this process (skipped), the same pair elsewhere
                                // (Pid updated), the extension with another computer (computer and
                                // Pid updated), or a new row. The last two also add an unknown
                                // computer to Computer_Master. Only the last three add to success.
                                if (String.IsNullOrEmpty(strExten) && !FunctionClassObj.IsDecimal(strExten.Trim()))
                                    dt.Rows[i]["Status"] = "Invalid,Blank or Null Value Supplied for Extention_No";
                                else if (String.IsNullOrEmpty(strComputer))
                                    dt.Rows[i]["Status"] = "Blank or Null Value Supplied for Computer_No.";
                                else if (dtSelectedExt.Rows.Count > 0)
                                    dt.Rows[i]["Status"] = "Extention No already exist.";
                                else if (dtAllExt2.Rows.Count > 0)
                                {
                                    success++;
                                    strQuery = strQuery + "UPDATE Admin_Extention_Master SET Pid = " + Pid + " WHERE Extention_No = '" + strExten.Trim() + "' AND Computer_Name = '" + strComputer + "';";
                                    dt.Rows[i]["Status"] = "Process Name Updated.";
                                }
                                else if (dtExtComp.Rows.Count > 0)
                                {
                                    success++;
                                    strQuery = strQuery + "UPDATE Admin_Extention_Master SET Pid = " + Pid + ",Computer_Name = '" + strComputer + "' WHERE Extention_No = '" + strExten.Trim() + "';";
                                    if (dtComputerName.Rows.Count > 0)
                                    {
                                        dt.Rows[i]["Status"] = "Computer Name Updated.";
                                    }
                                    else
                                    {
                                        strQuery = strQuery + "INSERT INTO Computer_Master(Computer_Name) Values('" + strComputer + "');";
                                        dt.Rows[i]["Status"] = "Computer Name Inserted.";
                                    }
                                }
                                else
                                {
                                    success++;
                                    strQuery = strQuery + "INSERT INTO Admin_Extention_Master (Extention_No,Pid,Computer_Name) Values('" + strExten + "'," + Pid + ",'" + strComputer + "');";
                                    if (dtComputerName.Rows.Count > 0)
                                    {
                                        dt.Rows[i]["Status"] = "Extention No Inserted.";
                                    }
                                    else
                                    {
                                        strQuery = strQuery + "INSERT INTO Computer_Master(Computer_Name) Values('" + strComputer + "');";
                                        dt.Rows[i]["Status"] = "Extention No and Computer Name Inserted.";
                                    }
                                }
                                // Statements are sent in batches once the text passes 1000
                                // characters, and the remainder is sent after the loop, so batches
                                // sent before a failure stay applied.
                                if (strQuery.Length > 1000)
                                {
                                    FunctionClassObj.ExecuteCommand(strQuery);
                                    strQuery = "";
                                }
                            }
                            if (strQuery.Length > 0)
                            {
                                FunctionClassObj.ExecuteCommand(strQuery);
                            }
                            gvFileData.DataSource = dt;
                            gvFileData.DataBind();
                            Master.DisplayMessage("  " + success + " Extention imported successfully.Please view status for details.");
                        }
                        else
                            Master.DisplayError("Invalid Process Name.");
                    }
                    catch (Exception ex)
                    {
                        Master.DisplayError(ex.Message);
                    }
                    finally
                    {
                        // The finally block also runs after the column checks return early; for
                        // .xls and .xlsx the schema connection was already closed above.
                        oledbConn.Close();
                        oledbConn.Dispose();
                        if (File.Exists(SavePath + "\\" + SaveLocation))
                        {
                            File.Delete(SavePath + "\\" + SaveLocation);
                        }
                    }
                }
                else
                {
                    Master.DisplayError("Only Excel or CSV(.xls,.xlsx,.csv) Files are allowed.");
                }
            }
            else
            {
                Master.DisplayError("Please provide a valid file.");
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    protected void btnCancelImport_Click(object sender, EventArgs e)
    {
        // Binds the grid to rows for Extention_No '-1' with a blank Status column, which normally
        // clears it while keeping its columns.
        gvFileData.DataSource = FunctionClassObj.GetData("SELECT Extention_No,Computer_Name,' ' Status FROM Admin_Extention_Master WHERE Extention_No = '-1'");
        gvFileData.DataBind();
    }

    /// <summary>
    /// Handles every integer from txtExtFrom to txtExtTo inclusive; for example, 200 to 205 covers
    /// six numbers. Below the limit, a number not yet present is inserted, IF NOT EXISTS makes an
    /// existing number a no-op, and only a reported count of one affected row adds to iSuccess.
    /// Once the limit is reached, each remaining number updates its existing row's process, PBX,
    /// group and context instead.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        int iSuccess = 0, count = 0;
        int upadated = 0;
        // The limit is Company_Setup.Max_Agent passed through EncryptString and parsed; a result
        // that isn't positive falls back to 10.
        int MaxExtentions = FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup")));
        MaxExtentions = MaxExtentions > 0 ? MaxExtentions : 10;
        for (int i = FunctionClassObj.StringToInt(txtExtFrom.Text.Trim()); i <= FunctionClassObj.StringToInt(txtExtTo.Text.Trim()); i++)
        {
            // The count is re-queried for each number, so inserts made earlier in the loop count
            // toward the limit.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master") < MaxExtentions)
            {
                // The insert stores PBX_IP '0' for the placeholder, the value DisplayData treats
                // as no PBX, while the update below stores an empty string.
                count = FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = '" + i + "') " +
                "INSERT INTO Admin_Extention_Master(Extention_No,Pid,Computer_Name,Last_Call_Save_Time,SrNo,PBX_IP,Group_Id,No_CRM,Context) Values ('" + i + "'," +
                FunctionClassObj.StringToInt(importProcess_Name.SelectedValue) + ",'',GETDATE(),0,'" + (importPBX_IP.SelectedValue == "--Select--" ? "0" : importPBX_IP.SelectedValue) + "'," + FunctionClassObj.StringToInt(importGroup_Id.SelectedValue) + ",0,'" + importContext_Name.SelectedValue + "')");
                iSuccess += count == 1 ? 1 : 0;
            }
            else
            {
                upadated += FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pid=" + FunctionClassObj.StringToInt(importProcess_Name.SelectedValue) + ",PBX_IP='" + (importPBX_IP.SelectedIndex > 0 ? importPBX_IP.SelectedValue : "") + "',Group_Id='" + FunctionClassObj.StringToInt(importGroup_Id.SelectedValue) + "',Context='" + (importContext_Name.SelectedValue != "--Select--" ? importContext_Name.SelectedValue : "")  + "' WHERE Extention_No='" + i + "'");
                Master.DisplayMessage(iSuccess + " Extension(s) added.You can add a maximum of " + MaxExtentions + " extension(s). Total Extention Update:" + upadated);
            }
        }
        Master.DisplayMessage(iSuccess + " Extension(s) added successfully. And " + upadated + " Extension(s) updated successfully");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Points the five links at the related master pages for the current selections. Process and
    /// group use their numeric ids, the PBX link looks up PBX_ID for the selected IP, and both
    /// context links carry the selected item's display text rather than its value.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(dtProcessName.SelectedValue);
        ExternalLinkGroupName.NavigateUrl = "PBXGroupMaster.aspx?Id=" + FunctionClassObj.StringToInt(Group_Id.SelectedValue);
        ExternalLinkPBXIP.NavigateUrl = "PBXMaster.aspx?Id=" + FunctionClassObj.StringToInt( FunctionClassObj.ExecuteScalarString("SELECT PBX_ID FROM PBX_Master WHERE PBX_IP='" + ddlPBXIP.SelectedValue + "'"));
        ExternalLinkContextName.NavigateUrl = "ContextMaster.aspx?Name=" + Context_Name.SelectedItem.Text;
        ExternalLinkContextDNDName.NavigateUrl = "ContextMaster.aspx?Name=" + Context_DND.SelectedItem.Text;
    }
}
