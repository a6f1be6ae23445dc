/*
 * Maintains queue records in TMS_Queue_Master and three child lists per queue (email accounts, an
 * escalation matrix and email categories), one record at a time, with a search tab and print or
 * export of the search results. Each child list is held as a DataTable in ViewState and edited in
 * a GridView. The add-row buttons and SaveCheck copy grid edits back into those tables before
 * anything else reads them. Save writes the master row, then replaces each child set by deleting
 * the queue's rows and inserting the current ones. lblMode ("Add", "Edit" or empty) drives which
 * toolbar buttons ButtonEnableDisable enables, and lblCurrentPosition carries the record position
 * across postbacks.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class TMSQueueMaster : MyDataPage
{
    #region PageControls

    /// <summary>
    /// Runs on every request. TableName and TableOrderBy are set before anything else because the
    /// Save and search queries in this page build SQL from them. The IsPostBack block does the
    /// one-time work: column setup, the rights check, dropdown binding and loading the first
    /// displayed record. The title, export registration and button state are reapplied on every
    /// request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "TMS_Queue_Master";
        TableOrderBy = "Queue_Name";
        // The label must always hold an integer, because Convert.ToInt32 throws on any other text;
        // every writer in this page stores "0", a row_no, an SrNo or a grid cell taken from the
        // SrNo column.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!this.IsPostBack)
        {
            // The two AddColumn calls run before DisplayData, which reads the Close_Ticket_SMS and
            // Close_Ticket_Email fields from the loaded row.
            this.FunctionClassObj.AddColumn("TMS_Queue_Master", "Close_Ticket_SMS", "int");
            this.FunctionClassObj.AddColumn("TMS_Queue_Master", "Close_Ticket_Email", "int");
            // The three rights are written into hidden labels by reference; MyRefresh later
            // compares each label's text with "False" to refuse Add, Save or Delete.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);//Checking Rights

            // Each account is listed as its display name followed by its email address in
            // parentheses, with the account id as the value.
            FunctionClassObj.BindDropDown(ref Default_Account_Id, "SELECT Account_Id,Display_Name + '(' + Email_Id + ')' Display_Name FROM TMS_Email_Accounts ORDER BY Display_Name");
            // Email template lists filter on isSMSTemplate = 0 and SMS template lists on 1; the
            // Close_Ticket lists reuse the same two queries as the Auto_Reply lists.
            FunctionClassObj.BindDropDown(ref Auto_Reply_Email, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 0 ORDER BY Template_Name");
            FunctionClassObj.BindDropDown(ref Process_Id, "SELECT Pid,Process_Name FROM Process WHERE IsBackend = 0 AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Auto_Reply_SMS, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 1 ORDER BY Template_Name");
            FunctionClassObj.BindDropDown(ref Close_Ticket_SMS, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 1 ORDER BY Template_Name");
            FunctionClassObj.BindDropDown(ref Close_Ticket_Email, "SELECT Template_Id,Template_Name FROM TMS_Template_Master WHERE isSMSTemplate = 0 ORDER BY Template_Name");

            GetData();
            DisplayData();

            // With no row loaded the mode is blanked, so the ButtonEnableDisable call at the end
            // of Page_Load leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + this.FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // Both export buttons are handed to the master page's registerpostback on every request.
        this.Master.registerpostback(printExcel);
        this.Master.registerpostback(printWord);
        // Runs after the first-load block so a mode set there already applies on the first render;
        // click handlers run later and may change the mode again in MyRefresh.
        ButtonEnableDisable(lblMode.Text);
    }
    #endregion

    #region Functions

    /// <summary>
    /// Shows the first row of dtMain in the form controls and reloads the three child tables for
    /// that queue. Each child table is stored in ViewState under the key that SaveCheck, the
    /// add-row handlers and Save read back: "dtTemp", "dtTempEscalation" and "EmailCategory". With
    /// no rows it falls back to ClearData.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Queue_Id"].ToString();
            Queue_Name.Text = dtMain.Rows[0]["Queue_Name"].ToString();            
            Auto_Email_To.Text = dtMain.Rows[0]["Auto_Email_To"].ToString();

            // Parent_Id is rebound for each record so the list leaves out the queue being shown; a
            // queue therefore cannot choose itself as its parent. The rebind must come before
            // SelectValue below, or the selection would apply to the old items.
            this.FunctionClassObj.BindDropDown(ref Parent_Id, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE Queue_Id != " + FunctionClassObj.StringToInt(lblUniqueId.Text) + " ORDER BY Queue_Name");
            FunctionClassObj.SelectValue(ref Parent_Id, dtMain.Rows[0]["Parent_Id"].ToString());
            FunctionClassObj.SelectValue(ref Default_Account_Id, dtMain.Rows[0]["Default_Account_Id"].ToString());
            FunctionClassObj.SelectValue(ref Auto_Reply_Email, dtMain.Rows[0]["Auto_Reply_Email"].ToString());
            FunctionClassObj.SelectValue(ref Auto_Reply_SMS, dtMain.Rows[0]["Auto_Reply_SMS"].ToString());
            FunctionClassObj.SelectValue(ref isActive, dtMain.Rows[0]["isActive"].ToString());
            FunctionClassObj.SelectValue(ref Process_Id, dtMain.Rows[0]["Process_Id"].ToString());
            FunctionClassObj.SelectValue(ref Close_Ticket_Email, dtMain.Rows[0]["Close_Ticket_Email"].ToString());
            FunctionClassObj.SelectValue(ref Close_Ticket_SMS, dtMain.Rows[0]["Close_Ticket_SMS"].ToString());
            
            // lblRowId feeds rowId for the timestamp check in SaveCheck and for Delete.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            // ViewState and dtTemp are assigned in one statement, so both refer to the same
            // DataTable object for the rest of this request; RowDataBound reads the ViewState copy
            // while the grid binds.
            ViewState["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Account_Id FROM TMS_Queue_EmailAccount WHERE Queue_Id =" + lblUniqueId.Text);
            FillGrid(dtTemp, ref gvEmailAccount);

            ViewState["dtTempEscalation"] = dtTemp = FunctionClassObj.GetData("SELECT Escalation_Level,Escalation_Days,Escalation_Hrs,Escalation_Mins,Email_Ids FROM TMS_Queue_Escalation_Matrix WHERE Queue_Id = " + lblUniqueId.Text);
            FillGrid1(dtTemp, ref gvEscalation_Matrix);
            ViewState["EmailCategory"] = dtTemp = FunctionClassObj.GetData("select TMS_Category_id,Email from TMS_Email_Category where Queue_id=" + lblUniqueId.Text);
            FillGrid2(dtTemp, ref gvEmailCategory);
        }
        else
        {
            ClearData();
        }
    }

    /// <summary>
    /// Resets the form for a new or empty record. The Parent_Id list is rebuilt while lblUniqueId
    /// still holds the previous id, and only then are the text fields blanked.
    /// </summary>
    public override void ClearData()
    {
        FunctionClassObj.BindDropDown(ref Parent_Id, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE Queue_Id != " + FunctionClassObj.StringToInt(lblUniqueId.Text) + " ORDER BY Queue_Name");
        lblUniqueId.Text = Queue_Name.Text=Auto_Email_To.Text = string.Empty;
        Parent_Id.SelectedIndex = Default_Account_Id.SelectedIndex = 0;
        Close_Ticket_SMS.SelectedIndex = Close_Ticket_Email.SelectedIndex = Auto_Reply_Email.SelectedIndex = Auto_Reply_SMS.SelectedIndex = Process_Id.SelectedIndex = 0;
        isActive.Checked = false;

        // These queries filter on Queue_Id 0 or -1 to obtain tables with the column layout that
        // the grids, SaveCheck and Save index by name.
        ViewState["dtTemp"] = dtTemp = FunctionClassObj.GetData("SELECT Account_Id FROM TMS_Queue_EmailAccount WHERE Queue_Id = 0");
        FillGrid(dtTemp, ref gvEmailAccount);

        ViewState["dtTempEscalation"] = dtTemp = FunctionClassObj.GetData("SELECT Escalation_Level,Escalation_Days,Escalation_Hrs,Escalation_Mins,Email_Ids FROM TMS_Queue_Escalation_Matrix WHERE Queue_Id = -1 ");
        FillGrid1(dtTemp, ref gvEscalation_Matrix);
        ViewState["EmailCategory"] = dtTemp = FunctionClassObj.GetData("select TMS_Category_id,Email from TMS_Email_Category where Queue_id=-1");

        FillGrid2(dtTemp, ref gvEmailCategory);
    }

    /// <summary>
    /// Handles each toolbar command that the button handlers forward through MyButtonClick. An
    /// early return on a denied right or on an empty Save mode skips the ButtonEnableDisable call
    /// at the end; the state set in Page_Load then stays in force.
    /// </summary>
    public override void MyRefresh(string command)
    {
        string strSql = ""; int i; int j;
        switch (command)
        {
            case "Add":
                {
                    // The Add right is checked only here, and Save itself requires the Edit right
                    // in both modes.
                    if (lblAddRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        cancel();
                        return;
                    }

                    lblMode.Text = "Add";
                    Queue_Name.Focus();
                    break;
                }
            case "Delete":
                {
                    if (lblDelRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }

                    // rowId must be set from the displayed record before base.MyRefresh runs the
                    // delete.
                    rowId = Convert.ToInt32(lblRowId.Text);
                    base.MyRefresh(command);
                    this.Master.DisplayMessage("Record delete sucessfully!!");
                    base.AddUserLog("Queue : "+Queue_Name.Text + " Deleted.");

                    // When the last record is gone, the labels are reset to "0" so the
                    // Convert.ToInt32 calls in Page_Load and SaveCheck still parse on later
                    // requests.
                    if (dtMain.Rows.Count == 0)
                    {
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                        // Sets a client-side click alert on the Delete button for the empty-table
                        // case.
                        imgBtnDelete.Attributes.Add("onclick", "alert('No record to delete.')");
                    }

                    break;
                }
            // A blank mode means no record is being added or edited, so nothing is written.
            // SaveCheck must run first: besides validating, it copies the grid edits into the
            // ViewState tables that the child inserts below read.
            case "Save":
                {
                    if (lblEditRight.Text == "False")
                    {
                        Master.DisplayError("Access Denied.");
                        return;
                    }

                    if (lblMode.Text != "")
                    {
                        if (SaveCheck() == false)
                        {
                            return;
                        }

                        if (lblMode.Text == "Add")
                        {
                            // The INSERT and SELECT SCOPE_IDENTITY() run in one batch, so the
                            // scalar returned is the new Queue_Id. It is stored in lblUniqueId,
                            // which the child-table deletes and inserts below use as their key.
                            // Auto_Reply_Account and Auto_Reply_SMSAPI are always written as 0,
                            // and the bool is written as the text 'True' or 'False'.
                            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO " + TableName + " (Queue_Name,Parent_Id,Default_Account_Id,Auto_Reply_Email,Auto_Reply_Account,Auto_Reply_SMS,Auto_Reply_SMSAPI,Auto_Email_To,isActive,Process_Id,Close_Ticket_SMS,Close_Ticket_Email) "
                                                                + "Values('" + Queue_Name.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Parent_Id.SelectedValue) + "," + FunctionClassObj.StringToInt(Default_Account_Id.SelectedValue) + "," + FunctionClassObj.StringToInt(Auto_Reply_Email.SelectedValue) + ",0," + FunctionClassObj.StringToInt(Auto_Reply_SMS.SelectedValue) + ",0,'" + Auto_Email_To.Text.Replace("'", "") + "','" + isActive.Checked + "'," + FunctionClassObj.StringToInt(Process_Id.SelectedValue) + "," + FunctionClassObj.StringToInt(Close_Ticket_SMS.SelectedValue) + "," + FunctionClassObj.StringToInt(Close_Ticket_Email.SelectedValue) + ");SELECT SCOPE_IDENTITY()");
                            base.AddUserLog("Queue : " + Queue_Name.Text + " Added.");
                        }
                        else
                        {
                            // The UPDATE is keyed on lblUniqueId, which holds the displayed
                            // queue's id; it writes the same field set as the INSERT.
                            FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Queue_Name = '" + Queue_Name.Text.Replace("'", "").Trim() + "',Parent_Id = " + FunctionClassObj.StringToInt(Parent_Id.SelectedValue) + ",Default_Account_Id = " + FunctionClassObj.StringToInt(Default_Account_Id.SelectedValue) + ",Auto_Reply_Email = " + FunctionClassObj.StringToInt(Auto_Reply_Email.SelectedValue) + ",Auto_Reply_Account = 0,Auto_Reply_SMS = " + FunctionClassObj.StringToInt(Auto_Reply_SMS.SelectedValue) + ",Auto_Reply_SMSAPI = 0,Auto_Email_To = '" + Auto_Email_To.Text.Replace("'", "") + "',isActive = '" + isActive.Checked + "',Process_Id = " + FunctionClassObj.StringToInt(Process_Id.SelectedValue) + ",Close_Ticket_SMS=" + FunctionClassObj.StringToInt(Close_Ticket_SMS.SelectedValue) + ",Close_Ticket_Email=" + FunctionClassObj.StringToInt(Close_Ticket_Email.SelectedValue) + " WHERE Queue_Id = " + lblUniqueId.Text);
                            base.AddUserLog("Queue : " + Queue_Name.Text + " Edited.");
                        }


                        # region GridSave

                        dtTemp = (DataTable)ViewState["dtTemp"];
                        strSql = "";
                        // The child set is replaced rather than merged. Rows whose Account_Id does
                        // not convert above zero, such as the "0" rows added by the add button,
                        // are skipped. For example, rows 3, 0, 5 give two INSERT statements joined
                        // by semicolons into one batch.
                        FunctionClassObj.ExecuteCommand("DELETE TMS_Queue_EmailAccount WHERE Queue_Id = " + lblUniqueId.Text);
                        for (i = 0; i < dtTemp.Rows.Count; i++)
                        {
                                if(FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) > 0)
                                {
                                    strSql += "INSERT INTO TMS_Queue_EmailAccount(Queue_Id,Account_Id) VALUES(" + lblUniqueId.Text + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) + ");";
                                }                            
                        }
                        // With no valid rows the batch is not run, so the DELETE alone leaves the
                        // queue with no accounts.
                        if (!string.IsNullOrEmpty(strSql))
                        {
                            FunctionClassObj.ExecuteCommand(strSql);
                        }

                        dtTemp = (DataTable)ViewState["dtTempEscalation"];
                        strSql = "";
                        FunctionClassObj.ExecuteCommand("DELETE TMS_Queue_Escalation_Matrix WHERE Queue_Id = " + lblUniqueId.Text);
                        for (j = 0; j < dtTemp.Rows.Count; j++)
                        {
                            // An escalation row is kept only when both Email_Ids and
                            // Escalation_Level are non-empty. The days, hours and minutes pass
                            // through StringToInt, and quotes are stripped from the email list.
                            if (!string.IsNullOrEmpty(dtTemp.Rows[j]["Email_Ids"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[j]["Escalation_Level"].ToString()))
                            {                                
                                strSql += "INSERT INTO TMS_Queue_Escalation_Matrix(Queue_Id,Escalation_Level,Escalation_Days,Escalation_Hrs,Escalation_Mins,Email_Ids) VALUES(" + lblUniqueId.Text + "," + FunctionClassObj.StringToInt(dtTemp.Rows[j]["Escalation_Level"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[j]["Escalation_Days"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[j]["Escalation_Hrs"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[j]["Escalation_Mins"].ToString()) + ",'" + dtTemp.Rows[j]["Email_Ids"].ToString().Replace("'", "") + "');";
                            }
                        }

                        if (!string.IsNullOrEmpty(strSql))
                        {
                            FunctionClassObj.ExecuteCommand(strSql);
                        }
                        // Email categories are replaced by their own delete-and-insert.
                        this.SaveEmailCategory();
                        # endregion

                        this.Master.DisplayMessage("Record saved sucessfully!!");
                        // Recomputes the saved record's position using the same ordering as the
                        // search SrNo. For example, with names Alpha, Beta and Gamma, saving Beta
                        // gives row_no 2, which becomes the current position before the record is
                        // reloaded.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE " + TableOrderBy + " = '" + Queue_Name.Text.Replace("'", "").Trim() + "'");
                        lblCurrentPosition.Text = Convert.ToString(currentPosition);
                        lblMode.Text = "Edit";
                        GetData();
                        DisplayData();
                    }
                    else
                    {
                        return;
                    }
                    break;
                }
            // Only the mode is changed; in the code here, fields edited on the form are not
            // reloaded from dtMain.
            case "Cancel":
                {
                    if (dtMain.Rows.Count > 0)
                    {
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        lblMode.Text = "";
                    }
                    break;
                }
            // The four navigation commands only copy currentPosition into the label, so the next
            // request's Page_Load reads the same position back.
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                {
                    lblCurrentPosition.Text = Convert.ToString(currentPosition);
                    break;
                }


        }

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Validates a save and, as a side effect, refreshes all three ViewState child tables from
    /// their grids, so it must run before Save reads them. In Edit mode it first runs the timestamp
    /// check for lblRowId's row, then CheckExisting on the trimmed name. Each grid is then checked
    /// pairwise for duplicate first-column values, and the message shows zero-based row indexes.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);

        if (lblMode.Text == "Edit")
        {
            if (FunctionClassObj.CheckTimeStamp(TableName, rowId) == false) //Check TimeStamp
            {
                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
        }

        if (FunctionClassObj.CheckExisting(TableName, "Queue_Name = '" + Queue_Name.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Record already Exists.");
            return false;
        }

        #region GridValidation

        dtTemp = (DataTable)ViewState["dtTemp"];
        UpdateDtWithGridView(gvEmailAccount, dtTemp);
        ViewState["dtTemp"] = dtTemp;

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            for (int j = i + 1; j < dtTemp.Rows.Count; j++)
            {
                // Placeholder or blank account ids are ignored. For example, accounts 4, 7 and 4
                // stop at i = 0, j = 2 and report "at 2 already exist at 0".
                if (dtTemp.Rows[i][0].ToString() == dtTemp.Rows[j][0].ToString() && FunctionClassObj.StringToInt(dtTemp.Rows[i][0].ToString()) > 0 && FunctionClassObj.StringToInt(dtTemp.Rows[j][0].ToString()) > 0)
                {
                    Master.DisplayError("Please check email account at " + j + " already exist at " + i + ".");
                    return false;
                }
            }
        }


        dtTemp = (DataTable)ViewState["dtTempEscalation"];

        UpdateDtWithGridView(gvEscalation_Matrix, dtTemp);
        ViewState["dtTempEscalation"] = dtTemp;

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            for (int j = i + 1; j < dtTemp.Rows.Count; j++)
            {
                // Column 0 is Escalation_Level; only equal non-empty levels count as duplicates.
                if (dtTemp.Rows[i][0].ToString() == dtTemp.Rows[j][0].ToString() && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[j][0].ToString()))
                {
                    Master.DisplayError("Level at " + j + " already exist at " + i + ".");
                    return false;
                }
            }
        }

        dtTemp = (DataTable)ViewState["EmailCategory"];

        this.UpdateDtWithGridView(this.gvEmailCategory, dtTemp);
        ViewState["EmailCategory"] = dtTemp;

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            for (int j = i + 1; j < dtTemp.Rows.Count; j++)
            {
                // Unlike the two checks above, this one does not skip placeholders, so two added
                // rows still holding category id "0" also count as duplicates and block the save.
                if (dtTemp.Rows[i][0].ToString() == dtTemp.Rows[j][0].ToString())
                {
                    Master.DisplayError("Category Already Exist.");
                    return false;
                }
            }
        }
        #endregion
        return true;
    }
    #endregion

    #region ButtonEvents
    /// <summary>
    /// Each toolbar handler forwards a command string that must match a case label in MyRefresh.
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
    /// Maps the mode to toolbar state. "Add" allows only Save and Cancel, "Edit" enables every
    /// button, and any other text, including empty, enables only Add.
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
    #endregion

    #region SearchNConfigureColumnsEvents


    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        searchRecords();
    }

    /// <summary>
    /// The second search value is required only when a second search column is chosen.
    /// </summary>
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
    /// Opening the tab at index 3 (the search results tab) clears the first search text and
    /// searches with no filter, which lists every record.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {

        if (TabContainer1.ActiveTabIndex == 3)
        {
            txtSearch.Text = string.Empty;
            searchRecords();
        }

    }
    /// <summary>
    /// Each ddSearch item value is a one-character type flag followed by a column name. All items
    /// other than "--Select--" form the select list: for example, "nQueue_Id" contributes
    /// "Queue_Id". The flag "n" requires a numeric search value. The query numbers the rows as SrNo
    /// in TableOrderBy order, the same order Save uses for row_no, so an SrNo can serve as the
    /// current position.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strSql = string.Empty;
            int count = 0;
            for (int i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strSql == string.Empty)
                    {
                        strSql = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strSql = strSql + ", " + ddSearch.Items[i].Value.Substring(1);
                    }

                    count = count + 1;
                }
            }

            string strSearch = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + strSql + " FROM " + TableName + ") AS " + TableName;

            // A WHERE clause is added only when both a search text and a column are given; the
            // second condition is appended only inside this branch.
            if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
            {
                strSearch = strSearch + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // On a non-numeric value for an "n" column, it reloads the current record and
                // returns without searching.
                if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                {
                    Master.DisplayError("Search Value should be Numeric");
                    currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                    GetData();
                    DisplayData();
                    txtSearch.Focus();
                    return;
                }

                // "Start With", "End With" and "Like" become Like patterns: the text ab gives
                // 'ab%', '%ab' and '%ab%'. Any other operator value is placed as-is before the
                // quoted text.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strSearch = strSearch + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strSearch = strSearch + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strSearch = strSearch + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strSearch = strSearch + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    // The radio list's selected value is inserted between the two conditions.
                    strSearch = strSearch + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                    {
                        strSearch = strSearch + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strSearch = strSearch + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strSearch = strSearch + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strSearch = strSearch + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                }
            }

            dtTemp = FunctionClassObj.GetData(strSearch);
            // On no match the position is unchanged. Otherwise the first match's SrNo becomes the
            // position, the mode becomes Edit and the results grid is bound. Either way the record
            // at that position is reloaded and the results tab is shown.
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
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 3;
        }
        catch (Exception ex)
        {
            // Any exception while building or running the search is shown as an error message
            // rather than thrown.
            Master.DisplayError(ex.Message);
        }
    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            // Cell 1 of a result row holds its SrNo, which becomes the position of the record to
            // open on the first tab.
            lblCurrentPosition.Text = e.Item.Cells[1].Text;
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        // Column 0 is hidden before rendering so it does not appear in the printout. The rendered
        // HTML is kept in ViewState under "PrintMe", and a client script call to PrintOpen() is
        // registered.
        dgvSearchGrid.Columns[0].Visible = false;
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        dgvSearchGrid.RenderControl(htmlWrite);
        ViewState["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Hides column 0 the same way, then passes the grid to ExportData with a file name and
        // format.
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "LoginMaster.xls", "Excel");
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        base.ExportData(dgvSearchGrid, "LoginMaster.doc", "Word");
    }
    #endregion

    /// <summary>
    /// For each data row, binds that row's account dropdown and selects the value from the
    /// ViewState table at the same index. This works because every caller stores the table in
    /// ViewState before binding the grid. The list shows each name with its email in square
    /// brackets.
    /// </summary>
    protected void gvEmailAccount_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlTemp1 = (DropDownList)e.Row.FindControl("Account_Id");
            if (ddlTemp1 != null)
            {
                this.FunctionClassObj.BindDropDown(ref ddlTemp1, "SELECT Account_Id,Display_Name + '[' + Email_Id + ']' FROM TMS_Email_Accounts ORDER BY Display_Name,Email_Id");
                FunctionClassObj.SelectValue(ref ddlTemp1, dtTemp.Rows[e.Row.RowIndex]["Account_Id"].ToString());
            }
        }
    }
    /// <summary>
    /// Grid edits are copied into the table first so that rebinding does not discard values the
    /// user has already chosen. The new row holds "0", which Save skips unless the user picks an
    /// account.
    /// </summary>
    protected void LinkButtonAddEmailAccounts_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTemp"];
        UpdateDtWithGridView(gvEmailAccount, dtTemp);

        DataRow dr = dtTemp.NewRow();
        dr[0] = "0";
        dtTemp.Rows.Add(dr);

        ViewState["dtTemp"] = dtTemp;
        FillGrid(dtTemp, ref gvEmailAccount);
    }

    #region GridLoadingFunctions

    /// <summary>
    /// With rows present, the table is bound directly. With none, a blank row is added so the grid
    /// still renders its columns, and that row's cells are replaced by one cell spanning them all
    /// with "No Record Added.". The blank row is added to the passed table itself. A null table
    /// leaves the grid unchanged.
    /// </summary>
    public void FillGrid(DataTable dtPara, ref GridView gvPara)
    {
        if (dtPara != null)
        {
            if (dtPara.Rows.Count > 0)
            {
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
            }
            else
            {
                dtPara.Rows.Add(dtPara.NewRow());
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
                int columncount = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = columncount;
                gvPara.Rows[0].Cells[0].Text = "No Record Added.";
            }
        }
    }
    /// <summary>
    /// Same as FillGrid, but the placeholder row starts with "0" for days, hours and minutes. It
    /// has no level or emails, so Save's escalation loop skips it.
    /// </summary>
    public void FillGrid1(DataTable dtPara, ref GridView gvPara)
    {
        if (dtPara != null)
        {
            if (dtPara.Rows.Count > 0)
            {
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
            }
            else
            {
                DataRow dr = dtPara.NewRow(); dr["Escalation_Days"] = dr["Escalation_Mins"] = dr["Escalation_Hrs"] = "0";
                dtPara.Rows.Add(dr);
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
                int columncount = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = columncount;
                gvPara.Rows[0].Cells[0].Text = "No Record Added.";
            }
        }
    }
    #endregion

    #region AddonEvents

    /// <summary>
    /// Syncs grid edits, then appends a row with zero days, hours and minutes. It binds the grid
    /// directly rather than through FillGrid1, then stores the table.
    /// </summary>
    protected void LinkButtonAddEscalation_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtTempEscalation"];
        UpdateDtWithGridView(gvEscalation_Matrix, dtTemp);

        DataRow dr = dtTemp.NewRow(); dr["Escalation_Days"] = dr["Escalation_Mins"] = dr["Escalation_Hrs"] = "0";
        dtTemp.Rows.Add(dr);

        gvEscalation_Matrix.DataSource = dtTemp;
        gvEscalation_Matrix.DataBind();

        ViewState["dtTempEscalation"] = dtTemp;
    }
    #endregion

    /// <summary>
    /// Same pattern as the account grid: binds the category dropdown, ordered by category name, and
    /// selects the id from the ViewState "EmailCategory" row at the same index.
    /// </summary>
    protected void gvEmailCategory_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)ViewState["EmailCategory"];

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlTemp1 = (DropDownList)e.Row.FindControl("TMS_Category_id");
            if (ddlTemp1 != null)
            {
                this.FunctionClassObj.BindDropDown(ref ddlTemp1, "SELECT TMS_Category_id,TMS_Category_name from  TMS_Ticket_Category_Master order by 2 ");
                FunctionClassObj.SelectValue(ref ddlTemp1, dtTemp.Rows[e.Row.RowIndex]["TMS_Category_id"].ToString());
            }
        }
    }
    /// <summary>
    /// The new row holds category id "0", so SaveEmailCategory skips it until a category is chosen.
    /// </summary>
    protected void LinkButtonAddEmail_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["EmailCategory"];
        this.UpdateDtWithGridView(this.gvEmailCategory, dtTemp);
        DataRow dr = dtTemp.NewRow(); dr["TMS_Category_id"] = "0";
        dtTemp.Rows.Add(dr);

        ViewState["EmailCategory"] = dtTemp;
        FillGrid2(dtTemp, ref gvEmailCategory);

    }
    protected void gvEmailCategory_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Delete_Email")
        {
            // The clicked link's GridViewRow gives the row index, which matches the table index
            // because the grid is bound straight from this table.
            GridViewRow gvRow = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
            int rowIndex = gvRow.RowIndex;
            dtTemp = (DataTable)ViewState["EmailCategory"];
            dtTemp.Rows.RemoveAt(rowIndex);
            // AcceptChanges commits the removal before the table is stored back and the grid is
            // rebound.
            dtTemp.AcceptChanges();
            ViewState["EmailCategory"] = dtTemp;
            FillGrid2(dtTemp, ref gvEmailCategory);
        }
    }

    public void FillGrid2(DataTable dtPara, ref GridView gvPara)
    {
        if (dtPara != null)
        {
            if (dtPara.Rows.Count > 0)
            {
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
            }
            else
            {
                // The placeholder sets both the id and Email to "0"; SaveEmailCategory skips it
                // because the id is not above zero.
                DataRow dr = dtPara.NewRow(); dr["TMS_Category_id"] = dr["Email"] = "0";
                dtPara.Rows.Add(dr);
                gvPara.DataSource = dtPara;
                gvPara.DataBind();
                int columncount = gvPara.Rows[0].Cells.Count;
                gvPara.Rows[0].Cells.Clear();
                gvPara.Rows[0].Cells.Add(new TableCell());
                gvPara.Rows[0].Cells[0].ColumnSpan = columncount;
                gvPara.Rows[0].Cells[0].Text = "No Record Added.";
            }
        }
    }

    /// <summary>
    /// Replaces the queue's categories. It deletes the existing rows, syncs the grid into the
    /// ViewState table again, and builds one INSERT ... SELECT joined by UNION ALL. Ids at or below
    /// zero are skipped, and quotes in Email are doubled rather than stripped. With no column list,
    /// values follow the table's column order. For example, queue 12 with rows (3, a) and (5, b)
    /// gives INSERT Into TMS_Email_Category SELECT 12,'3','a' UNION ALL SELECT 12 ,'5','b'.
    /// </summary>
    private void SaveEmailCategory()
    {
        FunctionClassObj.ExecuteCommand("DELETE from TMS_Email_Category where Queue_id=" + lblUniqueId.Text);
        dtTemp = (DataTable)ViewState["EmailCategory"];
        this.UpdateDtWithGridView(this.gvEmailCategory, dtTemp);

        string strsql_mail_categ = "";
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["TMS_Category_id"].ToString()) <= 0)
                continue;

            if (strsql_mail_categ == "")
                strsql_mail_categ = strsql_mail_categ + " SELECT " + lblUniqueId.Text + ",'" + dtTemp.Rows[i]["TMS_Category_id"] + "','" + dtTemp.Rows[i]["Email"].ToString().Replace("'", "''") + "'";
            else
                strsql_mail_categ = strsql_mail_categ + " UNION ALL SELECT " + lblUniqueId.Text + " ,'" + dtTemp.Rows[i]["TMS_Category_id"] + "','" + dtTemp.Rows[i]["Email"].ToString().Replace("'", "''") + "'";
        }
        if (strsql_mail_categ != "")
            FunctionClassObj.ExecuteCommand("INSERT Into  TMS_Email_Category " + strsql_mail_categ);
    }


}
