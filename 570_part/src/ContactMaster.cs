/*
 * Drives a per-process contact screen that shows one customer record, its call-log history and
 * disposition controls for a chosen process and campaign. Page_Load reads the process and campaign
 * ids from the query string into hidden labels, checks the user's rights and, on first load, binds
 * the selection lists. When either id is missing it opens a popup and stops. Otherwise it loads
 * the process settings and field definitions, then finds the customer record. That record comes
 * from the MasterId in the query string, the next record in the campaign, or one created from a
 * typed phone number. It then rebuilds the dynamic master, search, log and sub-master field areas
 * and binds the log trail.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;


public partial class ContactMaster : MyDataPage, IRequiresSessionState
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Label lblPageName;
    protected LinkButton lblProcessName;
    protected LinkButton lblCampaignName;
    protected Label lblUserName;
    protected Label lblCampaignId;
    protected Label lblProcessId;
    protected Label lblOldCampaignId;
    protected ImageButton btnAdd;
    protected ImageButton imgBtnAddLog;
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected ImageButton imgBtnDelete;
    protected ImageButton imgBtnFirst;
    protected ImageButton imgBtnPrevious;
    protected ImageButton imgBtnNext;
    protected ImageButton imgBtnLast;
    protected ImageButton ImgBtnEMail;
    protected ImageButton ImgBtnSearch;
    protected Label lblMessage;
    protected HtmlGenericControl ShowMessage;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected Panel Panel1;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
    protected CheckBox Hide_Phone_No;
    protected Label Label6;
    protected TextBox Master_Id;
    protected Label Label8;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected TextBox Phone_No;
    protected Label Phone_No_Lable;
    protected Button DialPhone_No;
    protected Button ImgBtnSMS;
    protected Label Label9;
    protected DropDownList SANBranch_Master;
    protected LinkButton lnkShowCenterDetails;
    protected Label lblFileNameDropDown;
    protected DropDownList File_NameDropDown;
    protected Label lblstartTime;
    protected Label lblPickTime;
    protected Label lblUniqueId;
    protected PlaceHolder PlaceHolder_Master;
    protected LinkButton lnkAttachements;
    protected PlaceHolder PlaceHolder_Master_Sub;
    protected Label lblSubMasterId;
    protected GridView gvmasterSub;
    protected HtmlGenericControl SoftwareBackColor5;
    protected Label Label3;
    protected DropDownList ddlCallStatus;
    protected DropDownList ddlSubDisposition;
    protected Label Label4;
    protected DropDownList ddlCampaign;
    protected Label Label2;
    protected TextBox txtCallBackDate;
    protected DropDownList callbacktimeHr;
    protected DropDownList callbacktimeMm;
    protected Label Label10;
    protected TextBox Call_Again_PhoneNo;
    protected PlaceHolder PlaceHolder_Log;
    protected GridView gvLogTable;
    protected Panel pnlLog;
    protected Label lblCurrentPosition;
    protected CheckBox Sub_Disposition_Required;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected Label lblLogId;
    protected Label Mode;
    protected HtmlTable SoftwareBackColor;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender2;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    protected UpdatePanel UpdatePanel1;
    protected ImageButton ImageButton1;
    protected PlaceHolder PlaceHolder1;
    protected Button btnSearch;
    protected GridView gvSearchResult;
    protected Panel Panel3;
    protected UpdatePanel Search;
    protected HtmlGenericControl AddNew;
    protected Label Label52;
    protected DropDownList ddlProcess;
    protected UpdatePanel UpdatePanel2;
    protected HtmlGenericControl changecampaign;
    protected HtmlForm form1;

    /// <summary>
    /// Holds the single joined Process/Campaign_Master settings row, which Page_Load reads by
    /// column name to size and configure the dynamic layouts.
    /// </summary>
    public System.Data.DataTable dtProcess;
    /// <summary>
    /// Field definitions for the master area, filled by GetProcessMasterProcessLogFields and cached
    /// in ViewState rather than the customer data itself.
    /// </summary>
    public System.Data.DataTable dtProcessMaster;
    public System.Data.DataTable dtProcessLog;
    /// <summary>
    /// The actual customer row from Process_&lt;pid&gt;_Master for the current Master_Id; it is
    /// reloaded after a new record is inserted.
    /// </summary>
    public System.Data.DataTable dtProcessMaster_Act;
    /// <summary>
    /// Reused for two things in turn: first the single log row picked by lblLogId, then the full
    /// log trail bound to gvLogTable.
    /// </summary>
    public System.Data.DataTable dtProcessLogTemp;
    public System.Data.DataTable dtProgressivedialing;
    public System.Data.DataTable dtProcessMasterUnique;
    public System.Data.DataTable dtCampaignMapping;
    public System.Data.DataTable dtEditCalllog;

    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Button Button1;

    HtmlGenericControl myFrame;

    HyperLink HyperLink1;
    Label LabelSAN;
    LinkButton LinkButton1;

    /// <summary>
    /// Set only on first load when a campaign id is present, from Campaign_Master.Enable_Dial, and
    /// used to show or hide the dial button.
    /// </summary>
    bool Enable_Dial;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both message areas start hidden on every request, so a message shows only when this
        // request asks for it.
        ShowError.Visible = false;
        ShowMessage.Visible = false;

        if (!IsPostBack)
        {
            //Check for authentication
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            if (Convert.ToString(Request.QueryString["flag"]) == "true")
            {
                DisplayMessage("Record saved successfully!!");
            }

            // Session["UserProcessId"] is placed directly inside the IN list, so it must hold a
            // comma-separated list of process ids.
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process WHERE Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") AND Process_Status = 'True' ORDER BY Process_Name");

            // The start time is stored in session once and reused, so it stays the same across
            // redirects between records in the same session.
            if (Session["CStart_Time"] == null)
            {
                Session["CStart_Time"] = lblstartTime.Text = Convert.ToString(DateTime.Now);
            }
            else
            {
                lblstartTime.Text = Session["CStart_Time"].ToString();
            }

            if (Session["UserName"] != null && lblUserName.Text == "")
            {
                lblUserName.Text = Session["UserName"].ToString();
            }

            // StringToInt turns the query value into a number before it is used in queries; when
            // ProcessId is absent the label is "0", which later triggers the selection popup.
            lblProcessId.Text = Request.QueryString["ProcessId"] != null ? FunctionClassObj.StringToInt(Request.QueryString["ProcessId"].ToString()).ToString() : "0";
            // Only users with an id above 1 get their rights replaced by the per-process
            // Contact_Master_Rights row; if that row is missing, the rights set by
            // IsAuthenticatedUser stay.
            if (FunctionClassObj.StringToInt(Convert.ToString(Session["UserId"])) > 1 && FunctionClassObj.StringToInt(lblProcessId.Text) > 0)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT ProcessId,Insert_Rights,Update_Rights,Delete_Rights FROM Contact_Master_Rights WHERE User_Id = " + Session["UserId"] + " AND ProcessId = " + lblProcessId.Text);
                if (dt.Rows.Count > 0)
                {
                    lblAddRight.Text = dt.Rows[0]["Insert_Rights"].ToString();
                    lblEditRight.Text = dt.Rows[0]["Update_Rights"].ToString();
                    lblDelRight.Text = dt.Rows[0]["Delete_Rights"].ToString();
                }
            }

            lblCampaignId.Text = Request.QueryString["CampaignId"] != null ? FunctionClassObj.StringToInt(Request.QueryString["CampaignId"].ToString()).ToString() : "0";
            if (FunctionClassObj.StringToInt(lblProcessId.Text) > 0)
            {
                ddlProcess.SelectedValue = lblProcessId.Text;
                lblProcessName.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE Pid = " + lblProcessId.Text);
                FunctionClassObj.BindDropDown(ref SANBranch_Master, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " Order By Branch_Name");
                // When the branch list has more than one entry, the entry at index 1 is selected
                // instead of the first item, and the first item's value is forced to "0".
                if (SANBranch_Master.Items.Count > 1) SANBranch_Master.SelectedIndex = 1;
                SANBranch_Master.Items[0].Value = "0";
                FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblProcessId.Text + " ORDER BY Campaign_Name");
                FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Disposition,Disposition callstatus FROM CallStatus JOIN Campaign_Disposition_Master ON Campaign_Disposition_Master.Disposition = CallStatus.Call_Status WHERE User_Selectable = 1 AND pid = " + lblProcessId.Text + " AND Campaign_Id = '" + lblCampaignId.Text + "' ORDER BY 1");
                // If the campaign-specific disposition query leaves the list with only one item,
                // the list is rebound with every user-selectable call status of the process.
                if (ddlCallStatus.Items.Count == 1)
                {
                    FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE  User_Selectable = 1 and pid = " + lblProcessId.Text + " ORDER BY Call_Status");
                }

                // SMS is allowed only when the process has a non-empty Authentication_String;
                // email needs at least one default Email_Accounts row for the process.
                if (string.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = " + lblProcessId.Text)))
                {
                    ImgBtnSMS.Enabled = false;
                }
                else
                {
                    ImgBtnSMS.Enabled = true;
                }

                if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + lblProcessId.Text) > 0)
                    ImgBtnEMail.Enabled = true;
                else
                    ImgBtnEMail.Enabled = false;
            }
            lblCampaignId.Text = Request.QueryString["CampaignId"] != null ? FunctionClassObj.StringToInt(Request.QueryString["CampaignId"].ToString()).ToString() : "0";
            if (FunctionClassObj.StringToInt(lblCampaignId.Text) > 0)
            {
                #region Enable External Dialer        
                // Convert.ToBoolean reads the column's string form, so the stored value must be
                // "True" or "False".
                Enable_Dial = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select Enable_Dial From Campaign_Master Where Campaign_Id =" + lblCampaignId.Text));
                DialPhone_No.Visible = Enable_Dial;
                #endregion


                // lblOldCampaignId keeps the campaign the record was opened under, so it can later
                // be compared with the ddlCampaign choice.
                lblOldCampaignId.Text = lblCampaignId.Text;
                FunctionClassObj.SelectValue(ref ddlCampaign, lblCampaignId.Text);
                lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
            }
        }

        // This check runs on every request, postbacks included: if either id is zero or
        // unparsable, the popup is shown, the company name is added to the title, and nothing
        // below runs.
        if (FunctionClassObj.StringToInt(lblProcessId.Text) <= 0 || FunctionClassObj.StringToInt(lblCampaignId.Text) <= 0) { ModalPopupExtender2.Show(); this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup"); return; }

        // The query joins Process with Campaign_Master on the chosen pair, and the lines after it
        // read Rows[0] with no count check, so that pair must exist.
        sqlQuery = "SELECT Process_Name,Font_Size,Enable_CallStatus,No_Of_Master_Column,No_Of_Log_Column,Callback_AgentMapping,Callback_FromAnyCampaign";
        sqlQuery += ",Agent_Dialing,Disposition_Script,Dial_Randomly,Save_Script,Edit_PhoneNo,Dial_Option,Allow_Set_Callback,Enable_Attachment_Master,Heading_Text_Align,Hide_Phone_No";
        sqlQuery += " FROM Process JOIN Campaign_Master on Process.Pid = Campaign_Master.Process_Id WHERE Process.Pid = " + lblProcessId.Text + " AND Campaign_Id = " + lblCampaignId.Text;
        dtProcess = FunctionClassObj.GetData(sqlQuery);

        lnkAttachements.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Enable_Attachment_Master"].ToString());
        Hide_Phone_No.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString());
        // All the callback inputs (date, hour, minute and call-again number) are shown or hidden
        // together by the process's Allow_Set_Callback flag.
        Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible = Call_Again_PhoneNo.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_Callback"]);
        ddlCampaign.Visible = Label4.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Allow_Camp_Transfer FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text));
        // The process's Save_Script is attached to the save button's client onclick only on first
        // load.
        if (!string.IsNullOrEmpty(dtProcess.Rows[0]["Save_Script"].ToString()) && !IsPostBack) imgBtnSave.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());

        GetProcessMasterProcessLogFields();

        if (Request.QueryString["MasterId"] != null)
        {
            Master_Id.Text = Request.QueryString["MasterId"].ToString();
            // LogId defaults to "-1". The log lookup below then uses that value, unless a real log
            // id was passed and the user may edit call logs.
            lblLogId.Text = Request.QueryString["LogId"] != null ? Request.QueryString["LogId"].ToString() : "-1";
            // Users whose Edit_Calllog is "False" have the log id reset to "-1", except the user
            // named admin.
            if (FunctionClassObj.ExecuteScalarString("SELECT Edit_Calllog FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'") == "False" && Session["UserName"].ToString() != "admin") lblLogId.Text = "-1";
            Mode.Text = Request.QueryString["Mode"] != null ? Request.QueryString["Mode"].ToString() : "AddEdit";
            if (!IsPostBack)
            {
                if (Mode.Text == "Add")
                {
                    // Only in Add mode is the file picker shown. It lists active, non-deleted
                    // files of this process that have campaign mappings, except the file named
                    // 'Incoming Call'.
                    lblFileNameDropDown.Visible = File_NameDropDown.Visible = true;
                    FunctionClassObj.BindDropDown(ref File_NameDropDown,
                        "SELECT DISTINCT File_" + lblProcessId.Text + "_Master.File_Id,File_Name FROM File_" + lblProcessId.Text + "_Master JOIN Campaign_" +
                        lblProcessId.Text + "_Mapping C1 ON C1.File_id = File_" + lblProcessId.Text + "_Master.File_Id WHERE File_Name !=  'Incoming Call' AND Mark_For_Deletion = 0 AND isActive = 1 ORDER BY File_Name");
                }
                else
                {
                    lblFileNameDropDown.Visible = File_NameDropDown.Visible = false;
                }
            }
        }
        else
        {
            // Without a MasterId, the next record of this campaign is picked: the lowest SrNo
            // above Session["LastSrNo"]. For example, with LastSrNo 41 and mapped rows 40, 43 and
            // 47, row 43 is chosen and "43" is stored.
            queryMasterId = "SELECT TOP 1 Process_" + lblProcessId.Text + "_Master.Master_Id,SrNo FROM Process_" + lblProcessId.Text + "_Master JOIN Campaign_" + lblProcessId.Text + "_Mapping ON " +
            "Process_" + lblProcessId.Text + "_Master.Master_Id = Campaign_" + lblProcessId.Text + "_Mapping.Customer_Id WHERE 1 = 1 " + BranchCondition();

            queryMasterId += " AND Campaign_" + lblProcessId.Text + "_Mapping.Campaign_Id = " + lblCampaignId.Text;

            if (Session["LastSrNo"] != null)
                queryMasterId += " AND SrNo > " + Session["LastSrNo"].ToString();

            queryMasterId += " ORDER BY SrNo";
            dtTemp = FunctionClassObj.GetData(queryMasterId);
            if (dtTemp.Rows.Count > 0)
            {
                Master_Id.Text = dtTemp.Rows[0]["Master_Id"].ToString();
                Session["LastSrNo"] = dtTemp.Rows[0]["SrNo"].ToString();
                // The redirect ends the response, so the page reloads with a MasterId and takes
                // the first branch. The lowercase "processid" key still matches, because ASP.NET
                // query-string lookups ignore case. If no row remains, the code goes on with an
                // empty Master_Id.
                Response.Redirect("ContactMaster.aspx?processid=" + lblProcessId.Text + "&CampaignId=" + lblCampaignId.Text + "&MasterId=" + dtTemp.Rows[0]["Master_Id"].ToString(), true);
            }
        }

        // Single quotes in the id are doubled so the value stays inside the SQL string literal.
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");
        if (!IsPostBack && dtProcessMaster_Act.Rows.Count > 0)
        {
            Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            // In DialEdit mode the number is dialed as soon as the record first loads.
            if (Mode.Text == "DialEdit" && !IsPostBack) this.DialPhoneNo(Phone_No.Text);
            FunctionClassObj.SelectValue(ref SANBranch_Master, dtProcessMaster_Act.Rows[0]["Branch_Id"].ToString());
            // The mapping row for this customer and campaign, if any, decides which campaign is
            // preselected.
            dtCampaignMapping = FunctionClassObj.GetData("SELECT * FROM Campaign_" + lblProcessId.Text + "_Mapping WHERE Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text) + " AND Campaign_Id = " + lblCampaignId.Text);
            if (dtCampaignMapping.Rows.Count > 0)
            {
                lblOldCampaignId.Text = dtCampaignMapping.Rows[0]["Campaign_Id"].ToString(); FunctionClassObj.SelectValue(ref ddlCampaign, dtCampaignMapping.Rows[0]["Campaign_Id"].ToString());
            }
        }

        // The log id is matched as a quoted string; with "-1" the form starts with no existing log
        // row selected.
        dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Log WHERE Log_Id = '" + lblLogId.Text.Replace("'", "''") + "' ");
        if (!IsPostBack && dtProcessLogTemp.Rows.Count > 0)
        {
            lblLogId.Text = dtProcessLogTemp.Rows[0]["Log_Id"].ToString();
            FunctionClassObj.SelectValue(ref ddlCallStatus, dtProcessLogTemp.Rows[0]["CallStatus"].ToString());
        }

        // This block runs on postbacks too. When no record is loaded and the user has typed a
        // phone number, an existing record with that number is reused, or a new one is created.
        if (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")
        {
            if (Phone_No.Text != "")
            {
                // File id 1 is used unless the Add-mode file picker is visible and a positive file
                // id is selected.
                string fileID = "1";
                if (File_NameDropDown.Visible && FunctionClassObj.StringToInt(File_NameDropDown.SelectedValue) > 0)
                {
                    fileID = File_NameDropDown.SelectedValue;
                }
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")
                {
                    // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the scalar
                    // result is the new Master_Id. The phone number passes through StringToDecimal
                    // and the branch id through StringToInt.
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblProcessId.Text + "_Master(Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName) VALUES('" + FunctionClassObj.StringToDecimal(Phone_No.Text) + "','" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "',GETDATE(),'No File Name') SELECT SCOPE_IDENTITY()");
                    // The new customer is mapped to the campaign selected in ddlCampaign with
                    // Dialed set to 0, so it becomes part of that campaign's list.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + lblProcessId.Text + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id) VALUES('" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + "','" + FunctionClassObj.StringToInt(Master_Id.Text) + "',0," + FunctionClassObj.StringToInt(fileID) + ")");
                }
                dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'");
            }
        }

        // The dynamic field areas are rebuilt on every request. ASP.NET controls added at run time
        // must be recreated on each postback to get their posted values and events.
        GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), false, FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());

        // The search area uses only the master fields with Allow_Filter = 1, ordered by Order_No.
        GetSearchFields(FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1", "Order_No"), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));

        GetTableFields("Process_Log", PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());

        getMasterSub(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()));

        // GetLogTrail takes the process, campaign and master ids as integers; an empty Master_Id
        // passes 0.
        dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblProcessId.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
        gvLogTable.DataSource = dtProcessLogTemp; gvLogTable.DataBind();

        // Three rules apply in order. The process's Hide_Phone_No flag is the base. A user with
        // Hide_Caller_Id set to True turns masking on, unless the user is admin. The admin user
        // always sees the number.
        if (FunctionClassObj.ExecuteScalarString("SELECT Hide_Caller_Id FROM User_Master WHERE User_Id = '" + Session["UserId"].ToString() + "'") == "True" && Session["UserName"].ToString() != "admin") Hide_Phone_No.Checked = true;
        if (Session["UserName"].ToString() == "admin") Hide_Phone_No.Checked = false;
        if (Hide_Phone_No.Checked)
        {
            Phone_No_Lable.Visible = Phone_No.Visible = false;
            // Masking keeps the last four digits; for example "9876543210" becomes "******3210". A
            // number of four characters or fewer leaves both the label and the textbox hidden.
            if (Phone_No.Text.Length > 4)
            {
                Phone_No_Lable.Text = "******" + Phone_No.Text.Substring(Phone_No.Text.Length - 4, 4);
                Phone_No_Lable.Visible = true;
            }
        }
        else
        {
            Phone_No_Lable.Visible = Phone_No.Visible = true;
        }

        // The company name is added to the title here as well as on the early-return path, so
        // every page title ends with it.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Loads the master and log field definitions for the current process, without rows marked
    /// Enable_Masking, in Order_No order. Each table is queried once per page instance and then
    /// read back from ViewState on postbacks. Because the cache is not keyed by process id,
    /// lblProcessId must not change while the page is in use.
    /// </summary>
    public void GetProcessMasterProcessLogFields()
    {
        if (this.ViewState["dtProcessMaster"] != null)
            dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
        else
            this.ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WITH(NOLOCK) WHERE pid = " + lblProcessId.Text+ " AND ISNULL(Enable_Masking,0)=0 ORDER BY Order_No");

        if (this.ViewState["dtProcessLog"] != null)
            dtProcessLog = (DataTable)this.ViewState["dtProcessLog"];
        else
            this.ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WITH(NOLOCK) WHERE pid = " + lblProcessId.Text + " AND ISNULL(Enable_Masking,0)=0 ORDER BY Order_No");
    }
}
