/*
 * Maintains records of the TMS_Login_Master table one at a time. Page_Load checks access and binds
 * the lookups. DisplayData and ClearData move a record, or blanks, into the form. MyRefresh
 * handles the Add, Delete, Save, Cancel and navigation commands, which the image buttons pass to
 * MyButtonClick by the same names. Each login's queue rights and action rights appear in two grids
 * built by getAgentQueue and getAction, and Save rewrites them from those grids. State kept across
 * postbacks lives in labels: lblMode holds the editing mode, lblUniqueId the Login_Id, lblRowId
 * the row_id and lblCurrentPosition the navigation position.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public partial class TMSLoginMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// TableName, TableOrderBy and currentPosition are set again on every request. The access
    /// check, dropdown binding and first display run only on the first load, while the title and
    /// button states are refreshed every time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "TMS_Login_Master";
        TableOrderBy = "Login_Name";
        // Convert.ToInt32 throws on empty or non-numeric text, so lblCurrentPosition must always
        // hold an integer string; every path below that writes it writes a number.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!Page.IsPostBack)
        {
            // Only a session UserId other than "1" goes through the module check; a missing UserId
            // converts to an empty string and so is checked too.
            if(Convert.ToString(Session["UserId"]) != "1")
            {
                // The SW_Modules value is passed through EncryptString and then StringToInt, and a
                // result below 2 sends the user to the UnAuthorize page; Response.Redirect ends
                // the request there.
                if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
                {
                    Response.Redirect("~/Admin/UnAuthorize.aspx");
                }
            }

            // IsAuthenticatedUser gets the page file name with and without its extension plus the
            // user id, and fills the add, edit and delete right labels by reference; MyRefresh and
            // btnResetPswd later compare these labels with the text "False".
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Each account is listed as its display name with the email in parentheses, and
            // Account_Id is the value.
            FunctionClassObj.BindDropDown(ref Account_Id, "SELECT Account_Id,Display_Name + '(' + Email_Id + ')' Display_Name FROM TMS_Email_Accounts ORDER BY Display_Name");
            FunctionClassObj.BindDropDown(ref TMS_Group_Id, "SELECT TMS_Group_Id,TMS_Group_Name FROM TMS_Group_Master ORDER BY 2");
            // Only active queues are offered as the default queue.
            FunctionClassObj.BindDropDown(ref Queue_Name, "SELECT Queue_Id,Queue_Name FROM TMS_Queue_Master WHERE isActive = 1  order by 2");
            
            GetData();
            DisplayData();
            // With no records, lblMode is blanked, so ButtonEnableDisable falls to its default
            // case and leaves only Add enabled.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        // The company name is appended to the title on every request, postbacks included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Button states follow lblMode on each request, after any mode change made above.
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Copies only the first row of dtMain into the form controls and rebuilds both rights grids
    /// for that login; with no rows it clears the form instead. In every path shown here, GetData
    /// is called just before this method.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            lblUniqueId.Text = dtMain.Rows[0]["Login_Id"].ToString();
            // The manager list is rebound from the login table on each display, so it includes
            // logins added since the page loaded, and the current login too.
            FunctionClassObj.BindDropDown(ref Manager_Id, "SELECT Login_Id,Login_Name FROM " + TableName + " ORDER BY Login_Name");
            Login_Name.Text = dtMain.Rows[0]["Login_Name"].ToString();
            Employee_Code.Text = dtMain.Rows[0]["Employee_Code"].ToString();
            // Selection happens after the rebind above so that it matches the fresh list items.
            FunctionClassObj.SelectValue(ref Manager_Id, dtMain.Rows[0]["Manager_Id"].ToString());
            FunctionClassObj.SelectValue(ref TMS_Group_Id, dtMain.Rows[0]["TMS_Group_Id"].ToString());
            // The Email_Id column is matched against Account_Id values, and is passed through
            // StringToInt before the match.
            FunctionClassObj.SelectValue(ref Account_Id, FunctionClassObj.StringToInt(dtMain.Rows[0]["Email_Id"].ToString()).ToString());
            // The numeric text boxes show StringToInt output rather than the raw column text.
            Email_Refresh_Interval.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Email_Refresh_Interval"].ToString()).ToString();
            Refresh_Interval.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Refresh_Interval"].ToString()).ToString();
            Records_Per_Page.Text = FunctionClassObj.StringToInt(dtMain.Rows[0]["Records_Per_Page"].ToString()).ToString();
            FunctionClassObj.SelectValue(ref isActive, dtMain.Rows[0]["isActive"].ToString());
            FunctionClassObj.SelectValue(ref Email_on_Assignment, dtMain.Rows[0]["Email_on_Assignment"].ToString());
            FunctionClassObj.SelectValue(ref Email_on_Update_Status, dtMain.Rows[0]["Email_on_Update_Status"].ToString());
            FunctionClassObj.SelectValue(ref Can_Assign_Ticket, dtMain.Rows[0]["Can_Assign_Ticket"].ToString());
            FunctionClassObj.SelectValue(ref Can_View_All_Ticket, dtMain.Rows[0]["Can_View_All_Ticket"].ToString());
            Auto_Receive_Email.Text = dtMain.Rows[0]["Auto_Receive_Email"].ToString();
            FunctionClassObj.SelectValue(ref ISAgent, dtMain.Rows[0]["ISAgent"].ToString());FunctionClassObj.SelectValue(ref ISUser, dtMain.Rows[0]["ISUser"].ToString());
            FunctionClassObj.SelectValue(ref Queue_Name, dtMain.Rows[0]["Default_Queue"].ToString());
            // Both grid builders read lblUniqueId, so they must run after it is set from the row
            // above.
            getAgentQueue();
            getAction();
            // lblRowId keeps row_id for the Delete command and for SaveCheck's timestamp check.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
        }
        else
        {
            ClearData();
        }
    }
    /// <summary>
    /// Resets the form for a new record. lblUniqueId becomes "0", so the rights grids built
    /// afterwards are queried with Agent_Id 0.
    /// </summary>
    public override void ClearData()
    {
        Auto_Receive_Email.Text = Login_Name.Text = Employee_Code.Text = string.Empty;
        FunctionClassObj.BindDropDown(ref Manager_Id, "SELECT Login_Id,Login_Name FROM " + TableName + " ORDER BY Login_Name");
        Manager_Id.SelectedIndex = Account_Id.SelectedIndex = TMS_Group_Id.SelectedIndex = Queue_Name.SelectedIndex = 0;
        // The numeric fields and labels are reset to "0" rather than blank, because later code
        // reads them through StringToInt or Convert.ToInt32.
        lblUniqueId.Text = Refresh_Interval.Text = Records_Per_Page.Text = Email_Refresh_Interval.Text = "0";
        // These calls must follow the reset of lblUniqueId above, or the grids would show the
        // previous login's rights.
        getAgentQueue();
        getAction();
        ISAgent.Checked = isActive.Checked = Email_on_Assignment.Checked = Email_on_Update_Status.Checked = Can_Assign_Ticket.Checked = ISUser.Checked = false;
        Can_View_All_Ticket.Checked = false;
    }
    /// <summary>
    /// Builds one row per queue for the current login. Queues without a stored
    /// TMS_Agent_Queue_Master row get the current id as Agent_Id and 'False' for all four rights,
    /// while queues with a stored row show its saved rights; UNION joins the two sets, which do not
    /// overlap. Example: with queues 1, 2 and 3 and stored rights only for queue 2, rows 1 and 3
    /// come from the first SELECT and row 2 from the second. The result also overwrites the shared
    /// dtTemp.
    /// </summary>
    public void getAgentQueue()
    {
        dtTemp = FunctionClassObj.GetData("SELECT " + FunctionClassObj.StringToInt(lblUniqueId.Text) +
            " Agent_Id,Queue_Name,Queue_Id,'False' Queue_View,'False' Queue_Add,'False' Queue_Edit,'False' Queue_Move FROM " +
            "TMS_Queue_Master WHERE Queue_Id NOT IN (SELECT Queue_Id FROM TMS_Agent_Queue_Master WHERE Agent_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text) + ") " +
            "UNION " +
            "SELECT Agent_Id,Queue_Name,t1.Queue_Id,Queue_View,Queue_Add,Queue_Edit,Queue_Move FROM TMS_Agent_Queue_Master t1 JOIN TMS_Queue_Master t2 " +
            "ON t1.Queue_Id = T2.Queue_Id WHERE Agent_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text) + "");
        gvQueueRights.DataSource = dtTemp;
        gvQueueRights.DataBind();
    }
    /// <summary>
    /// Follows the same pattern for actions: one grid row per action, with Action_View 'False'
    /// wherever the login has no Tms_Action_Rights row for that action.
    /// </summary>
    public void getAction()
    {
        dtTemp = FunctionClassObj.GetData("SELECT " + FunctionClassObj.StringToInt(lblUniqueId.Text) +
            " Agent_Id,Action_Name,Action_Id,'False' Action_View FROM TMS_action_Master " +
            " WHERE Action_id NOT IN (SELECT action_id FROM TMS_Action_Rights " +
            " WHERE Agent_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text) + ") " +
            "UNION " +
            "SELECT Agent_Id,Action_Name,t1.Action_Id,Action_View " +
            " FROM Tms_Action_Rights t1 JOIN TMS_Action_Master t2 " +
            "ON t1.action_id = T2.action_id WHERE Agent_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text) + "");
        gvActionRights.DataSource = dtTemp;
        gvActionRights.DataBind();
    }
    /// <summary>
    /// Acts on one command string and ends by recomputing button states from lblMode. The early
    /// returns, taken for denied rights or a failed save check, skip that final call.
    /// </summary>
    public override void MyRefresh(string command)
    {
        string strSQL = "";
        switch (command)
        {
            case "Add":
                // A right is denied only when its label reads exactly "False"; any other text
                // counts as allowed. A denied Add also calls cancel().
                if (lblAddRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    cancel();
                    return;
                }
                // Add mode makes the next Save insert a new row instead of updating one.
                lblMode.Text = "Add";
                Login_Name.Focus();
                break;
            case "Delete":
                if (lblDelRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }
                // rowId must be set from lblRowId before the base Delete runs.
                rowId = Convert.ToInt32(lblRowId.Text);
                base.MyRefresh("Delete");
                Master.DisplayMessage("Record delete sucessfully!!");
                AddUserLog("Login : " + Login_Name.Text + " Deleted.");
                // Once the last record is gone, the mode and position labels are reset and the
                // delete button gets a client-side alert.
                if (dtMain.Rows.Count == 0)
                {
                    lblMode.Text = "";
                    lblRowId.Text = "0";
                    lblCurrentPosition.Text = "0";
                    imgBtnDelete.Attributes.Add("onclick", "alert('No record to delete.')");
                }
                break;
            case "Save":
                if (lblEditRight.Text == "False")
                {
                    Master.DisplayError("Access Denied.");
                    return;
                }

                // A blank mode means no record is open, so Save does nothing.
                if (lblMode.Text == "")
                {
                    return;
                }
                if (!SaveCheck())
                {
                    return;
                }
                if (lblMode.Text == "Add")
                {
                    // The INSERT is built as literal SQL. Text fields have single quotes stripped,
                    // Auto_Receive_Email has them doubled, numbers go through StringToInt and
                    // checkboxes are written as True or False. The first Login_Password is GetHash
                    // of the login name. SCOPE_IDENTITY returns the new Login_Id into lblUniqueId,
                    // and the rights rewrite below depends on it.
                    strSQL = "INSERT INTO " + TableName + "(Login_Name,Login_Password,Employee_Code,Email_Id,Manager_Id,Refresh_Interval,Records_Per_Page,Email_Refresh_Interval" +
                        ",isActive,Email_on_Assignment,Email_on_Update_Status,Can_Assign_Ticket,TMS_Group_Id,Can_View_All_Ticket,Auto_Receive_Email,ISAgent,ISUser,Default_Queue) Values('"
                        + Login_Name.Text.Replace("'", "").Trim() + "','" + FunctionClassObj.GetHash(Login_Name.Text.Replace("'", "").Trim()) + "','" + Employee_Code.Text.Replace("'", "").Trim() + "','"
                        + FunctionClassObj.StringToInt(Account_Id.SelectedValue) + "','"
                         + FunctionClassObj.StringToInt(Manager_Id.SelectedValue) + "','" + FunctionClassObj.StringToInt(Refresh_Interval.Text.Replace("'", "").Trim()) + "','"
                        + FunctionClassObj.StringToInt(Records_Per_Page.Text.Replace("'", "").Trim()) + "','" + FunctionClassObj.StringToInt(Email_Refresh_Interval.Text) +
                        "','" + isActive.Checked + "','" + Email_on_Assignment.Checked + "','" + Email_on_Update_Status.Checked + "','"
                        + Can_Assign_Ticket.Checked + "','" + FunctionClassObj.StringToInt(TMS_Group_Id.SelectedValue) + "','"
                        + Can_View_All_Ticket.Checked + "','" + Auto_Receive_Email.Text.Trim().Replace("'", "''") + "','"
                        + ISAgent.Checked + "','" + ISUser.Checked + "','" + FunctionClassObj.StringToInt(Queue_Name.SelectedValue) + "');SELECT SCOPE_IDENTITY()";

                    lblUniqueId.Text = FunctionClassObj.ExecuteScalarString(strSQL);
                    AddUserLog("Login : " + Login_Name.Text + " Added.");
                }
                else
                {
                    // The UPDATE targets the Login_Id held in lblUniqueId and leaves
                    // Login_Password unchanged.
                    strSQL = "UPDATE " + TableName + " SET Login_Name = '" + Login_Name.Text.Replace("'", "").Trim() + "',Employee_Code = '" + Employee_Code.Text.Replace("'", "").Trim()
                        + "',Email_Id = '" + FunctionClassObj.StringToInt(Account_Id.SelectedValue)
                        + "',Manager_Id = '" + FunctionClassObj.StringToInt(Manager_Id.SelectedValue) + "',Refresh_Interval = '" + FunctionClassObj.StringToInt(Refresh_Interval.Text.Replace("'", "").Trim())
                        + "',Records_Per_Page = '" + FunctionClassObj.StringToInt(Records_Per_Page.Text.Replace("'", "").Trim()) + "',isActive = '" + isActive.Checked
                        + "',Email_Refresh_Interval = '" + FunctionClassObj.StringToInt(Email_Refresh_Interval.Text) + "',Email_on_Assignment = '" + Email_on_Assignment.Checked
                        + "',Email_on_Update_Status = '" + Email_on_Update_Status.Checked + "',Can_Assign_Ticket='" + Can_Assign_Ticket.Checked
                        + "',TMS_Group_Id='" + FunctionClassObj.StringToInt(TMS_Group_Id.SelectedValue)
                        + "',Can_View_All_Ticket='" + Can_View_All_Ticket.Checked + "',Auto_Receive_Email='" + Auto_Receive_Email.Text.Trim().Replace("'", "''")
                        + "',ISAgent='" + ISAgent.Checked + "',ISUser='" + ISUser.Checked + "',Default_Queue='" + FunctionClassObj.StringToInt(Queue_Name.SelectedValue) + "'"
                        + " WHERE Login_Id = '" + lblUniqueId.Text + "'";
                    FunctionClassObj.ExecuteCommand(strSQL);
                    AddUserLog("Login : " + Login_Name.Text + " Edited.");
                }
                // Queue rights are replaced as a whole: every stored row for this login is
                // deleted, then one INSERT per grid row is joined into a single batch. Example: a
                // grid of three queues produces three INSERT statements separated by semicolons.
                FunctionClassObj.ExecuteCommand("DELETE TMS_Agent_Queue_Master WHERE Agent_Id = " + lblUniqueId.Text);
                strSQL = string.Empty;
                foreach (GridViewRow gRow in gvQueueRights.Rows)
                {
                    strSQL = strSQL + "INSERT INTO TMS_Agent_Queue_Master(Agent_Id,Queue_Id,Queue_View,Queue_Add,Queue_Edit,Queue_Move) VALUES (" + lblUniqueId.Text + "," + FunctionClassObj.StringToInt(((TextBox)gRow.Cells[0].FindControl("Queue_Id")).Text)
                        + ",'" + ((CheckBox)gRow.Cells[0].FindControl("Queue_View")).Checked + "','" + ((CheckBox)gRow.Cells[0].FindControl("Queue_Add")).Checked
                        + "','" + ((CheckBox)gRow.Cells[0].FindControl("Queue_Edit")).Checked + "','" + ((CheckBox)gRow.Cells[0].FindControl("Queue_Move")).Checked + "');";
                }
                // An empty grid leaves strSQL empty, and then no batch is sent.
                if (!string.IsNullOrEmpty(strSQL))
                { FunctionClassObj.ExecuteCommand(strSQL); }


                // Action rights go through the same delete-then-insert cycle, using
                // gvActionRights.
                FunctionClassObj.ExecuteCommand("DELETE Tms_Action_Rights where Agent_Id = " + lblUniqueId.Text);
                strSQL = string.Empty;
                foreach (GridViewRow gRow in gvActionRights.Rows)
                {
                    strSQL = strSQL + "INSERT INTO Tms_Action_Rights(Agent_Id,Action_Id,Action_View) VALUES (" + lblUniqueId.Text + "," + FunctionClassObj.StringToInt(((TextBox)gRow.Cells[0].FindControl("Action_Id")).Text)
                        + ",'" + ((CheckBox)gRow.Cells[0].FindControl("Action_View")).Checked + "');";
                }
                if (!string.IsNullOrEmpty(strSQL))
                { FunctionClassObj.ExecuteCommand(strSQL); }

                Master.DisplayMessage("Record saved sucessfully!!");
                // Finds the saved login's 1-based position in Login_Name order by its name, so the
                // reload shows that record; this depends on login names being unique, which
                // SaveCheck tests.
                currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName +
                    " WHERE Login_Name = '" + Login_Name.Text.Replace("'", "").Trim() + "'");
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                // After any successful save the form is in Edit mode and is reloaded from the
                // database.
                lblMode.Text = "Edit";
                GetData();
                DisplayData();
                break;
            // Cancel changes only the mode: Edit when a record is loaded, otherwise blank.
            case "Cancel":
                if (dtMain.Rows.Count > 0)
                {
                    lblMode.Text = "Edit";
                }
                else
                {
                    lblMode.Text = "";
                }
                break;
            // Navigation only copies currentPosition into lblCurrentPosition, and Page_Load reads
            // the position back from that label on the next request.
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                lblCurrentPosition.Text = Convert.ToString(currentPosition);
                break;
        }
        ButtonEnableDisable(lblMode.Text);
    }
    /// <summary>
    /// Returns false, with an error shown, when an edited record fails the timestamp check on its
    /// row_id, or when CheckExisting finds this login name given the current mode and rowId.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
        {
            Master.DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }
        if (FunctionClassObj.CheckExisting(TableName, "Login_Name = '" + Login_Name.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            Master.DisplayError("Record already Exists.");
            return false;
        }
        return true;
    }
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
    /// Add mode enables only Save and Cancel, Edit enables every button, and any other mode, blank
    /// included, enables only Add.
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

    /// <summary>
    /// The second criterion's required-field validator is active only while a second search column
    /// is chosen.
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
    /// Tab index 3 is the search tab; opening it clears the first search text and so lists every
    /// record unfiltered.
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
    /// Builds the listing query from the search dropdown items. Each item value starts with a
    /// one-character marker followed by a column expression, and Substring(1) drops the marker. The
    /// marker "n" marks a numeric column whose search text must be decimal; for example, an item
    /// value "nRecords_Per_Page" adds Records_Per_Page to the list and requires numeric input.
    /// </summary>
    public void searchRecords()
    {
        try
        {
            string strSQL = string.Empty, strTable = string.Empty;
            int i;
            int m = 0;

            // Every item except the placeholder adds its column to the SELECT list, and m counts
            // them.
            for (i = 0; i < ddSearch.Items.Count; i++)
            {
                if (ddSearch.Items[i].Value != "--Select--")
                {
                    if (strTable == string.Empty)
                    {
                        strTable = ddSearch.Items[i].Value.Substring(1);
                    }
                    else
                    {
                        strTable = strTable + ", " + ddSearch.Items[i].Value.Substring(1);
                    }
                    m = m + 1;
                }
            }

            // SrNo is row_number over the whole table in TableOrderBy order, computed before any
            // filter, so it matches the position that Save computes for navigation.
            strTable = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") AS SrNo, " + strTable + " FROM " + TableName + ") AS " + TableName;

            strSQL = strTable;

            // A WHERE clause is added only when both the search text and a column are given.
            if ((txtSearch.Text != string.Empty) && (ddSearch.SelectedValue != "--Select--"))
            {
                strSQL = strSQL + " WHERE " + ddSearch.SelectedValue.Substring(1);

                // A numeric column with non-decimal text shows an error, reloads the current
                // record and returns without running the search.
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

                // Start With, End With and Like become LIKE patterns with % placed to match; any
                // other operator value is inserted as it is before the quoted text. Example: Like
                // with the text ab gives Like '%ab%'.
                if (Search_Opr1.SelectedValue == "Start With")
                {
                    strSQL = strSQL + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else if (Search_Opr1.SelectedValue == "End With")
                {
                    strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }
                else if (Search_Opr1.SelectedValue == "Like")
                {
                    strSQL = strSQL + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                }
                else
                {
                    strSQL = strSQL + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                }

                // A second criterion is joined to the first using the connective chosen in
                // RadioButtonList1.
                if (ddSearch1.SelectedValue.ToString() != "--Select--")
                {
                    strSQL = strSQL + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);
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
                    {
                        strSQL = strSQL + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr2.SelectedValue == "End With")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr2.SelectedValue == "Like")
                    {
                        strSQL = strSQL + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        strSQL = strSQL + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                    }

                }
            }

            // The query result goes into the shared dtTemp.
            dtTemp = FunctionClassObj.GetData(strSQL);

            if (dtTemp.Rows.Count == 0)
            {
                Master.DisplayError("No Record Found.");
            }
            else
            {
                // The first match's SrNo becomes the current position, and the mode switches to
                // Edit.
                lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                lblMode.Text = "Edit";
                dgvSearchGrid.DataSource = dtTemp;
                dgvSearchGrid.DataBind();
            }
            // Whether or not anything matched, the form reloads at lblCurrentPosition and the
            // search tab stays active.
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            GetData();
            DisplayData();
            TabContainer1.ActiveTabIndex = 3;
            return;
        }
        catch (Exception ex)
        {
            // Any exception, including SQL errors from the built filter, is shown as an error
            // message.
            Master.DisplayError(ex.Message);
        }
    }
    /// <summary>
    /// Edit on a search row takes its SrNo from cell 1 as the new position, reloads the form and
    /// switches to tab 0.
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
    /// Requires edit rights and a non-blank name, then sets Login_Password for the Login_Id in
    /// lblUniqueId to GetHash of the trimmed login name, the same kind of value an insert stores
    /// first.
    /// </summary>
    protected void btnResetPswd_Click(object sender, EventArgs e)
    {
        if (lblEditRight.Text == "False")
        {
            Master.DisplayError("Access Denied.");
            return;
        }
        if (Login_Name.Text.Replace("'", "").Trim() == "")
        {
            Master.DisplayError("Login Name can not be left blank.");
            return;
        }
        FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET Login_Password = '" + FunctionClassObj.GetHash(Login_Name.Text.Trim()) + "' WHERE Login_Id = '" + lblUniqueId.Text + "'");
    }

    /// <summary>
    /// Hides column 0, renders the search grid to HTML, stores it in Session["PrintMe"] and
    /// registers the PrintOpen client script.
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
    /// <summary>
    /// Column 0 is hidden before the grid is exported as an Excel file.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "LoginMaster.xls", "Excel");
    }
    /// <summary>
    /// Column 0 is hidden before the grid is exported as a Word file.
    /// </summary>
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        dgvSearchGrid.Columns[0].Visible = false;
        ExportData(dgvSearchGrid, "LoginMaster.doc", "Word");
    }

    /// <summary>
    /// Each header toggle copies the sender checkbox's state into the matching checkbox of every
    /// grid row; nothing is stored until Save rewrites the rights.
    /// </summary>
    protected void chkViewUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gRow in gvQueueRights.Rows)
        {
            ((CheckBox)gRow.Cells[0].FindControl("Queue_View")).Checked = ((CheckBox)sender).Checked;
        }
    }
    protected void chkAddUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gRow in gvQueueRights.Rows)
        {
            ((CheckBox)gRow.Cells[0].FindControl("Queue_Add")).Checked = ((CheckBox)sender).Checked;
        }
    }
    protected void chkEditUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gRow in gvQueueRights.Rows)
        {
            ((CheckBox)gRow.Cells[0].FindControl("Queue_Edit")).Checked = ((CheckBox)sender).Checked;
        }
    }
    protected void chkMoveUserAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gRow in gvQueueRights.Rows)
        {
            ((CheckBox)gRow.Cells[0].FindControl("Queue_Move")).Checked = ((CheckBox)sender).Checked;
        }
    }
    /// <summary>
    /// Sets Action_View on every row of the action grid in the same way.
    /// </summary>
    protected void chkViewUserAll_Action_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gRow in gvActionRights.Rows)
        {
            ((CheckBox)gRow.Cells[0].FindControl("Action_View")).Checked = ((CheckBox)sender).Checked;
        }
    }
}
