/*
 * Drives a call-handling agent screen on each request: it gathers the call's context from session
 * keys, the query string and values the labels already hold, finds the customer record, loads the
 * process and campaign settings, and on first load chooses what to show or dial according to a
 * call mode. The process id in lblprocessid and the campaign id in lblCampaignId must be settled
 * early, since nearly every later query splices them into table names and WHERE clauses. Session
 * keys such as Start_Time, Pick_Time, Phone_No, SrNo, Master_Id and LastSrNo carry the current
 * record and call timing between requests and are both read and rewritten here. The settings row
 * in dtProcess gates everything after the process check; without it the method shows "Process Not
 * Found !!" and returns. The method ends by building the dynamic master and log field layouts,
 * binding the log trail grid and, on first load, prefilling fields from the query string.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using ClassLibrary.DataAccess;
using System.Web.UI.WebControls.WebParts;

/// <summary>
/// Summary description for Calltransfer.
/// </summary>
public partial class CallTransfer : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The error panel is reset on every request, so a message from an earlier request does not
        // linger; it is shown again only where the process lookup fails.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        ImageButton btnSave = this.imgBtnSave;
        ImageButton btnNext = this.imgBtnNext;

        // All three save and next buttons start enabled on every request; only the "preview" call
        // mode later disables the two save buttons.
        imgBtnSaveNext.Enabled = btnSave.Enabled = btnNext.Enabled = true;

        // The full request URL, query string included, is written to this session key on every
        // load, whichever branch runs afterwards.
        Session["FromCAllWaiting"] = System.Web.HttpContext.Current.Request.Url.OriginalString;
        // Each label is filled from session only while it is empty, so on a postback a value the
        // control already carries is kept and not overwritten by the session copy.
        if (Session["Start_Time"] != null && lblstartTime.Text == "")
        {
            this.lblstartTime.Text = Session["Start_Time"].ToString();
        }
        if (Session["Pick_Time"] != null && lblPickTime.Text == "")
        {
            this.lblPickTime.Text = Session["Pick_Time"].ToString();
        }
        if (Session["Agent_Name"] != null && lblagentName.Text == "")
        {
            this.lblagentName.Text = Session["Agent_Name"].ToString();
        }
        if (Session["Extention_No"] != null && txtExtensionNo.Text == "")
        {
            this.txtExtensionNo.Text = Convert.ToString(Session["Extention_No"]);
        }
        // The query-string campaign id takes precedence over the session one; it goes through
        // StringToInt, and the label holds the text of the integer that call returns.
        if (!string.IsNullOrEmpty(Convert.ToString(Request.QueryString["Campaign_Id"])) && lblCampaignId.Text == "")
        {
            this.lblCampaignId.Text = FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["Campaign_Id"])).ToString();
        }
        else if (Session["CampaignId"] != null && lblCampaignId.Text == "")
        {
            this.lblCampaignId.Text = Session["CampaignId"].ToString();
        }
        if (Session["pid"] != null && lblprocessid.Text == "")
        {
            this.lblprocessid.Text = Session["pid"].ToString();
        }
        // SrNo is also refilled when the label holds "0", so a zero left from an earlier request
        // is replaced by the session value.
        if (Session["SrNo"] != null && (lblSrNo.Text == "" || lblSrNo.Text == "0"))
        {
            this.lblSrNo.Text = Session["SrNo"].ToString();
        }

        // lblPhoneNo first captures Phone_No as it stands before any lookup; near the end of the
        // method a non-empty lblPhoneNo is written back into Phone_No, so that captured value
        // outranks whatever the lookups below assign.
        if (Request.QueryString["ClientId"] != null)
        {
            lblPhoneNo.Text = Phone_No.Text;
            // The table name comes from lblprocessid, so the process id must already have been
            // copied from session; the ClientId value has its single quotes doubled before it is
            // placed in the literal.
            this.dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Client_Id = '" + Convert.ToString(Request.QueryString["ClientId"]).Replace("'", "''") + "'");
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                // One chained assignment puts the master row's number into session, the
                // dialed-number label and the textbox at once.
                Session["Phone_No"] = this.lblDialedPhone_No.Text = Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            }
            // When a Caller_Id is passed, the dialed-number label takes the EncryptString result
            // of the trimmed Caller_Id, while Phone_No keeps the master row's number.
            if (Request.QueryString["Caller_Id"] != null)
            {
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
            }
        }
        // The SrNo, MasterId and Caller_Id lookups each run only while Phone_No is still empty, so
        // the first source that yields a number wins and the rest are skipped.
        if (string.IsNullOrEmpty(Phone_No.Text))
        {
            // A missing SrNo parameter becomes "0", which fails the greater-than-zero test, so
            // only a positive SrNo triggers the mapping lookup.
            if (FunctionClassObj.StringToInt(Request.QueryString["SrNo"] == null ? "0" : Convert.ToString(Request.QueryString["SrNo"])) > 0)
            {
                lblPhoneNo.Text = Phone_No.Text;
                // The master table is joined to the campaign mapping table on Master_Id =
                // Customer_Id, and the mapping row is chosen by SrNo; the joined Campaign_Id is
                // read a few steps below.
                this.dtProcessMaster_Act = FunctionClassObj.GetData("SELECT t1.*,t2.Campaign_Id FROM Process_" + lblprocessid.Text + "_Master t1,Campaign_" + lblprocessid.Text + "_Mapping t2 WHERE t1.Master_Id = t2.Customer_Id AND SrNo = " + FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()));
                if (dtProcessMaster_Act.Rows.Count > 0)
                {
                    Session["Phone_No"] = this.Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
                    this.Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
                }
                // Phone_No was empty when this block began, so it is non-empty here only if a row
                // was read above; that is why Rows[0] can be indexed for the campaign id.
                if (!string.IsNullOrEmpty(Phone_No.Text))
                {
                    Session["SrNo"] = this.lblSrNo.Text = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()).ToString();
                    this.lblCampaignId.Text = dtProcessMaster_Act.Rows[0]["Campaign_Id"].ToString();
                }
                if (Request.QueryString["Caller_Id"] != null)
                {
                    lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
                }
            }
        }
        // A MasterId lookup runs only when neither ClientId nor SrNo produced a phone number and
        // MasterId is a positive value.
        if (string.IsNullOrEmpty(Phone_No.Text) && Request.QueryString["MasterId"] != null && FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) > 0)
        {
            lblPhoneNo.Text = Phone_No.Text;
            // Master_Id takes the raw query-string value before the query runs, so it stays set
            // even when no master row matches.
            this.Master_Id.Text = Convert.ToString(Request.QueryString["MasterId"]);
            this.dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Convert.ToString(Request.QueryString["MasterId"]).Replace("'", "''") + "'");
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                Session["Phone_No"] = this.Phone_No.Text = this.lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            }
            if (Request.QueryString["Caller_Id"] != null)
            {
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
            }
        }
        // As a last resort the Caller_Id itself, after EncryptString, becomes the phone number in
        // the textbox, the dialed label and session.
        if (string.IsNullOrEmpty(Phone_No.Text) && Request.QueryString["Caller_Id"] != null)
        {
            lblPhoneNo.Text = Phone_No.Text;

            Session["Phone_No"] = this.Phone_No.Text = lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }
        // An absent Log_Id becomes -1; only a positive value hides the dial control and is stored
        // in session under LogId.
        Log_Id = Request.QueryString["Log_Id"] != null ? FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) : -1;
        if (Log_Id > 0)
        {
            DialPhone_No.Visible = false;
            Session["LogId"] = Log_Id;
        }
        // Settings load only when a campaign id is known; if this block is skipped, the check that
        // follows decides using whatever dtProcess already holds.
        if (!string.IsNullOrEmpty(lblCampaignId.Text))
        {
            // The settings come from one Process joined to Campaign_Master row for this process
            // and campaign; all later reads use Rows[0] of this table by column name.
            dtProcess = FunctionClassObj.GetData("SELECT Allow_NewLead_Button,Hide_Branch_At_Agent,Process_Name,Script_Id,Agent_Mapping,Enable_CallStatus,Font_Size,no_of_master_column,no_of_log_column,Enable_CallStatus,Callback_AgentMapping,Callback_FromAnyCampaign,Agent_Dialing,Disposition_Script,Save_Script,Dial_Randomly,Edit_PhoneNo,Dial_Option,Enable_Last_Campaign_Save,Auto_Save,Auto_Save_Time_Interval,Default_Disposition,Allow_Set_Callback,Enable_Attachment_Master,Save_URL,Hide_Phone_No,Allow_Edit_Once_Only,Allow_Set_DNC,Show_Process_Script_Automatic,Heading_Text_Align,Check_Callback_On_Preview,Mask_Email_Id FROM Process JOIN Campaign_Master on Process.pid = Campaign_Master.Process_Id WHERE Process.Pid = " + lblprocessid.Text + " AND Campaign_Id = " + lblCampaignId.Text + "");
            if (dtProcess == null || dtProcess.Rows.Count == 0)
            {
                this.ShowError.Visible = true;
                this.ErrorMessage.Text = "Process Not Found !! ";
                return;
            }
            // ISNULL turns a missing Enable_Dial into 0, and Convert.ToBoolean treats any nonzero
            // integer as true and 0 as false.
            Enable_Dial = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("Select ISNULL(Enable_Dial,0) From Campaign_Master Where Process_Id=" + lblprocessid.Text + " AND Campaign_Id =" + lblCampaignId.Text + ""));
            // Convert.ToBoolean on a string accepts only "True" or "False" in any letter case and
            // throws FormatException for anything else, so these flag columns must hold such
            // values for every setting read this way.
            Hide_Phone_No.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString());
            Mask_Email_Id.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Mask_Email_Id"].ToString());
            Allow_Edit_Once_Only.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Edit_Once_Only"].ToString());
            // With Hide_Phone_No set, the textbox is hidden but still filled from session, and a
            // masked label shows six asterisks and the last four digits, for example "9876543210"
            // becomes "******3210"; a number of four characters or fewer leaves the label hidden.
            if (Hide_Phone_No.Checked)
            {
                this.Phone_No_Lable.Visible = this.Phone_No.Visible = false;
                if (Session["Phone_No"] != null)
                {
                    Phone_No.Text = Session["Phone_No"].ToString();
                }
                if (Phone_No.Text.Length > 4)
                {
                    lblPhoneNoHide.Text = "******" + Phone_No.Text.Substring(Phone_No.Text.Length - 4, 4);
                    Phone_No_Lable.Visible = true;
                }
            }
            else
            {
                this.Phone_No_Lable.Visible = this.Phone_No.Visible = true;
            }
            IsDoNotCall.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_DNC"].ToString());
            imgBtnNewLead.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_NewLead_Button"].ToString());
            Save_Url.Text = dtProcess.Rows[0]["Save_URL"].ToString();
            // One inverted flag controls four branch-related controls: Hide_Branch_At_Agent true
            // hides all of them.
            lnkShowCenterDetails0.Visible = lblBranch.Visible = ELVAROBranch_Master.Visible = !Convert.ToBoolean(dtProcess.Rows[0]["Hide_Branch_At_Agent"].ToString());
            // This overrides the visibility set from Log_Id above, so when a campaign is known
            // Enable_Dial alone decides whether the dial control shows.
            DialPhone_No.Visible = Enable_Dial;
            lnkAttachements.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Enable_Attachment_Master"].ToString());
            // Random dialing sets an order of fewest attempts first, then a random NewID order;
            // the progressive path later replaces orderBy when the process defines
            // Calling_Order_By.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Dial_Randomly"].ToString()))
            {
                orderBy = " ORDER BY No_Of_Attempts,NewID() ";
            }
            // && binds tighter than ||, so the number is editable when Edit_PhoneNo is true or
            // when callmode is "new"; every other case makes it read-only.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Edit_PhoneNo"].ToString()) || Request.QueryString["callmode"] != null && Request.QueryString["callmode"].ToString() == "new")
            {
                Phone_No.ReadOnly = false;
            }
            else
            {
                Phone_No.ReadOnly = true;
            }
        }
        // This second check covers requests where the settings block above was skipped because no
        // campaign id was known.
        if (dtProcess != null && dtProcess.Rows.Count > 0)
        {
            this.lblProcessName.Text = dtProcess.Rows[0]["Process_Name"].ToString();
        }
        else
        {
            this.ShowError.Visible = true;
            this.ErrorMessage.Text = "Process Not Found !! ";
            return;
        }
        // The master field definitions are cached in view state on first load, so postbacks reuse
        // them without a query; definition changes in the database appear only on a fresh load.
        if (this.ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
        }
        else
        {
            this.ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        }
        // The log field definitions use the same view-state cache as the master definitions.
        if (this.ViewState["dtProcessLog"] != null)
        {
            dtProcessLog = (DataTable)this.ViewState["dtProcessLog"];
        }
        else
        {
            this.ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");
        }
        // Everything in this block runs only on the first load; on postbacks the bound lists and
        // labels keep their values through view state.
        if (!Page.IsPostBack)
        {
            // The break list comes from the breaks mapped to this process, excluding break ids of
            // 0 or less.
            FunctionClassObj.BindDropDown(ref this.ddlBreak1, "SELECT Agent_Break_Master.Break_Id,Break_Name FROM Agent_Break_Master JOIN Process_Break ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Session["Pid"].ToString() + " ORDER BY Break_Name ");
            // Manual mode visibility reads the campaign from the CampaignId session key, not from
            // lblCampaignId, so the two can differ when the query string named another campaign.
            ManualDialOn.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Mode_On,0) FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString()));
            // The CRM unique id is made once per session: the process id text followed by the
            // database time in style 121 with its space removed; it is also stored on the agent's
            // extension row with the current Master_Id.
            if (Session["CRM_UNIQUE_ID"] == null)
            {
                Session["CRM_UNIQUE_ID"] = lblCRM_Unique_ID.Text = lblprocessid.Text + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')");
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + lblCRM_Unique_ID.Text + "',ELVARO_Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text) + " WHERE Extention_No='" + Convert.ToString(Session["Extention_No"]) + "'");
            }
            else
            {
                lblCRM_Unique_ID.Text = Session["CRM_UNIQUE_ID"].ToString();
            }
            FunctionClassObj.BindDropDown(ref this.Call_Conf, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No  Agent_Name FROM Admin_Extention_Master  JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + txtExtensionNo.Text.Replace("'", "''") + "' AND Admin_Extention_Master.State = 'IDLE' ORDER BY Agent_Name");
            FunctionClassObj.BindDropDown(ref this.ELVAROBranch_Master, "SELECT Branch_Id,Branch_Name FROM Branch_Master Order By Branch_Name");
            // The first item's value is forced to "0", so choosing it gives branch id 0; this
            // requires the bound list to hold at least one item.
            ELVAROBranch_Master.Items[0].Value = "0";

            // A non-empty Disposition_Script from settings becomes the client-side onchange
            // handler of the status list.
            if (dtProcess.Rows[0]["Disposition_Script"].ToString() != string.Empty)
            {
                ddlCallStatus.Attributes.Add("onchange", dtProcess.Rows[0]["Disposition_Script"].ToString());
            }
            // The same Save_Script text is attached to both save buttons' client-side click, so
            // both run it before posting.
            if (!string.IsNullOrEmpty(dtProcess.Rows[0]["Save_Script"].ToString()))
            {
                imgBtnSave.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
                imgBtnSaveNext.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
            }
            // The SMS button shows only when the process has a non-empty Authentication_String.
            if (string.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = " + lblprocessid.Text)))
            {
                ImgBtnSMS.Visible = false;
            }
            else
            {
                ImgBtnSMS.Visible = true;
            }
            // The e-mail button shows only when the process has at least one default e-mail
            // account.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + lblprocessid.Text) > 0)
            {
                ImgBtnEMail.Visible = true;
            }
            else
            {
                ImgBtnEMail.Visible = false;
            }
            // Dispositions mapped to this campaign are tried first; when that gives one item or
            // none, the list is rebound with every agent-selectable status of the process.
            FunctionClassObj.BindDropDown(ref this.ddlCallStatus, "SELECT Disposition,Disposition callstatus FROM CallStatus JOIN Campaign_Disposition_Master ON Campaign_Disposition_Master.Disposition = CallStatus.Call_Status WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " AND Campaign_Id = '" + lblCampaignId.Text + "' ORDER BY 1");
            if (ddlCallStatus.Items.Count <= 1)
            {
                FunctionClassObj.BindDropDown(ref this.ddlCallStatus, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " ORDER BY Call_Status");
            }
            // The process's Default_Disposition is preselected in the status list.
            FunctionClassObj.SelectValue(ref this.ddlCallStatus, dtProcess.Rows[0]["Default_Disposition"].ToString());
            // With Auto_Save on, the first item is replaced by an "AutoSave" entry, which requires
            // the list to hold at least one item.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]))
            {
                ddlCallStatus.Items.RemoveAt(0);
                ddlCallStatus.Items.Insert(0, new ListItem("AutoSave", "AutoSave"));
            }
            FunctionClassObj.BindDropDown(ref this.ddlExternalLink, "SELECT Link_Url,Link_Desc FROM External_Link WHERE Pid =" + lblprocessid.Text);
            // The transfer-to-campaign list holds the process's other active campaigns, leaving
            // out the current one.
            FunctionClassObj.BindDropDown(ref this.ddlNewCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblprocessid.Text + " AND Campaign_Id <> " + lblCampaignId.Text + " AND Status ='True' ORDER BY Campaign_Name");
            FunctionClassObj.BindDropDown(ref this.Allow_Agent_Transfer, "SELECT Agent_Name AgentName,Agent_Name FROM Admin_Agent_Master WHERE Pid = 0 OR pid = " + lblprocessid.Text + " ORDER BY Agent_Name");
            // Convert.ToBoolean on the scalar string follows the same "True"/"False" rule, so
            // these Process and Campaign_Master flags decide the transfer controls' visibility.
            Allow_Agent_Transfer.Visible = lblAgentTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Agent_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
            Call_Transfer.Visible = ImgBtnCallTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Call_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
            ddlNewCampaign.Visible = Label4.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Camp_Transfer FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text));
            // The call mode comes from the first source that applies: the callmode parameter, then
            // a session Disposition of "Fresh Call", then any other session Disposition, which
            // means "dispositionwise", then the campaign's Dial_Mode in lower case.
            if (Request.QueryString["callmode"] != null)
            {
                lblCallMode.Text = Request.QueryString["callmode"].ToString();
            }
            else if (Convert.ToString(Session["Disposition"]) == "Fresh Call")
            {
                lblCallMode.Text = "Fresh Call";
            }
            else if (Session["Disposition"] != null)
            {
                lblCallMode.Text = "dispositionwise";
            }
            else
            {
                lblCallMode.Text = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower();
            }
            // The comparisons are exact and case-sensitive, so a callmode parameter must match
            // these spellings to select a branch; anything else falls to the final else.
            if (lblCallMode.Text == "new")
            {
                // For a new lead the number may come from the query string, and it stays editable
                // whatever the process setting says.
                if (Request.QueryString["Phone_No"] != null)
                {
                    Phone_No.Text = Request.QueryString["Phone_No"];
                }
                Phone_No.ReadOnly = false;
                // Only the labels get the database time here; the session timing keys stay unset
                // in this mode.
                if (Session["Start_Time"] == null)
                {
                    lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
            }
            else if (lblCallMode.Text == "editlog")
            {
                if (Session["Start_Time"] == null)
                {
                    lblstartTime.Text = lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                // For a positive Log_Id, the status and the campaign are both taken from that log
                // row.
                if (Request.QueryString["Log_Id"] != null && FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) > 0)
                {
                    this.ddlCallStatus.SelectedValue = FunctionClassObj.ExecuteScalarString("SELECT CallStatus FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()));
                    this.lblCampaignId.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()));
                }
            }
            else if (lblCallMode.Text == "previewdialing")
            {
                // The condition reduces to "callback check off, or CallBack() returns false";
                // because of short-circuit evaluation, CallBack() runs only when
                // Check_Callback_On_Preview is on.
                if (!Convert.ToBoolean(dtProcess.Rows[0]["Check_Callback_On_Preview"].ToString()) || (Convert.ToBoolean(dtProcess.Rows[0]["Check_Callback_On_Preview"].ToString()) && !CallBack()))
                {
                    // LastSrNo records the current mapping row so the "preview" mode can later
                    // fetch the next row with a greater SrNo.
                    Session["LastSrNo"] = lblSrNo.Text;
                    imgBtnNext.Visible = imgBtnSaveNext.Visible = false;
                    if (Session["Pick_Time"] == null)
                    {
                        // One timestamp in style 101 date plus style 108 time fills both labels
                        // and both session keys, so start and pick times match.
                        this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                    }
                    imgBtnSave.AlternateText = "Save";
                    // The extension's state picks the CRM state: INCOMING gives Incoming, OUTGOING
                    // gives Outgoing, and any other value, empty included, gives Manual.
                    string sExtState = FunctionClassObj.ExecuteScalarString("select State from  Admin_Extention_Master WHERE Extention_no='" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (sExtState == "INCOMING")
                    {
                        UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    }
                    else if (sExtState == "OUTGOING")
                    {
                        UpdateCRMState("Outgoing", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    }
                    else
                    {
                        UpdateCRMState("Manual", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    }
                    Call_Log_Attempt.Text = "1";
                }
            }
            else if (lblCallMode.Text == "alternateno")
            {
                // The dialed number is the Alternateno parameter passed through
                // StringToStrPhoneNo, or Phone_No when that parameter is absent.
                this.lblDialedPhone_No.Text = Request.QueryString["Alternateno"] == null ? this.Phone_No.Text : FunctionClassObj.StringToStrPhoneNo(Request.QueryString["Alternateno"].ToString().Trim());
                // The CRM state is set to a manual outbound call only when IsDNCNumber returns
                // false for this number and process; GetFileName runs before lblUniqueId.Text is
                // read for that call.
                if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    GetFileName();
                    UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                }
                if (Session["Start_Time"] == null)
                {
                    this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                // This mode requires a Visible parameter: "1" shows save-and-next, "2" shows next
                // as well, and any other value leaves both as they were.
                if (Request.QueryString["Visible"].ToString() == "1")
                {
                    imgBtnSaveNext.Visible = true;
                }
                else if (Request.QueryString["Visible"].ToString() == "2")
                {
                    imgBtnNext.Visible = imgBtnSaveNext.Visible = true;
                }
                if (Request.QueryString["CallLogAttempt"] != null)
                {
                    // The attempt count is the passed value plus one, so CallLogAttempt=2 shows
                    // "3"; without the parameter it starts at "1".
                    Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Request.QueryString["CallLogAttempt"].ToString()) + 1);
                }
                else
                {
                    Call_Log_Attempt.Text = "1";
                }
            }
            else if (lblCallMode.Text == "incomingcall")
            {
                // For incoming calls each time is set only when both the session key and the label
                // are empty, and only the labels are filled.
                if (Session["Start_Time"] == null && lblstartTime.Text == "")
                {
                    lblstartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                if (Session["Pick_Time"] == null && lblPickTime.Text == "")
                {
                    lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                // For a campaign whose Dial_Mode is predictive, the save-and-next and next-call
                // buttons are shown.
                if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                {
                    imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                }
                // A positive SrNo on the agent's extension marks the call as dialer incoming,
                // which is recorded in session and in the label.
                if (FunctionClassObj.ExecuteScalar("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'") > 0)
                {
                    Session["dialerincoming"] = "dialerincoming";
                    lblCallBack.Text = "Dialer Incoming";
                }
                else
                {
                    lblCallBack.Text = "Incoming";
                }
                Call_Log_Attempt.Text = "1";
                // DID details are found through the extension's DID_No; the LEFT JOIN keeps the
                // DID row even when no script matches its Script_Id.
                DataTable dtDIDDetails = FunctionClassObj.GetData("SELECT DID_Master.DID_No,Script,Template_Id,Mobile_No,Email_Id,Account_Id,EmailTemplate_Id,DID_Customize_URL,isCustomizeURL,Description FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No " + "LEFT JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                if (dtDIDDetails.Rows.Count > 0)
                {
                    // The custom URL's ##Phone_No##, ##Agent_Name## and ##Extension_No## tokens
                    // are replaced, with single quotes removed from phone and extension, for
                    // example "p=##Phone_No##" with phone "98'76" becomes "p=9876"; the page then
                    // opens it in a window named CustomizeURL.
                    if (dtDIDDetails.Rows[0]["isCustomizeURL"].ToString() == "True" && !string.IsNullOrEmpty(dtDIDDetails.Rows[0]["DID_Customize_URL"].ToString()))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('" + dtDIDDetails.Rows[0]["DID_Customize_URL"].ToString().Replace("##Phone_No##", Phone_No.Text.Replace("'", "").Trim()).Replace("##Agent_Name##", lblagentName.Text).Replace("##Extension_No##", txtExtensionNo.Text.Replace("'", "").Trim()) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
                    }
                    lblEmail_Id.Text = dtDIDDetails.Rows[0]["Email_Id"].ToString();
                    lblAccount_Id.Text = dtDIDDetails.Rows[0]["Account_Id"].ToString();
                    lblEmailTemplate_Id.Text = dtDIDDetails.Rows[0]["EmailTemplate_Id"].ToString();
                    DID_No.Text = dtDIDDetails.Rows[0]["DID_No"].ToString();
                    lblScriptText.Text = Server.HtmlDecode(dtDIDDetails.Rows[0]["Script"].ToString());
                    // An empty script hides the panel and puts two non-breaking spaces in the
                    // label; the panel is shown again a few steps below, and the final visibility
                    // test treats that filler as non-empty text.
                    if (lblScriptText.Text != "")
                    {
                        this.PanelScript.Visible = true;
                    }
                    else
                    {
                        this.PanelScript.Visible = false;
                        lblScriptText.Text = "&nbsp;&nbsp;";
                    }
                    DIDTemplate_Id.Text = dtDIDDetails.Rows[0]["Template_Id"].ToString();
                    lblDIDMobile_No.Text = dtDIDDetails.Rows[0]["Mobile_No"].ToString();
                    lblIVR_Desc.Text = dtDIDDetails.Rows[0]["Description"].ToString();
                }
                else
                {
                    // With no DID row, the DID number is read directly from the extension.
                    this.DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                }
                // The IVR description is matched on the extension's DID number and its last IVR
                // digit.
                lblDID_Desc.Text = FunctionClassObj.ExecuteScalarString("SELECT IVR_Desc FROM DIDIVR_Details JOIN Admin_Extention_Master ON Admin_Extention_Master.did_no= DIDIVR_Details.Did_No AND Admin_Extention_Master.LastIVRDigit = DIDIVR_Details.IVR_Options " + "WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                PanelScript.Visible = true;
                IVRDigits.Text = FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            }
            else if (lblCallMode.Text.ToLower() == "dialerincoming")
            {
                lblCallBack.Text = "Dialer Incoming";
            }
            else if (lblCallMode.Text == "manualdialing")
            {
                // Dialing is logged only when IsDNCNumber returns false; then the CRM state is set
                // and the mapping row's No_Of_Attempts goes up by one, a NULL count counting as 0.
                if (!FunctionClassObj.IsDNCNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    GetFileName();
                    UpdateCRMState("Manual", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                    Call_Log_Attempt.Text = "1";
                }
                // If either timing key is missing, both are reset to the same time; if both exist
                // but one is an empty string and the campaign is predictive, the next-call buttons
                // are shown instead.
                if (Session["Start_Time"] == null || Session["Pick_Time"] == null)
                {
                    lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                else if ((Session["Start_Time"].ToString() == "" || Session["Pick_Time"].ToString() == "") && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                {
                    imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                }
            }
            else if (lblCallMode.Text == "callbackdialing")
            {
                // For a callback, the mapping row named by the session SrNo is marked dialed and
                // its callback fields are cleared, so the row no longer counts as a pending
                // callback.
                if (Session["SrNo"] != null)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Callbackdial_on_Hold=0,Callback_Last_DialTime = GETDATE() WHERE SrNo = " + Session["SrNo"].ToString());
                }
                // This mode requires a CallBackPhoneNo session key; an empty value falls back to
                // the number in Phone_No.
                string sCallBackPhoneNo = Session["CallBackPhoneNo"].ToString();

                if (string.IsNullOrEmpty(sCallBackPhoneNo))
                {
                    sCallBackPhoneNo = Phone_No.Text;
                }
                if (!FunctionClassObj.IsDNCNumber(sCallBackPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                {
                    GetFileName();
                    UpdateCRMState("Manual", sCallBackPhoneNo, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                    Call_Log_Attempt.Text = "1";
                }
                // This mode also requires a CallAgainType session key, whose text is shown
                // followed by " Call Back ".
                this.lblCallBack.Text = Session["CallAgainType"].ToString() + " Call Back ";
                lblCallBackTime.Text = Convert.ToString(Session["CallBackTime"]);
                lblCall_Again_Type.Text = Session["CallAgainType"].ToString();
                if (Session["Start_Time"] == null)
                {
                    this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                {
                    imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                }
            }
            else if (lblCallMode.Text == "Fresh Call")
            {
                // getProgressiveData is called with process, campaign and agent name; only a
                // result of exactly one row is dialed, and any other count goes to NoDialing().
                dtProgressivedialing = FunctionClassObj.GetData("getProgressiveData " + lblprocessid.Text + "," + lblCampaignId.Text + ",'" + Session["Agent_Name"] + "'");
                if (dtProgressivedialing.Rows.Count == 1)
                {
                    lblCallBack.Text = "Fresh Call";
                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString(); ;
                    Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                    GetFileName();
                    UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    imgBtnSaveNext.Visible = true;
                    if (Session["Start_Time"] == null)
                    {
                        this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                    }
                    Call_Log_Attempt.Text = "1";
                }
                else
                {
                    NoDialing();
                }
            }
            else if (lblCallMode.Text == "preview")
            {
                // Preview mode needs LastSrNo; its extra text argument limits the stored procedure
                // to rows with a greater SrNo, so each visit moves forward through the mapping
                // table.
                if (Session["LastSrNo"] != null)
                {
                    dtProgressivedialing = FunctionClassObj.GetData("getProgressiveData " + lblprocessid.Text + "," + lblCampaignId.Text + ",'" + Session["Agent_Name"] + "',' AND SrNo > " + Session["LastSrNo"].ToString() + "'");
                    if (dtProgressivedialing.Rows.Count == 1)
                    {
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString(); ;
                        Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        // LastSrNo advances to the row just shown, so the next preview request
                        // starts after it.
                        Session["LastSrNo"] = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        // The CRM state is set to Idle, not Outgoing, and the save buttons are
                        // disabled with an attempt count of "0".
                        UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                        imgBtnNext.Visible = imgBtnSaveNext.Visible = true;
                        imgBtnSave.Enabled = imgBtnSaveNext.Enabled = false;
                        Call_Log_Attempt.Text = "0";
                    }
                    else
                    {
                        NoDialing();
                    }
                }
                else
                {
                    NoDialing();
                }
            }
            else if (lblCallMode.Text == "progressive" && Session["ProgressiveCallingQuery"] != null && FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + Session["pid"].ToString() + "'") > 0)
            {
                //-----------------------------Code To calling for Maintain colling batch------------------------------
                bool bNumberFound = false;
                // Each pass runs the query held in session, stops when it does not return exactly
                // one row, accepts the row when its number is empty or IsDNDNumber returns false,
                // and otherwise marks the row dialed and tries again; progress therefore depends
                // on the stored query leaving out rows already marked Dialed.
                while (true)
                {
                    dtProgressivedialing = FunctionClassObj.GetData(Session["ProgressiveCallingQuery"].ToString());
                    if (dtProgressivedialing.Rows.Count != 1)
                    {
                        break;
                    }
                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                    Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();

                    lblCallBack.Text = Convert.ToString(Session["CallingQueryCondition"]);
                    // An empty phone number also ends the search as a found row.
                    if (string.IsNullOrEmpty(Phone_No.Text) || !FunctionClassObj.IsDNDNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        bNumberFound = true;
                        break;
                    }
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                }
                // The accepted row is also marked dialed with one more attempt, and the timing
                // keys are reset unconditionally in this mode.
                if (bNumberFound)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                    imgBtnSaveNext.Visible = true;
                    this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                    Call_Log_Attempt.Text = "1";
                }
            }
            else
            {
                // This fallback picks a new record only when session holds no phone number;
                // CallBack() runs only in that case, and a true result skips the search.
                if ((Session["Phone_No"] == null || Convert.ToString(Session["Phone_No"]) == "") && !CallBack())
                {
                    sqlString = "";
                    // The base query takes TOP 1 of active, undialed rows with no Do_Not_Call or
                    // ELVARO_DNC flag and no callback time, limited to the campaign list held in
                    // session.
                    sqlString = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id " + "JOIN File_" + lblprocessid.Text + "_Master t3 ON t2.File_Id = t3.File_Id  WHERE isActive = 'True' AND Dialed = 'False' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (ELVARO_DNC IS NULL OR ELVARO_DNC = 0) AND Campaign_Id IN (" + Session["lstCamapignId"] + ") AND Call_Again_Time IS NULL ";
                    // When the process allows Allow_Set_DNC, rows flagged IsDNC are excluded as
                    // well.
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                    {
                        sqlString += " AND (IsDNC IS NULL OR IsDNC = 0) ";
                    }
                    // The loop picks a record, and if its number passes IsDNDNumber, marks that
                    // row dialed and clears Phone_No so the next pass picks another; an empty
                    // Phone_No, including after NoDialing(), ends the loop.
                    do
                    {
                        if (this.lblCallMode.Text == "progressive")
                        {
                            // A non-empty Calling_Order_By on the process replaces any order set
                            // earlier, including the random one.
                            string sSortingParameter = FunctionClassObj.ExecuteScalarString("select Calling_Order_By from process WHERE PID=" + lblprocessid.Text);
                            if (sSortingParameter != "")
                            {
                                orderBy = " ORDER BY " + sSortingParameter;
                            }
                            // The campaigns' dispositions are tried in turn, each as an extra
                            // Disposition filter, and the first one that returns exactly one row
                            // supplies the record.
                            DataTable dtTemp = FunctionClassObj.GetData("SELECT callstatus FROM Campaign_Disposition WHERE Campaign_Id IN (" + Session["lstCamapignId"] + ") ");
                            if (dtTemp.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtTemp.Rows.Count; i++)
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData(sqlString + " AND Disposition = '" + dtTemp.Rows[i][0].ToString() + "'" + orderBy);
                                    if (dtProgressivedialing.Rows.Count == 1)
                                    {
                                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                        break;
                                    }
                                }
                            }

                            // If no disposition gave a number, Dial_Option chooses the source:
                            // "Default" uses getProgressiveData, any other value uses NextPhoneNo.
                            if (string.IsNullOrEmpty(Phone_No.Text))
                            {
                                if (dtProcess.Rows[0]["Dial_Option"].ToString() == "Default")
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData("getProgressiveData " + lblprocessid.Text + "," + lblCampaignId.Text + ",'" + Session["Agent_Name"] + "'");
                                }
                                else
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData("NextPhoneNo " + lblprocessid.Text + "," + lblCampaignId.Text);
                                }
                                if (dtProgressivedialing.Rows.Count == 1)
                                {
                                    lblCallBack.Text = "";
                                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString(); ;
                                    Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                    if (Session["Start_Time"] == null)
                                    {
                                        this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                                    }
                                }
                                else
                                {
                                    NoDialing();
                                }
                            }
                        }
                        else if (lblCallMode.Text == "dispositionwise")
                        {
                            // The query is rebuilt on every pass; unlike the base query it has no
                            // Dialed or Call_Again_Time filter, and the filters below are added to
                            // it.
                            sqlString = "";
                            sqlString = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id " + "JOIN File_" + lblprocessid.Text + "_Master t3 ON t2.File_Id = t3.File_Id  WHERE isActive = 'True' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (ELVARO_DNC IS NULL OR ELVARO_DNC = 0) AND Campaign_Id IN (" + Session["lstCamapignId"] + ") ";
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                            {
                                sqlString += " AND (IsDNC IS NULL OR IsDNC = 0) ";
                            }
                            // With Agent_Mapping on, only rows assigned to this agent name are
                            // eligible.
                            if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                            {
                                sqlString += " AND Agent_Id = '" + lblagentName.Text + "'";
                            }
                            sqlString += " AND Disposition = '" + Session["Disposition"].ToString() + "'";
                            // Agent_Dialing "False" allows only undialed rows; otherwise rows must
                            // lie beyond LastSrNo, which is updated on each pick, so a rejected
                            // number is not chosen again.
                            if (dtProcess.Rows[0]["Agent_Dialing"].ToString() == "False")
                            {
                                sqlString += " AND Dialed = 'False'";
                            }
                            else if (Session["LastSrNo"] != null)
                            {
                                sqlString += " AND SrNo > " + Session["LastSrNo"].ToString();
                            }
                            dtProgressivedialing = FunctionClassObj.GetData(sqlString + orderBy);
                            if (dtProgressivedialing.Rows.Count == 1)
                            {
                                lblCallBack.Text = Session["Disposition"].ToString();
                                Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString(); ;
                                Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                Session["LastSrNo"] = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                            }
                            else
                            {
                                NoDialing();
                            }
                        }
                        else
                        {
                            NoDialing();
                        }
                        // A number that passes IsDNDNumber is marked dialed with one more attempt
                        // and cleared, which sends the loop round again; any other outcome, an
                        // empty number included, leaves the loop.
                        if (!string.IsNullOrEmpty(Phone_No.Text) && FunctionClassObj.IsDNDNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                            Phone_No.Text = string.Empty;
                        }
                        else
                        {
                            break;
                        }
                    } while (true);
                    // After the loop the CRM state is set to outbound for the chosen number, and
                    // timing and attempt count are filled as in the other dialing modes.
                    GetFileName();
                    UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    imgBtnSaveNext.Visible = true;
                    if (Session["Start_Time"] == null)
                    {
                        this.lblstartTime.Text = this.lblPickTime.Text = Session["Pick_Time"] = Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                    }
                    Call_Log_Attempt.Text = "1";
                }
                else
                {
                    // When session already holds a phone number, the current record is restored
                    // from session rather than picked again.
                    if (Session["Phone_No"] != null)
                    {
                        Phone_No.Text = Session["Phone_No"].ToString();
                    }
                    if (Session["Master_Id"] != null)
                    {
                        Master_Id.Text = Session["Master_Id"].ToString();
                    }
                    if (Session["SrNo"] != null)
                    {
                        lblSrNo.Text = Session["SrNo"].ToString();
                    }
                }
            }
            // For modes other than "new" and "editlog", the campaign name is shown and its colour
            // is looked up by that name; a stored "FFCC00" becomes "#FFCC00" on all four
            // background containers.
            if (lblCallMode.Text != "new" && lblCallMode.Text != "editlog")
            {
                lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
                string sbackcolor = FunctionClassObj.ExecuteScalarString("select Campaign_Color from Campaign_Master WHERE Campaign_Name='" + lblCampaignName.Text + "'");

                SoftwareBackColor1.Style.Add("background-color", "#" + sbackcolor);
                SoftwareBackColor2.Style.Add("background-color", "#" + sbackcolor);
                SoftwareBackColor3.Style.Add("background-color", "#" + sbackcolor);
                SoftwareBackColor4.Style.Add("background-color", "#" + sbackcolor);
            }
            // The process's own script is loaded only when Show_Process_Script_Automatic is "True"
            // and no script was set yet, for example from a DID.
            if (dtProcess.Rows[0]["Show_Process_Script_Automatic"].ToString() == "True" && string.IsNullOrEmpty(lblScriptText.Text))
            {
                lblScriptText.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master WHERE Script_Id = " + FunctionClassObj.StringToInt(dtProcess.Rows[0]["Script_Id"].ToString())));
                if (lblScriptText.Text != "")
                {
                    this.PanelScript.Visible = true;
                }
                else
                {
                    this.PanelScript.Visible = false;
                }
            }

            // With Manual_Dialing on, the transfer list unions idle agents of this process, the
            // own extension excluded, with address-book contacts, and the other-number controls
            // are shown.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Dialing,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            {
                FunctionClassObj.BindDropDown(ref this.Call_Transfer_new, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + txtExtensionNo.Text.Replace("'", "''") + "' AND Admin_Extention_Master.State = 'IDLE' " +
                    "UNION SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id " + " ORDER BY Agent_Name");
                Call_Transfer_new.Visible = lblELVAROOtherPhoneNo.Visible = txtELVAROOther_Phone_No.Visible = btnELVAROOther_Phone_No_Dial.Visible = true;
            }
            else
            {
                Call_Transfer_new.Visible = lblELVAROOtherPhoneNo.Visible = txtELVAROOther_Phone_No.Visible = btnELVAROOther_Phone_No_Dial.Visible = false;
            }

            // Final panel visibility follows the script label; an empty label is filled with two
            // non-breaking spaces, which makes it count as non-empty on later loads.
            if (lblScriptText.Text != "")
            {
                this.PanelScript.Visible = true;
            }
            else
            {
                this.PanelScript.Visible = false;
                lblScriptText.Text = "&nbsp;&nbsp;";
            }
            // The SW_Modules value goes through EncryptString and then StringToInt, and a result
            // above 1 shows the three links.
            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) > 1)
            {
                LinkButton2.Visible = LinkButton5.Visible = LinkButton6.Visible = true;
            }
            else
            {
                LinkButton2.Visible = LinkButton5.Visible = LinkButton6.Visible = false;
            }
        }
        // This runs on every request, so the callback inputs follow the currently selected status:
        // a matching CallStatus row's SetCallBackNotRequired decides, and a status without a row
        // yields 'True', which hides them.
        if (Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_Callback"]))
        {
            Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible = Call_Again_PhoneNo.Visible = !Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' ELSE SELECT 'True' SetCallBackNotRequired"));
        }
        else
        {
            // With callbacks not allowed the inputs are hidden and cleared; SelectedIndex -1
            // removes any selection from both time lists.
            Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible = Call_Again_PhoneNo.Visible = false;
            txtCallBackDate.Text = "";
            callbacktimeHr.SelectedIndex = callbacktimeMm.SelectedIndex = -1;
        }
        // A new lead record is created only for callmode "new" when no Master_Id is known yet and
        // a phone number was given.
        if (Request.QueryString["callmode"] != null && Request.QueryString["callmode"].ToString() == "new" && string.IsNullOrEmpty(Master_Id.Text) && !string.IsNullOrEmpty(Phone_No.Text))
        {
            // A positive Duplicate_No_In_Process lets the same number be inserted again; otherwise
            // an existing number is shown instead of being inserted.
            if (FunctionClassObj.ExecuteScalar("SELECT Duplicate_No_In_Process FROM PROCESS WHERE PID=" + lblprocessid.Text) > 0)
            {
                // SCOPE_IDENTITY in the same batch returns the new Master_Id, and the mapping row
                // is then inserted with File_Id 1 and Dialed 'True' for the current campaign.
                this.Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,ELVARO_InsertDate,ELVARO_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call New Lead');SELECT SCOPE_IDENTITY()");
                this.lblSrNo.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Campaign_" + lblprocessid.Text + "_Mapping(Customer_Id,Campaign_Id,File_Id,Dialed) VALUES(" + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + ",1,'True');SELECT SCOPE_IDENTITY()");
                if (Master_Id.Text != "")
                {
                    // The inserted row is read back so the code below sees it as the current
                    // record.
                    dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id=" + Master_Id.Text);
                }
            }
            else
            {
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No= '" + Phone_No.Text.Trim().Replace("'", "''") + "'") > 0)
                {
                    DisplayMessage("Phone No already exists.");
                    DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_no = '" + Phone_No.Text.Trim().Replace("'", "''") + "'"));
                }
                else
                {
                    this.Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,ELVARO_InsertDate,ELVARO_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call New Lead');SELECT SCOPE_IDENTITY()");
                    this.lblSrNo.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Campaign_" + lblprocessid.Text + "_Mapping(Customer_Id,Campaign_Id,File_Id,Dialed) VALUES(" + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + ",1,'True');SELECT SCOPE_IDENTITY()");
                }
            }
        }
        // A fallback lookup runs when no master row was loaded yet but a number is known;
        // Master_Id takes precedence over the phone number, and dtProcessMaster_Act must already
        // hold a table here.
        if (dtProcessMaster_Act.Rows.Count == 0 && !string.IsNullOrEmpty(Phone_No.Text))
        {
            if (!string.IsNullOrEmpty(Master_Id.Text))
            {
                sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'";
            }
            else
            {
                sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "'";
            }
            dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
            if (dtProcessMaster_Act.Rows.Count == 0)
            {
                // If nothing matched, each field typed 'Phone No' is ORed into the same query;
                // with fields Mobile2 and Office it becomes "... WHERE Phone_No = 'x' OR Mobile2 =
                // 'x' OR Office = 'x'", still TOP 1.
                dtAlternateFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Type = 'Phone No'");
                for (int i = 0; i < dtAlternateFields.Rows.Count; i++)
                {
                    sqlString += " OR " + dtAlternateFields.Rows[i][0].ToString() + " = '" + Phone_No.Text.Replace("'", "''") + "'";
                }
                dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
            }
        }
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            // A read-only number is replaced by the record's number formatted by
            // StringToStrPhoneNo, while an editable one keeps what was typed.
            if (Phone_No.ReadOnly)
            {
                Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProcessMaster_Act.Rows[0]["Phone_No"].ToString());
            }
            Session["Master_Id"] = Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
            if (!Page.IsPostBack)
            {
                FunctionClassObj.SelectValue(ref ELVAROBranch_Master, dtProcessMaster_Act.Rows[0]["Branch_Id"].ToString());
                // In manualdialing with Enable_Last_Campaign_Save on, the campaign of the newest
                // log entry for this record, ordered by Log_Id descending, replaces lblCampaignId,
                // but only if that campaign still exists in Campaign_Master.
                if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]) && lblCallMode.Text == "manualdialing")
                {
                    Object LastCampId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + Master_Id.Text + "' ORDER BY Log_Id DESC");
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Id = '" + LastCampId.ToString() + "'") > 0)
                    {
                        this.lblCampaignId.Text = LastCampId.ToString();
                    }
                }
            }
        }
        // A positive Log_Id loads that log row; otherwise "1=2" gives a table with the log columns
        // and no rows, and this table is in place before the field layouts are built.
        if (Log_Id > 0)
        {
            dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + Log_Id + "' ");
        }
        else
        {
            dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE 1=2 ");
        }
        // The field layouts are rebuilt on every request, postbacks included, because dynamically
        // added controls must exist again before their posted values and the FindControl calls
        // below can reach them.
        GetTableFields("Process_Master", this.PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        GetTableFields("Process_Log", this.PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        // The search fields use only master definitions with Allow_Filter = 1, sorted by Order_No.
        GetSearchFields(FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1", "Order_No"), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
        if (!this.IsPostBack)
        {
            FillComplaintGrid();
            // For processes "184" and "182", the months since Invoice_Sale_Date set a label: 2 to
            // 6 months for "182" and 12 to 24 for "184", both inclusive, so 18 months under "184"
            // shows "CSI JDP Customer"; other processes hide Updpnl3 and fix the content height at
            // 300px.
            if (lblprocessid.Text == "184" || lblprocessid.Text == "182")
            {
                int iMonthDiff = FunctionClassObj.ExecuteScalar("SELECT ISNULL(DATEDIFF(M,Invoice_Sale_Date,GETDATE()),0) FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
                if (lblprocessid.Text == "182" && (iMonthDiff >= 2 && iMonthDiff <= 6))
                {
                    lblJDPIndicator.Text = "SSI JDP Customer";

                }
                else if (lblprocessid.Text == "184" && (iMonthDiff >= 12 && iMonthDiff <= 24))
                {
                    lblJDPIndicator.Text = "CSI JDP Customer";
                }
            }
            else
            {
                this.Updpnl3.Attributes.CssStyle.Add("display", "none");
                this.panelContent.Attributes.CssStyle.Remove("height");
                this.panelContent.Attributes.CssStyle.Add("height", "300px");
            }
        }
        // The log trail for this process, campaign and Master_Id replaces the table loaded above;
        // the grid is bound to it, and its panel is hidden when it has no rows.
        this.dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
        gvLogTable.DataSource = dtProcessLogTemp;
        gvLogTable.DataBind();
        if (dtProcessLogTemp.Rows.Count <= 0)
        {
            pnlLog.Visible = false;
        }
        Title = FunctionClassObj.SoftwareVersion() + " : Servicing Call : " + Convert.ToString(Session["CompanyName"]);
        // A number captured in lblPhoneNo earlier overrides Phone_No here, formatted by
        // StringToStrPhoneNo.
        if (!string.IsNullOrEmpty(lblPhoneNo.Text))
        {
            Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(lblPhoneNo.Text);
        }
        // When no dialed number was set, the label shows the final Phone_No.
        if (string.IsNullOrEmpty(lblDialedPhone_No.Text))
        {
            lblDialedPhone_No.Text = Phone_No.Text;
        }
        if (!Page.IsPostBack)
        {
            // On first load, the campaign's custom URL is opened unless isOpenCustomizeURLOnly
            // returns true for the campaign or getCustomURLFromCampaign returns an empty string.
            if (!isOpenCustomizeURLOnly(FunctionClassObj.StringToInt(lblCampaignId.Text)) && !string.IsNullOrEmpty(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text))))
            {
                ExecuteCustomURL(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text)));
            }
            // These prefills rely on GetTableFields having created master controls with these
            // exact IDs and types, since FindControl's result is cast directly.
            if (Request.QueryString["Title"] != null)
            {
                ((DropDownList)this.PlaceHolder_Master.FindControl("Title")).SelectedValue = Request.QueryString["Title"];
            }
            if (Request.QueryString["First_Name"] != null)
            {
                ((TextBox)this.PlaceHolder_Master.FindControl("First_Name")).Text = Request.QueryString["First_Name"];
            }
            if (Request.QueryString["Last_Name"] != null)
            {
                ((TextBox)this.PlaceHolder_Master.FindControl("Last_Name")).Text = Request.QueryString["Last_Name"];
            }
            if (Request.QueryString["Email_Address"] != null)
            {
                ((TextBox)this.PlaceHolder_Master.FindControl("Email_Address")).Text = Request.QueryString["Email_Address"];
            }
            // A Phone_No parameter is applied last, after the lblPhoneNo override, so on first
            // load it decides the final value of the textbox.
            if (Request.QueryString["Phone_No"] != null)
            {
                Phone_No.Text = Request.QueryString["Phone_No"];
            }
            if (Request.QueryString["State_Name"] != null)
            {
                ((DropDownList)this.PlaceHolder_Master.FindControl("State_Name")).SelectedValue = Request.QueryString["State_Name"];
            }
            if (Request.QueryString["City_Name"] != null)
            {
                ((TextBox)this.PlaceHolder_Master.FindControl("City_Name")).Text = Request.QueryString["City_Name"];
            }
            if (Request.QueryString["Customer_Name"] != null)
            {
                ((TextBox)this.PlaceHolder_Master.FindControl("Customer_Name")).Text = Request.QueryString["Customer_Name"];
            }
        }
    }
}
