/*
 * Maintains mail account rows in Email_Accounts through a one-record form, limited to the process
 * ids listed in Session["UserProcessId"]. The form supports adding, editing, deleting, stepping
 * through records, a two-condition search grid with print and export, and a live test of the
 * entered SMTP and POP3 settings. Page_Load sets the table name, ordering and row-numbered query
 * that the inherited data methods use, then fills the form on first load. Button handlers pass
 * command names to the inherited MyButtonClick, and MyRefresh acts on those names. State across
 * postbacks lives in labels: lblMode holds the mode, lblCurrentPosition the row number, lblRowId
 * the timestamp-based row id, lblUniqueId the Account_Id and the three right labels the
 * permissions.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.IO;
using Pop3;
public partial class EmailAccounts : MyDataPage
{

   #region Declaration

    
    /// <summary>
    /// Typed view of the current request's profile; the cast throws if the profile is not a
    /// DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Typed view of the running application object, cast from the context's ApplicationInstance.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Hides base.Master with the concrete master type so its DisplayError, DisplayMessage and
    /// registerpostback members can be called directly.
    /// </summary>
    public new Administrator_MasterPage Master
    {
        get
        {
            return ((Administrator_MasterPage)base.Master);
        }
    }



    #endregion Declaration

    /// <summary>
    /// Runs on every request, before any button handler. The table settings are assigned first
    /// because TableQuery is built from them. In that query, row_id is time_stamp cast to int and
    /// row_no numbers rows by Display_Name. With UserProcessId "3,7", the filter becomes
    /// "Process_Id IN (3,7)".
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "Email_Accounts";
        TableOrderBy = "Display_Name";

        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " where Process_Id IN (" + Convert.ToString(Session["UserProcessId"]) + ")";

        // The position is re-read from the label on each request, so the label must always hold an
        // integer or Convert.ToInt32 throws.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        if (!IsPostBack)
        {
            // The page file name, the same name without extension and the user id are passed along
            // with the three right labels by ref. MyRefresh later compares those labels with
            // "False" to refuse actions.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Both drop-downs are filled only on the first load; after that, their items come back
            // through view state.
            FunctionClassObj.BindDropDown(ref Process_Id, "SELECT Pid,Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Auto_Response_Email, "SELECT Email_Template_Id,Email_Subject FROM Email_Template ORDER BY Email_Subject");
            // An Id in the query string opens that account directly. It is passed through
            // StringToInt and back to text before GetData uses it as an Account_Id filter.
            if (Request.QueryString["Id"] != null)
            {
                GetData("Account_Id", FunctionClassObj.StringToInt(Request.QueryString["Id"].ToString()).ToString());
            }
            else
            {
                GetData();
            }

            DisplayData();

            // With no rows loaded, the mode is empty, so ButtonEnableDisable leaves only Add
            // usable.
            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }

        // The company name is appended to the title on postbacks as well as on the first load.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // Buttons are set from the mode as it stood before any click handler of this request runs;
        // MyRefresh sets them again afterwards.
        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Copies the first row of dtMain into the form controls, or clears the form when dtMain is
    /// empty.
    /// </summary>
    public override void DisplayData()
    {
        if (dtMain.Rows.Count > 0)
        {
            // lblRowId keeps the timestamp-derived id that SaveCheck and Delete convert with
            // Convert.ToInt32.
            lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
            ExternalLink.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(dtMain.Rows[0]["Process_Id"].ToString());
            lblUniqueId.Text = dtMain.Rows[0]["Account_Id"].ToString();
            Email_Id.Text = dtMain.Rows[0]["Email_Id"].ToString();
            User_Name.Text = dtMain.Rows[0]["User_Name"].ToString();
            Display_Name.Text = dtMain.Rows[0]["Display_Name"].ToString();
            // The password is written as the value attribute rather than Text, so the stored
            // password appears in the rendered input.
            Password.Attributes.Add("value", dtMain.Rows[0]["Password"].ToString());
            POP3_Server.Text = dtMain.Rows[0]["POP3_Server"].ToString();
            POP3_Port.Text = dtMain.Rows[0]["POP3_Port"].ToString();
            // Check boxes and drop-downs are set through SelectValue by ref, using the column text
            // of the row.
            FunctionClassObj.SelectValue(ref POP3_isSSL, dtMain.Rows[0]["POP3_isSSL"].ToString());
            FunctionClassObj.SelectValue(ref Process_Id, dtMain.Rows[0]["Process_Id"].ToString());
            SMTP_Server.Text = dtMain.Rows[0]["SMTP_Server"].ToString();
            SMTP_Port.Text = dtMain.Rows[0]["SMTP_Port"].ToString();
            FunctionClassObj.SelectValue(ref SMTP_isSSL, dtMain.Rows[0]["SMTP_isSSL"].ToString());
            FunctionClassObj.SelectValue(ref isDefault, dtMain.Rows[0]["isDefault"].ToString());
            FunctionClassObj.SelectValue(ref Auto_Response_Email, dtMain.Rows[0]["Auto_Response_Email"].ToString());
            FunctionClassObj.SelectValue(ref isAutoResponse, dtMain.Rows[0]["isAutoResponse"].ToString());
            FunctionClassObj.SelectValue(ref Enable_Incoming_Email, dtMain.Rows[0]["Enable_Incoming_Email"].ToString());
            FunctionClassObj.SelectValue(ref Security_Protocol, dtMain.Rows[0]["Security_Protocol"].ToString());
        }
        else
        {

            ClearData();
        }
    }

    /// <summary>
    /// Empties every field, including lblUniqueId, so that no Account_Id is left for the UPDATE or
    /// default-account statements.
    /// </summary>
    public override void ClearData()
    {
        Email_Id.Text = User_Name.Text = Password.Text = Display_Name.Text = ExternalLink.NavigateUrl = string.Empty;
        // The value attribute is cleared as well, because DisplayData may have added it and
        // clearing Text alone would leave it in place.
        Password.Attributes.Add("value", "");
        POP3_Server.Text = POP3_Port.Text = SMTP_Server.Text = SMTP_Port.Text = lblUniqueId.Text = string.Empty;
        POP3_isSSL.Checked = SMTP_isSSL.Checked = isAutoResponse.Checked = isDefault.Checked = Enable_Incoming_Email.Checked = false;
        // Index 0 selects the first bound item of each list.
        Process_Id.SelectedIndex = Auto_Response_Email.SelectedIndex = 0;
    }

    /// <summary>
    /// Handles the command names sent by the button handlers. Cases that end with break fall
    /// through to ButtonEnableDisable at the end. Cases that return early leave the buttons as
    /// Page_Load set them.
    /// </summary>
    public override void MyRefresh(string command)
    {
        
        switch (command)
        {
            // Without the add right, the form is cancelled and the mode stays unchanged. Otherwise
            // Add mode enables only Save and Cancel.
            case "Add": if (lblAddRight.Text == "False") {
                            DisplayError("Access Denied.");
                            cancel();
                            return;
                        }
                        lblMode.Text = "Add";
                        Email_Id.Focus();
                        break;


            // The delete right is checked first. rowId is taken from lblRowId before the base
            // delete runs.
            case "Delete": if (lblDelRight.Text == "False")
                        {
                            DisplayError("Access Denied.");
                            return;
                        }
                        rowId = Convert.ToInt32(lblRowId.Text);
                        // An account still referenced by any Email_Disposition row is not deleted.
                        if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Disposition WHERE Account_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text)) > 0)
                        {
                            DisplayError("First delete email settings from Process");
                            return;
                        }
                        base.MyRefresh("Delete");
                        AddUserLog("Email Accounts: " + Display_Name.Text + " Deleted.");
                        DisplayMessage("Record deleted successfully!!");
                        // When rows are left, the form stays in its current mode. When the list is
                        // empty, the mode and both labels are reset to "0" so that only Add is
                        // enabled.
                        if (dtMain.Rows.Count != 0) { break; }
                        lblMode.Text = "";
                        lblRowId.Text = "0";
                        lblCurrentPosition.Text = "0";
                       DisplayError("No record to delete.");
                        break;

            // Saving needs the edit right even when a new record is being added. An empty mode
            // means no record is open, so the save does nothing.
            case "Save": if (lblEditRight.Text == "False")
                        {
                            DisplayError("Access Denied.");
                            return;
                        }
                        if (lblMode.Text == "")
                            return;
                        // SaveCheck runs before the SQL is built because it may rewrite the port
                        // text boxes with default values.
                        if (!SaveCheck())
                            return;
                        string saveComm;
                        int processId = FunctionClassObj.StringToInt(Process_Id.SelectedValue);
                        if (lblMode.Text == "Add")
                        {
                            // Text fields are trimmed and have single quotes removed before being
                            // placed inside quoted literals. The Checked values are written as the
                            // strings True or False, which SQL Server converts to bit values. The
                            // port text is inserted as it stands because SaveCheck has already set
                            // it to a positive number.
                            saveComm = "INSERT INTO " + TableName + "(Process_Id,Display_Name,Email_Id,User_Name,Password,POP3_Server,POP3_Port,SMTP_Server,SMTP_Port,POP3_isSSL,SMTP_isSSL,isAutoResponse,Auto_Response_Email,isDefault,Enable_Incoming_Email,Security_Protocol)  Values('" + processId + "','" + Display_Name.Text.Replace("'", "").Trim() + "','" + Email_Id.Text.Replace("'", "").Trim() + "','" + User_Name.Text.Replace("'", "").Trim() + "','" + Password.Text.Replace("'", "").Trim() + "','" + POP3_Server.Text.Replace("'", "").Trim() + "','" + POP3_Port.Text + "','" + SMTP_Server.Text.Replace("'", "").Trim() + "','" + SMTP_Port.Text + "','" + POP3_isSSL.Checked + "','" + SMTP_isSSL.Checked + "','" + isAutoResponse.Checked + "','" + FunctionClassObj.StringToInt(Auto_Response_Email.SelectedValue) + "','" + isDefault.Checked + "','" + Enable_Incoming_Email.Checked + "','" + Security_Protocol.SelectedValue.Replace("'", "") + "')";
                            // SCOPE_IDENTITY in the same batch returns the new Account_Id. It is
                            // kept in lblUniqueId so that the isDefault update below and later
                            // edits target the new row.
                            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString(saveComm + ";SELECT SCOPE_IDENTITY()");
                            AddUserLog("Email Account : " + Display_Name.Text + " Added.");
                        }
                        else
                        {
                            // The update is keyed by the Account_Id held in lblUniqueId. Ports
                            // pass through StringToInt here, unlike in the insert.
                            saveComm = "UPDATE " + TableName + " SET Process_Id = '" + processId + "',Display_Name = '" + this.Display_Name.Text.Replace("'", "").Trim() + "',Email_Id = '" + this.Email_Id.Text.Replace("'", "").Trim() + "',User_Name = '" + this.User_Name.Text.Replace("'", "").Trim() + "',Password = '" + this.Password.Text.Replace("'", "").Trim() + "',POP3_Server = '" + this.POP3_Server.Text.Replace("'", "").Trim() + "',POP3_Port = '" + FunctionClassObj.StringToInt(this.POP3_Port.Text) + "',SMTP_Server = '" + this.SMTP_Server.Text.Replace("'", "").Trim() + "',SMTP_Port = '" + FunctionClassObj.StringToInt(this.SMTP_Port.Text) + "',POP3_isSSL = '" + this.POP3_isSSL.Checked + "',SMTP_isSSL = '" + this.SMTP_isSSL.Checked + "',isAutoResponse = '" + this.isAutoResponse.Checked + "',Auto_Response_Email = '" + FunctionClassObj.StringToInt(Auto_Response_Email.SelectedValue) + "',isDefault = '" + this.isDefault.Checked + "',Enable_Incoming_Email='" + Enable_Incoming_Email.Checked + "',Security_Protocol='" + Security_Protocol.SelectedValue.Replace("'", "") + "' WHERE Account_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text.Trim());
                            FunctionClassObj.ExecuteCommand(saveComm);
                            AddUserLog("Email Account : " + Display_Name.Text + " Edited.");
                        }
                        if (isDefault.Checked)
                        {
                            // Every account of the process is cleared first and then only this
                            // account is set, so a process has at most one default. Both
                            // statements run as one command and must stay in this order.
                            FunctionClassObj.ExecuteCommand("UPDATE EMail_Accounts SET isDefault = 0 WHERE Process_Id = " + processId + ";UPDATE EMail_Accounts SET isDefault = 1 WHERE Process_Id = " + processId + " AND Account_Id = " + FunctionClassObj.StringToInt(lblUniqueId.Text));
                        }
                        // Turning on incoming email creates per-process tables if they do not
                        // exist yet. Process 5, for example, gets Email_5_Master and
                        // Email_5_Attachements. Turning it off does not remove them.
                        if (Enable_Incoming_Email.Checked && !FunctionClassObj.IsTableExist("Email_" + processId + "_Master"))
                        {
                            FunctionClassObj.CreateTable("Email_" + processId + "_Master", "Conversation_Id int IDENTITY(1,1) NOT NULL,Conversation_Date datetime NULL,Conversation_Type varchar(30) NULL,Conversation_Sub_Type varchar(30) NULL,Account_Id int NULL,Process_Id int NULL,Phone_No varchar(16) NULL,Master_Id int NULL,Ticket_Id int NULL,Email_Uid varchar(500) NULL,Email_Message_Id varchar(500) NULL,[From] varchar(320) NULL,[To] nvarchar(max) NULL,Cc nvarchar(max) NULL,Bcc nvarchar(max) NULL,[Subject] nvarchar(max) NULL,[Conversation] nvarchar(max) NULL,Email_RawContent nvarchar(max) NULL,Email_Status varchar(30) NULL,SMS_Status varchar(30) NULL,No_Of_Try int NULL,Max_Try int NULL,rFlag bit NULL DEFAULT (0)");
                        }
                        if (Enable_Incoming_Email.Checked && !FunctionClassObj.IsTableExist("Email_" + processId + "_Attachements"))
                        {
                            FunctionClassObj.CreateTable("Email_" + processId + "_Attachements", "Attachement_Id int IDENTITY(1,1) NOT NULL,Conversation_Id int NULL,Attachement_Name varchar(200) NULL,Content_Type varchar(200) NULL,Attachement image NULL,Attachement_FilePath varchar(200) NULL");
                        }
                        DisplayMessage("Record saved sucessfully!!");
                        // The new position is the row_no of the saved Display_Name under the same
                        // ordering and process filter as TableQuery. With names Alpha, Beta and
                        // Gamma, saving Beta gives 2. This relies on the duplicate-name check in
                        // SaveCheck.
                        currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + " WHERE Process_Id IN (" + Convert.ToString(Session["UserProcessId"]) + ")) AS " + TableName + " WHERE " + TableOrderBy + " = '" + Display_Name.Text.Trim().Replace("'", "") + "'");
                        lblCurrentPosition.Text = currentPosition.ToString();
                        lblMode.Text = "Edit";
                        // The form is reloaded from the database at the recomputed position, now
                        // in Edit mode.
                        GetData();
                        DisplayData();
                        break;
            // Cancel returns to Edit when records exist, and otherwise to the empty mode where
            // only Add is enabled.
            case "Cancel": if (dtMain.Rows.Count > 0)
                        {
                            lblMode.Text = "Edit";
                        }
                        else
                        {
                            lblMode.Text = "";
                        }
                        break;
            // The position is stored in the label so that the next request's Page_Load reads it
            // back.
            case "First":
            case "Next":
            case "Previous":
            case "Last":
                        lblCurrentPosition.Text = currentPosition.ToString();
                        break;

        }

        ButtonEnableDisable(lblMode.Text);
    }

    /// <summary>
    /// Runs the checks before a save, in a fixed order: concurrency in Edit mode, then a duplicate
    /// Display_Name, then default ports.
    /// </summary>
    private bool SaveCheck()
    {
        rowId = Convert.ToInt32(lblRowId.Text);
        // The timestamp check applies only when editing, because a new record has no stored
        // timestamp to compare.
        if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))  // concurrency Check
        {
            DisplayError("Record already Edited/Deleted by some other user.");
            return false;
        }

        // The mode and rowId are passed along so the duplicate check can tell an add from an edit
        // of the same row.
        if (FunctionClassObj.CheckExisting(TableName, "Display_Name = '" + Display_Name.Text.Replace("'", "").Trim() + "'", lblMode.Text, rowId))
        {
            DisplayError("Record already Exists.");
            return false;
        }
        // A port that StringToInt turns into 0 or less is replaced with 110 for POP3 or 25 for
        // SMTP. For example, "995" stays and "0" becomes 110. The text box itself is rewritten, so
        // the user sees the value that is saved.
        POP3_Port.Text = FunctionClassObj.StringToInt(POP3_Port.Text) > 0 ? FunctionClassObj.StringToInt(POP3_Port.Text).ToString() : "110";
        SMTP_Port.Text = FunctionClassObj.StringToInt(SMTP_Port.Text) > 0 ? FunctionClassObj.StringToInt(SMTP_Port.Text).ToString() : "25";

        return true;
    }

   #region  .........Button Code.........

    /// <summary>
    /// Each navigation and edit button only forwards its command name; the real work happens in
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
    /// Add mode enables only Save and Cancel. Edit mode enables everything. Any other mode,
    /// including the empty one, enables only Add.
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

  #region .........Search Panel..........

        protected void BtnSearch_Click(object sender, EventArgs e)
        {
            searchRecords();
        }

        /// <summary>
        /// The value box for the second condition becomes required only while a second column is
        /// chosen.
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
        /// Opening the search tab at index 1 clears the text and runs an unfiltered search, so
        /// every row of the user's processes is listed.
        /// </summary>
        protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
        {
            if (TabContainer1.ActiveTabIndex == 1)
            {
                txtSearch.Text = string.Empty;
                searchRecords();
            }
        }

        /// <summary>
        /// Each ddSearch value holds a one-letter type flag followed by a column name. For example,
        /// a value of "nPOP3_Port" selects column POP3_Port and marks it as numeric. Every entry
        /// except "--Select--" becomes a column of the grid.
        /// </summary>
        public void searchRecords()
        {
            try
            {
                string columns = string.Empty;
                int totalSearchColumns = 0;
                for (int i = 0; i < ddSearch.Items.Count; i++)
                {
                    if (ddSearch.Items[i].Value != "--Select--")
                    {
                        if (columns == string.Empty)
                        {
                            columns = ddSearch.Items[i].Value.Substring(1);
                        }
                        else
                        {
                            columns = columns + ", " + ddSearch.Items[i].Value.Substring(1);
                        }
                        totalSearchColumns = totalSearchColumns + 1;
                    }
                }

                // SrNo uses the same ordering and process filter as TableQuery, so a grid row's
                // SrNo equals its row_no position in the form. The inner query is aliased with the
                // table name so the outer WHERE can filter it.
                string query = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ") SrNo, " + columns + " FROM " + TableName + " WHERE Process_Id IN ("+Convert.ToString(Session["UserProcessId"])+")) " + TableName;

                // A filter is added only when there is search text and a column is chosen;
                // otherwise all rows are listed.
                if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
                {
                    query = query + " WHERE " + ddSearch.SelectedValue.Substring(1);
                    // If a numeric column is given non-numeric text, the current record is
                    // reloaded and the search stops without changing the grid.
                    if (ddSearch.SelectedValue.Substring(0, 1) == "n" && !FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                    {
                        Master.DisplayError("Search Value should be Numeric");
                        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                        GetData();
                        DisplayData();
                        txtSearch.Focus();
                        return;
                    }

                    // Start With, End With and Like become LIKE patterns "x%", "%x" and "%x%". Any
                    // other operator value is placed into the SQL as it stands, so "=" gives "=
                    // 'x'".
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        query = query + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        query = query + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        query = query + " " + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    // The second condition is added only when the first exists, joined by the
                    // value chosen in RadioButtonList1.
                    if (ddSearch1.SelectedValue.ToString() != "--Select--")
                    {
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
                        {
                            query = query + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            query = query + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            query = query + " " + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }

                }

                // With no match, only an error is shown and the current record is reloaded. With
                // matches, the form moves to the first match's SrNo in Edit mode and the grid is
                // bound.
                dtTemp = FunctionClassObj.GetData(query);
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
                // The search tab at index 1 stays active so the results remain visible.
                TabContainer1.ActiveTabIndex = 1;
            }
            catch (Exception err)
            {
                Master.DisplayError(err.Message);
            }
        }

        /// <summary>
        /// The grid's Edit command uses the second cell, SrNo, as the form position and then
        /// switches back to the form tab.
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
        /// Hides the command column, renders the grid to HTML in Session["PrintMe"] and registers
        /// the client PrintOpen() call.
        /// </summary>
        protected void printButton_Click(object sender, ImageClickEventArgs e)
        {
            dgvSearchGrid.Columns[0].Visible = false;
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            dgvSearchGrid.RenderControl(htmlWrite);
            Session["PrintMe"] = stringWrite.ToString();
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
        }

        /// <summary>
        /// The command column is hidden before export, so only the data columns are written.
        /// </summary>
        protected void printExcel_Click(object sender, ImageClickEventArgs e)
        {
            dgvSearchGrid.Columns[0].Visible = false;
            ExportData(dgvSearchGrid, "BranchMaster.xls", "Excel");
        }

        protected void printWord_Click(object sender, ImageClickEventArgs e)
        {
            dgvSearchGrid.Columns[0].Visible = false;
            ExportData(dgvSearchGrid, "BranchMaster.doc", "Word");
        }

    #endregion


        /// <summary>
        /// Routes errors to the master page's message area.
        /// </summary>
        public void DisplayError(string error)
        {
            Master.DisplayError(error);
        }
        public override void DisplayMessage(string message)
        {
            Master.DisplayMessage(message);
        }

        /// <summary>
        /// Tests the values currently in the form, not the saved row. Sending is judged only by the
        /// two exact result strings. Receiving is judged by whether a POP3 connection is
        /// established. With an empty Email_Id, neither test runs and both count as failed.
        /// </summary>
        protected void btnTestSettings_Click(object sender, EventArgs e)
        {
            bool outgoing_test = false;
            bool Incoming_test = false;
            try
            {
                if (!string.IsNullOrEmpty(Email_Id.Text.Replace("'", "").Trim()))
                {
                    string Comapany_Name = FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

                    // The test mail is sent from and to the entered address, using the form's SMTP
                    // server, port, SSL flag and credentials.
                    string result = FunctionClassObj.SendMail(Email_Id.Text.Replace("'", "").Trim(), Display_Name.Text.Replace("'", "").Trim(), Email_Id.Text.Replace("'", "").Trim(), Comapany_Name + " WeB CRM Test Email", "This is a Test Email from " + Comapany_Name + " WeB CRM.", SMTP_Server.Text.Replace("'", "").Trim(), true, User_Name.Text.Replace("'", "").Trim(), Password.Text.Replace("'", "").Trim(), SMTP_Port.Text.Trim().Trim(), SMTP_isSSL.Checked);

                    if (result == "E-Mail has been sent successfully." || result == "EMail Queued")
                    {
                        outgoing_test = true;
                    }

                    //**** Test Pop3 Settings
                    Pop3MimeClient pop3Client = new Pop3MimeClient(0, "Test", POP3_Server.Text.Replace("'", "").Trim(), FunctionClassObj.StringToInt(POP3_Port.Text.Trim()), POP3_isSSL.Checked, User_Name.Text.Replace("'", "").Trim(), Password.Text.Replace("'", "").Trim());
                    // A connection exception is swallowed. The connection state checked next is
                    // what decides the incoming result.
                    try
                    {
                        pop3Client.Connect();
                    }
                    catch { }
                    if (pop3Client.Pop3ConnectionState == Pop3ConnectionStateEnum.Connected)
                    {
                        pop3Client.Disconnect();
                        Incoming_test = true;
                    }
                }
                // The four combinations of the two results each produce their own message.
                if (outgoing_test && Incoming_test != false)
                {
                    Master.DisplayMessage("All tests completed successfully.");
                }
                else if (!outgoing_test && !Incoming_test)
                {
                    Master.DisplayError("All tests failed.Invalid configuration settings.");
                }
                else if (outgoing_test && !Incoming_test)
                {
                    Master.DisplayError("Incoming Mail server tests failed." + Environment.NewLine + "Outgoing Mail Server tested ok.");
                }
                else
                {
                    Master.DisplayError("Incoming Mail server tested ok." + Environment.NewLine + "Outgoing Mail Server tests failed.");
                }
            }
            catch (Exception ex)
            {
                Master.DisplayError("Error :" + ex.Message);
            }
        }
        /// <summary>
        /// Keeps every entered value but clears the Account_Id and switches to Add. The next Save
        /// therefore inserts a new account with the copied settings instead of updating the
        /// original.
        /// </summary>
        protected void btnCopySettings_Click(object sender, EventArgs e)
        {
            if (lblAddRight.Text == "False")
            {
                DisplayError("Access Denied.");
                cancel();
                return;
            }
            lblUniqueId.Text = "";
            lblMode.Text = "Add";
            Email_Id.Focus();
        }
}
