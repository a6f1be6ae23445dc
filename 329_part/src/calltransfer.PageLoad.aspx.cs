/*
 * Prepares an agent's call-handling screen. It resolves the process, campaign and customer record
 * for the current call from query-string parameters, session keys and labels kept from earlier
 * requests, then loads the process settings that decide which controls appear. On first load it
 * binds the lists, settles the call mode and, depending on that mode, picks the next record to
 * dial, marks it Dialed in the campaign mapping table and updates the CRM state. lblprocessid and
 * lblCampaignId feed nearly every query, so they must be settled before the process lookup, and
 * that lookup must return a row before any dtProcess value is read. The method ends by finding the
 * master record by id or phone and building the master, log and search field areas.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net.Mail;
using System.Web.Services;
using System.Net.Mime;

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// Runs on every request, first load and postback alike. Only the part inside the !IsPostBack
    /// check binds lists and picks a record to dial. The phone, process and field-building steps
    /// before and after it repeat each time, reading back values that labels kept in view state.
    /// Two early returns stop the whole method when no process row matches the process and campaign
    /// ids.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Holds the extension's State column, read only in the previewdialing branch to choose the
        // CRM state.
        string state;
        // Scratch table reused for the incoming call's DID details and for the progressive
        // branch's list of dispositions.
        DataTable dt;
        // The error panel is cleared first on each request, so a message shows only when this
        // request sets it again before returning.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        #region HidingImageButton
        // All three buttons are enabled again on every request. The preview branch disables
        // imgBtnSave and imgBtnSaveNext for one showing, and this line lifts that on the next
        // request.
        imgBtnSaveNext.Enabled = imgBtnSave.Enabled = imgBtnNext.Enabled = true;
        // Each session value fills its label only while the label is empty. Labels keep their text
        // in view state, so after the first fill a changed session value no longer replaces it on
        // postback.
        if (Session["Start_Time"] != null && lblstartTime.Text == "")
        {
            lblstartTime.Text = Session["Start_Time"].ToString();
        }
        if (Session["Pick_Time"] != null && lblPickTime.Text == "")
        {
            lblPickTime.Text = Session["Pick_Time"].ToString();
        }
        if (Session["Agent_Name"] != null && lblagentName.Text == "")
        {
            lblagentName.Text = Session["Agent_Name"].ToString();
        }
        if (Session["Extention_No"] != null && txtExtensionNo.Text == "")
        {
            txtExtensionNo.Text = Convert.ToString(Session["Extention_No"]);
        }
        // The Campaign_Id query parameter takes precedence over Session CampaignId, but either is
        // used only while lblCampaignId is still empty. The parameter passes through StringToInt
        // before it is stored.
        if (!string.IsNullOrEmpty(Convert.ToString(Request.QueryString["Campaign_Id"]))&& lblCampaignId.Text == "")
        {
            lblCampaignId.Text = FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["Campaign_Id"])).ToString();
        }
        else if (Session["CampaignId"] != null && lblCampaignId.Text == "")
        {
            lblCampaignId.Text = Session["CampaignId"].ToString();
        }
        if (Session["pid"] != null && lblprocessid.Text == "")
        {
            lblprocessid.Text = Session["pid"].ToString();
        }
        // SrNo is also taken from the session when the label holds "0", so a zero placeholder is
        // replaced by the session value.
        if (Session["SrNo"] != null && (lblSrNo.Text == "" || lblSrNo.Text == "0"))
        {
            lblSrNo.Text = Session["SrNo"].ToString();
        }
        #endregion
        #region Feetching_Phone_NO
        // The customer is resolved by the first of four sources that yields a phone number:
        // ClientId, SrNo, MasterId and finally Caller_Id. The SrNo, MasterId and Caller_Id steps
        // each run only while Phone_No is still empty.
        if (Request.QueryString["ClientId"] != null)
        {
            // Keeps whatever the phone box held before the lookup. At the end of the method a
            // non-empty lblPhoneNo is copied back into Phone_No, so a number already in the box,
            // such as one posted back, wins over the looked-up one.
            lblPhoneNo.Text = Phone_No.Text;

            // The master table name is built from the process id, so process 7 reads
            // Process_7_Master. Apostrophes in ClientId are doubled so the string literal stays
            // closed.
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Client_Id = '" + Convert.ToString(Request.QueryString["ClientId"]).Replace("'", "''") + "'");
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                // One chained assignment puts the same number into the session, the phone box and
                // the dialed-number label.
                Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            }
            // When a Caller_Id is supplied, the dialed label shows its trimmed EncryptString form,
            // while the phone box keeps the master record's number.
            if (Request.QueryString["Caller_Id"] != null)
            {
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
            }
        }

        if (string.IsNullOrEmpty(Phone_No.Text))
        {
            // A missing SrNo parameter becomes "0", which fails the > 0 test, so this path runs
            // only for a positive serial number.
            if (FunctionClassObj.StringToInt(Request.QueryString["SrNo"] == null ? "0" : Convert.ToString(Request.QueryString["SrNo"])) > 0)
            {
                lblPhoneNo.Text = Phone_No.Text;
                // Joins the master table to the campaign mapping on Master_Id = Customer_Id, so
                // the row also carries the Campaign_Id that the serial number belongs to.
                dtProcessMaster_Act = FunctionClassObj.GetData("SELECT t1.*,t2.Campaign_Id FROM Process_" + lblprocessid.Text + "_Master t1,Campaign_" + lblprocessid.Text + "_Mapping t2 WHERE t1.Master_Id = t2.Customer_Id AND SrNo = " + FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()));
                if (dtProcessMaster_Act.Rows.Count > 0)
                {
                    Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
                    Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
                }
                // Phone_No was empty on entry, so a non-empty value here means a row was found and
                // Rows[0] exists. Only then are the serial number and campaign id replaced from
                // this lookup.
                if (!string.IsNullOrEmpty(Phone_No.Text))
                {
                    Session["SrNo"] = lblSrNo.Text = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()).ToString();
                    lblCampaignId.Text = dtProcessMaster_Act.Rows[0]["Campaign_Id"].ToString();
                }
                if (Request.QueryString["Caller_Id"] != null)
                {
                    lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
                }
            }
        }
        // Third source is a positive MasterId parameter, used only when ClientId and SrNo left the
        // phone empty. The id is kept in Master_Id even when no master row matches.
        if (string.IsNullOrEmpty(Phone_No.Text)&& Request.QueryString["MasterId"] != null && FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) > 0)
        {
            lblPhoneNo.Text = Phone_No.Text;
            Master_Id.Text = FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()).ToString();
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + "'");
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            }
            if (Request.QueryString["Caller_Id"] != null)
            {
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
            }
        }
        // Last resort: with no record found, the encrypted caller id itself becomes the phone
        // number in the session, the box and the dialed label.
        if (string.IsNullOrEmpty(Phone_No.Text) && Request.QueryString["Caller_Id"] != null)
        {
            lblPhoneNo.Text = Phone_No.Text;
            Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }
        // Log_Id is -1 when the parameter is absent. A positive id hides the dial control and is
        // stored in Session LogId.
        Log_Id = Request.QueryString["Log_Id"] != null ? FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) : -1;
        if (Log_Id > 0)
        {
            DialPhone_No.Visible = false;
            Session["LogId"] = Log_Id;
        }
        #endregion
        #region DatafromProcess
        // Process settings load only when a campaign id is known. The query joins Process to
        // Campaign_Master, so it returns a row only when the campaign belongs to the process in
        // lblprocessid.
        if (!string.IsNullOrEmpty(lblCampaignId.Text))
        {
            dtProcess = FunctionClassObj.GetData(@"SELECT Allow_NewLead_Button,Hide_Branch_At_Agent,Process_Name,Script_Id,Agent_Mapping,Enable_CallStatus,Font_Size,no_of_master_column,no_of_log_column,Enable_CallStatus,Callback_AgentMapping,Callback_FromAnyCampaign,Agent_Dialing,Disposition_Script,Save_Script,Dial_Randomly,Edit_PhoneNo,Dial_Option,Enable_Last_Campaign_Save,Auto_Save,Auto_Save_Time_Interval,Default_Disposition,Allow_Set_Callback,Enable_Attachment_Master,Save_URL,Hide_Phone_No,Allow_Edit_Once_Only,Allow_Set_DNC,Show_Process_Script_Automatic,Heading_Text_Align,Check_Callback_On_Preview FROM Process JOIN Campaign_Master on Process.pid = Campaign_Master.Process_Id WHERE Process.Pid = " + lblprocessid.Text + " AND Campaign_Id = " + lblCampaignId.Text);
            // Without a matching row the page shows the error and returns before any field area is
            // built.
            if (dtProcess.Rows.Count == 0)
            {
                ShowError.Visible = true;
                ErrorMessage.Text = "Process Not Found !! ";
                return;
            }
            // Enable_Dial comes from the campaign, not the process, and decides whether the dial
            // control is shown.
            Enable_Dial = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("Select Enable_Dial From Campaign_Master Where Process_Id=" + lblprocessid.Text + " AND Campaign_Id =" + lblCampaignId.Text));
            Hide_Phone_No.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString());
            Allow_Edit_Once_Only.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Edit_Once_Only"].ToString());
            // With Hide_Phone_No set, the phone box is hidden but still filled from the session,
            // so later code that reads Phone_No.Text keeps the full number. For "9876543210" (10
            // characters) the masked label shows "******3210". A number of four characters or
            // fewer leaves both labels hidden.
            if (Hide_Phone_No.Checked)
            {
                Phone_No_Lable.Visible = Phone_No.Visible = false;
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
                Phone_No_Lable.Visible = Phone_No.Visible = true;
            }
            IsDoNotCall.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_DNC"].ToString());
            imgBtnNewLead.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_NewLead_Button"].ToString());
            Save_Url.Text = dtProcess.Rows[0]["Save_URL"].ToString();
            // The setting hides the branch controls, so their visibility is its negation:
            // Hide_Branch_At_Agent true hides the link, the label and the branch list.
            lnkShowCenterDetails0.Visible = lblBranch.Visible = SANBranch_Master.Visible = !Convert.ToBoolean(dtProcess.Rows[0]["Hide_Branch_At_Agent"].ToString());
            DialPhone_No.Visible = Enable_Dial;
            lnkAttachements.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Enable_Attachment_Master"].ToString());
            // Dial_Randomly makes the record queries below take the fewest-attempt rows first, in
            // random order among equals. Without it, orderBy keeps the value it already had.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Dial_Randomly"].ToString()))
            {
                orderBy = " ORDER BY No_Of_Attempts,NewID() ";
            }
            // The phone box is editable when the process allows it, or when the page was opened
            // with callmode=new for a new lead.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Edit_PhoneNo"].ToString()) || (Request.QueryString["callmode"] != null && Request.QueryString["callmode"].ToString() == "new"))
            {
                Phone_No.ReadOnly = false;
            }
            else
            {
                Phone_No.ReadOnly = true;
            }
        }
        // Also covers a request where the campaign id was empty and the block above did not run.
        // dtProcess is then whatever the class already held, and when it has no rows the page
        // stops with the same error.
        if (dtProcess.Rows.Count > 0)
        {
            lblProcessName.Text = dtProcess.Rows[0]["Process_Name"].ToString();
        }
        else
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Process Not Found !! ";
            return;
        }
        // Field definitions for the master and log areas are loaded once and then kept in view
        // state. Postbacks rebuild the dynamic fields from the definitions loaded on the first
        // request.
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            // Only fields marked Agent_Visible are shown, and Order_No sets their layout order.
            ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        }
        if (ViewState["dtProcessLog"] != null)
        {
            dtProcessLog = (DataTable)ViewState["dtProcessLog"];
        }
        else
        {
            ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");

        }
        // Everything inside this block runs only on the first load: list binding, call-mode
        // resolution and the choice of the record to dial.
        if (!IsPostBack)
        {
            // The CRM unique id is created once per session as the process id followed by the
            // server time as SQL style 121 text, so process 7 gives "7" followed by that
            // timestamp. It is also written to the agent's extension row.
            if (Session["CRM_UNIQUE_ID"] == null)
            {
                Session["CRM_UNIQUE_ID"] = lblCRM_Unique_ID.Text = lblprocessid.Text + FunctionClassObj.ExecuteScalarString("SELECT CONVERT(VARCHAR,GETDATE(),121)");

                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET crm_unique_id_ext='" + lblCRM_Unique_ID.Text.Replace("'", "''") + "' WHERE Extention_No='" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");
            }
            else
            {
                lblCRM_Unique_ID.Text = Session["CRM_UNIQUE_ID"].ToString();
            }
            // The conference list holds other agents on the same process whose extension State is
            // IDLE, excluding the agent's own extension. Each item shows the agent name and
            // extension joined by a dash.
            FunctionClassObj.BindDropDown(ref Call_Conf, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No  Agent_Name FROM " +
                "Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id " +
                "WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + txtExtensionNo.Text.Replace("'", "''") + "' AND Admin_Extention_Master.State = 'IDLE' ORDER BY Agent_Name");
            FunctionClassObj.BindDropDown(ref SANBranch_Master, "SELECT Branch_Id,Branch_Name FROM Branch_Master Order By Branch_Name");
            // The first item's value is set to "0", so that entry posts back as branch 0.
            SANBranch_Master.Items[0].Value = "0";
            // Process-level client script strings are attached as raw onchange and onclick
            // handlers, so their JavaScript runs in the browser when the control fires.
            if (dtProcess.Rows[0]["Disposition_Script"].ToString() != string.Empty)
            {
                ddlCallStatus.Attributes.Add("onchange", dtProcess.Rows[0]["Disposition_Script"].ToString());
            }
            if (!string.IsNullOrEmpty(dtProcess.Rows[0]["Save_Script"].ToString()))
            {
                imgBtnSave.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
                imgBtnSaveNext.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
            }
            // SMS is offered only when the process has an Authentication_String. Email is offered
            // only when at least one default email account belongs to the process.
            if (string.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = " + lblprocessid.Text)))
            {
                ImgBtnSMS.Visible = false;
            }
            else
            {
                ImgBtnSMS.Visible = true;
            }
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + lblprocessid.Text) > 0)
            {
                ImgBtnEMail.Visible = true;
            }
            else
            {
                ImgBtnEMail.Visible = false;
            }
            // Dispositions mapped to this campaign are tried first. When that binds one item or
            // none, the list is rebound from every agent-selectable status of the process.
            FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Disposition,Disposition callstatus FROM CallStatus " +
                "JOIN Campaign_Disposition_Master ON Campaign_Disposition_Master.Disposition = CallStatus.Call_Status WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " AND Campaign_Id = '" + lblCampaignId.Text + "' ORDER BY 1");
            if (ddlCallStatus.Items.Count <= 1)
            {
                FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " ORDER BY Call_Status");
            }
            // Preselects the process's default disposition.
            FunctionClassObj.SelectValue(ref ddlCallStatus, dtProcess.Rows[0]["Default_Disposition"].ToString());
            // With Auto_Save on, the first entry is replaced by an AutoSave item, so that position
            // posts back the value "AutoSave".
            if (Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]))
            {
                ddlCallStatus.Items.RemoveAt(0);
                ddlCallStatus.Items.Insert(0, new ListItem("AutoSave", "AutoSave"));
            }
            FunctionClassObj.BindDropDown(ref ddlExternalLink, "SELECT Link_Url,Link_Desc FROM External_Link WHERE Pid =" + lblprocessid.Text);
            // Campaigns offered for transfer exclude the current one and any whose Status is not
            // 'True'.
            FunctionClassObj.BindDropDown(ref ddlNewCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblprocessid.Text + " AND Campaign_Id <> " + lblCampaignId.Text + " AND Status ='True' ORDER BY Campaign_Name");
            FunctionClassObj.BindDropDown(ref Allow_Agent_Transfer, "SELECT Agent_Name AgentName,Agent_Name FROM Admin_Agent_Master WHERE Pid = 0 OR pid = " + lblprocessid.Text + " ORDER BY Agent_Name");


            // Each flag is read as text and passed to Convert.ToBoolean, so the column must yield
            // "True" or "False".
            Allow_Agent_Transfer.Visible = lblAgentTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Agent_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
            Call_Transfer.Visible = ImgBtnCallTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Call_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
            ddlNewCampaign.Visible = Label4.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Camp_Transfer FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text));

            // Call mode is chosen in this order: the callmode parameter; a Session Disposition
            // equal to "Fresh Call"; any other non-null Session Disposition, which gives
            // "dispositionwise"; otherwise the campaign's Dial_Mode in lower case. For example, a
            // Session Disposition of "Busy" with no parameter yields "dispositionwise".
            if (Request.QueryString["callmode"] != null)
            {
                lblCallMode.Text = Request.QueryString["callmode"].ToString();
            }
            else
            {
                if (Convert.ToString(Session["Disposition"]) == "Fresh Call")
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
            }
            // A new lead gets a blank record. Joining a one-row derived table to an always-empty
            // select on 1=1 returns one row whose master columns are all NULL. Rows.Count is then
            // 1, so the lookup by Master_Id or phone near the end is skipped.
            if (lblCallMode.Text == "new")
            {
                Phone_No.ReadOnly = false;
                lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                dtProcessMaster_Act = FunctionClassObj.GetData("SELECT temp.* FROM(SELECT 0 as Master_Id) MasterId LEFT JOIN (SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1=2) temp ON 1=1");
            }
            else if (lblCallMode.Text == "editlog")
            {
                
                // This mode reads the Log_Id parameter directly, so that parameter must be
                // present. For a positive id, the disposition and campaign are taken from that log
                // row.
                if (FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) > 0)
                    {
                        ddlCallStatus.SelectedValue = FunctionClassObj.ExecuteScalarString("SELECT CallStatus FROM Process_"+lblprocessid.Text + "_Log WHERE Log_Id = " + Log_Id);
                        lblCampaignId.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + Log_Id);
                }
            }
            else
            {
                if (lblCallMode.Text == "previewdialing")
                {
                    // Entered when callback checking is off, or when it is on and CallBack()
                    // returns false. Because of short-circuit evaluation, CallBack() is called
                    // only in the second case.
                    if (!Convert.ToBoolean(dtProcess.Rows[0]["Check_Callback_On_Preview"].ToString()) || (Convert.ToBoolean(dtProcess.Rows[0]["Check_Callback_On_Preview"].ToString())&& !CallBack()))
                    {
                        // LastSrNo records this serial number, so a later preview request can
                        // continue with rows after it.
                        Session["LastSrNo"] = lblSrNo.Text;
                        imgBtnNext.Visible = imgBtnSaveNext.Visible = false;
                        Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                        imgBtnSave.AlternateText = "Save";
                        // The extension's State maps to the CRM state: INCOMING gives Incoming,
                        // OUTGOING gives Outgoing, and anything else, including empty, gives
                        // Manual.
                        state = FunctionClassObj.ExecuteScalarString("select State from  Admin_Extention_Master WHERE Extention_no='" + txtExtensionNo.Text.Replace("'", "''") + "'");

                        if (state == "INCOMING")
                        {
                            UpdateCRMState("Incoming");
                        }
                        else if (state == "OUTGOING")
                        {
                            UpdateCRMState("Outgoing");
                        }
                        else
                        {
                            UpdateCRMState("Manual");
                        }
                        Call_Log_Attempt.Text = "1";
                    }
                }
                else if (lblCallMode.Text == "alternateno")
                {
                    // The dialed number is the normalized Alternateno parameter when present,
                    // otherwise the current phone. The CRM update runs only when that number is
                    // not a DNC number for the session's process.
                    lblDialedPhone_No.Text= (Request.QueryString["Alternateno"] == null ? Phone_No.Text : FunctionClassObj.StringToStrPhoneNo(Request.QueryString["Alternateno"].ToString().Trim()));
                    if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text,FunctionClassObj.StringToInt(lblCampaignId.Text),"Out");
                    }
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    // This mode needs the Visible parameter. "1" shows imgBtnSaveNext only, "2"
                    // shows imgBtnNext as well, and any other value leaves both as they were.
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
                        // The attempt count continues from the caller's value, so CallLogAttempt=2
                        // shows 3. Without the parameter the count starts at 1.
                        Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Request.QueryString["CallLogAttempt"].ToString())+1);
                    }
                    else
                    {
                        Call_Log_Attempt.Text = "1";
                    }
                }
                else if (lblCallMode.Text == "incomingcall")
                {
                    // Predictive campaigns also get imgBtnSaveNext and imgBtnNextCall for incoming
                    // calls.
                    if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                    {
                        imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                    }
                    // A positive SrNo on the agent's extension marks the call as a dialer incoming
                    // one and records that in Session dialerincoming.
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
                    // DID settings are found through the agent's extension row. Script_Master is
                    // left-joined, so a DID without a script still returns a row with a null
                    // Script.
                    dt = FunctionClassObj.GetData(@"SELECT DID_Master.DID_No,Script,Template_Id,Mobile_No,Email_Id,Account_Id,EmailTemplate_Id,DID_Customize_URL,isCustomizeURL,Description FROM DID_Master 
                        JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No LEFT JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id
                        WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        if (dt.Rows[0]["isCustomizeURL"].ToString() == "True" && !string.IsNullOrEmpty(dt.Rows[0]["DID_Customize_URL"].ToString()) )
                        {
                            // The placeholders ##Phone_No##, ##Agent_Name## and ##Extension_No##
                            // are substituted, with apostrophes removed from the phone and the
                            // extension. For example, "...?p=##Phone_No##" with phone 98765 opens
                            // "...?p=98765".
                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + dt.Rows[0]["DID_Customize_URL"].ToString().Replace("##Phone_No##", Phone_No.Text.Replace("'", "").Trim()).Replace("##Agent_Name##", lblagentName.Text).Replace("##Extension_No##", txtExtensionNo.Text.Replace("'", "").Trim()) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
                        }
                        lblEmail_Id.Text = dt.Rows[0]["Email_Id"].ToString();
                        lblAccount_Id.Text = dt.Rows[0]["Account_Id"].ToString();
                        lblEmailTemplate_Id.Text = dt.Rows[0]["EmailTemplate_Id"].ToString();
                        DID_No.Text = dt.Rows[0]["DID_No"].ToString();
                        // An empty script hides the panel but stores two non-breaking spaces. The
                        // label is then no longer empty, so the automatic process script further
                        // down does not replace it.
                        lblScriptText.Text = Server.HtmlDecode(dt.Rows[0]["Script"].ToString());
                        if (lblScriptText.Text != "")
                        {
                            PanelScript.Visible = true;
                        }
                        else
                        {
                            PanelScript.Visible = false;
                            lblScriptText.Text = "&nbsp;&nbsp;";
                        }
                        DIDTemplate_Id.Text = dt.Rows[0]["Template_Id"].ToString();
                        lblDIDMobile_No.Text = dt.Rows[0]["Mobile_No"].ToString();
                        lblIVR_Desc.Text = dt.Rows[0]["Description"].ToString();
                    }
                    else
                    {
                        // Without DID details, the DID number is read straight from the extension
                        // row.
                        DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    }
                    // The IVR description is the option whose IVR_Options equals the extension's
                    // LastIVRDigit on the same DID.
                    lblDID_Desc.Text = FunctionClassObj.ExecuteScalarString("SELECT IVR_Desc FROM DIDIVR_Details JOIN Admin_Extention_Master ON Admin_Extention_Master.did_no= DIDIVR_Details.Did_No AND Admin_Extention_Master.LastIVRDigit = DIDIVR_Details.IVR_Options " +
                        "WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    // The script panel is shown for every incoming call, whatever the DID lookup
                    // set.
                    PanelScript.Visible = true;
                    IVRDigits.Text = FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master " +
                        "WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                }
                else if (lblCallMode.Text.ToLower() == "dialerincoming")
                {
                    lblCallBack.Text = "Dialer Incoming";
                }
                
                else if (lblCallMode.Text == "manualdialing")
                {
                    // The CRM state update and the attempt increment happen only for a number not
                    // on the DNC list. Start and pick times are set either way.
                    if (!FunctionClassObj.IsDNCNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text),"Out");
                        // ISNULL makes a null attempt count start at 1.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                        Call_Log_Attempt.Text = "1";
                    }
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                    {
                        imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                    }

                }
                else if (lblCallMode.Text == "callbackdialing")
                {
                    // Clears the pending callback on the mapping row and stamps the dial time.
                    // Session keys are case-insensitive, so Session["Pid"] reads the same value as
                    // Session["pid"].
                    if (Session["SrNo"] != null)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Callback_Last_DialTime = GETDATE() WHERE SrNo = " + Session["SrNo"].ToString());
                    }
                    // Session CallBackPhoneNo must be set for this mode. When it is empty, the
                    // callback goes to the number in the phone box.
                    string cBphone = Session["CallBackPhoneNo"].ToString();
                    if (string.IsNullOrEmpty(cBphone)) { cBphone = Phone_No.Text; }
                    if (!FunctionClassObj.IsDNCNumber(cBphone, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual", cBphone, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                        Call_Log_Attempt.Text = "1";
                    }
                    // The label reads the CallAgainType session value followed by " Call Back ".
                    lblCallBack.Text = Session["CallAgainType"].ToString() + " Call Back ";
                    lblCallBackTime.Text = Convert.ToString(Session["CallBackTime"]);
                    lblCall_Again_Type.Text = Session["CallAgainType"].ToString();
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                    {
                        imgBtnSaveNext.Visible = imgBtnNextCall.Visible = true;
                    }
                }
                else if (lblCallMode.Text == "Fresh Call")
                {
                    // Fresh calls come from the process's IPCapture table, read with the NOEXPAND
                    // hint. Rows qualify when they have no pending callback, are still valid or
                    // have no end date, belong to this campaign and, with Agent_Mapping on, are
                    // assigned to this agent.
                    string query = "SELECT TOP 1 Customer_Id Master_Id,Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE " +
                        "Call_Again_Time IS NULL AND (Valid_Up_To>=GETDATE() OR Valid_Up_To IS NULL) AND Campaign_Id = " + lblCampaignId.Text;
                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                    {
                        query = query + " AND Agent_Id = '" + lblagentName.Text + "'";
                    }
                    dtProgressivedialing = FunctionClassObj.GetData(query + orderBy);
                    // Exactly one row means a record was found. It is marked Dialed, its attempt
                    // count is raised and the CRM is set to Outgoing. Any other count hands over
                    // to NoDialing.
                    if (dtProgressivedialing.Rows.Count == 1)
                    {
                        lblCallBack.Text = "Fresh Call";
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + lblSrNo.Text);
                        UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                        imgBtnSaveNext.Visible = true;
                        Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                        Call_Log_Attempt.Text = "1";
                    }
                    else
                    {
                        NoDialing();
                    }
                }

                else if (lblCallMode.Text == "preview")
                {
                    string query = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id " +
                        "WHERE isActive = 'True' AND Dialed = 'False' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Call_Again_Time IS NULL AND Campaign_Id = " + lblCampaignId.Text;
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                    {
                        query = query + " AND (IsDNC IS NULL OR IsDNC = 0) ";
                    }
                    // Preview reads candidates from the IPCapture table with the same validity and
                    // agent filters as a fresh call.
                    string ipCallingQuery = "SELECT TOP 1 Customer_Id Master_Id,Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE " +
                        "Call_Again_Time IS NULL AND (Valid_Up_To>=GETDATE() OR Valid_Up_To IS NULL) AND Campaign_Id = " + lblCampaignId.Text;
                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                    {
                        ipCallingQuery = ipCallingQuery + " AND Agent_Id = '" + lblagentName.Text + "'";
                    }
                    // Preview moves forward from Session LastSrNo: with LastSrNo 120, the next
                    // candidate must have an SrNo above 120. With no LastSrNo there is nothing to
                    // continue from, and NoDialing is called.
                    if (Session["LastSrNo"] != null)
                    {
                        ipCallingQuery = ipCallingQuery + " AND SrNo > " + Session["LastSrNo"].ToString();
                        dtProgressivedialing = FunctionClassObj.GetData(ipCallingQuery + orderBy);
                        if (dtProgressivedialing.Rows.Count == 1)
                        {
                            Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                            Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                            Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                            Session["LastSrNo"] = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                            // A previewed record is not dialed yet. The CRM goes to Idle, saving
                            // is disabled for this showing and the attempt count stays 0.
                            UpdateCRMState("Idle",FunctionClassObj.StringToInt(lblCampaignId.Text));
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
                else if (lblCallMode.Text == "progressive" && Session["ProgressiveCallingQuery"] != null
                    && FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + Session["pid"].ToString() + "'") > 0)
                {
                    // Each pass fetches one row. The loop stops with no number when the result is
                    // not exactly one row, and stops with this number when it is empty or not a
                    // DND number. Otherwise the DND row is marked Dialed and the query runs again.
                    // The loop moves on only if the stored query stops returning a row once it is
                    // marked Dialed.
                    bool numberFound = true;
                    while (true)
                    {
                        dtProgressivedialing = FunctionClassObj.GetData(Session["ProgressiveCallingQuery"].ToString());
                        if (dtProgressivedialing.Rows.Count != 1)
                        {
                            numberFound = false;
                            break;
                        }
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        lblCallBack.Text = Convert.ToString(Session["CallingQueryCondition"]);
                        if (string.IsNullOrEmpty(Phone_No.Text) || !FunctionClassObj.IsDNDNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            break;
                        }
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    }
                    // When no row is found, nothing further is set in this branch.
                    if (numberFound)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                        imgBtnSaveNext.Visible = true;
                        Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                        Call_Log_Attempt.Text = "1";
                    }
                }
                else if (Session["Phone_No"] == null && !CallBack())
                {
                    // Session lstCamapignId is placed inside IN (...), so it must hold a
                    // comma-separated list of campaign ids.
                    string query = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id " +
                        "WHERE isActive = 'True' AND Dialed = 'False' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Call_Again_Time IS NULL AND Campaign_Id IN (" + Session["lstCamapignId"] + ") ";
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                    {
                        query = query + " AND (IsDNC IS NULL OR IsDNC = 0) ";
                    }
                    string ipquery = "SELECT TOP 1 Customer_Id Master_Id,Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE " +
                    "Call_Again_Time IS NULL AND Campaign_Id IN (" + Session["lstCamapignId"] + ") AND (Valid_Up_To>=GETDATE() OR Valid_Up_To IS NULL)";

                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                    {
                        ipquery = ipquery + " AND Agent_Id = '" + lblagentName.Text + "'";
                    }

                    // Same DND-skipping loop as the batch branch. Each pass picks a record by call
                    // mode; a DND number is marked Dialed, the phone is cleared and the search
                    // repeats.
                    while (true)
                    {
                        if (lblCallMode.Text == "progressive")
                        {
                            // Progressive mode tries each disposition listed for the campaigns in
                            // turn and takes the first one that yields exactly one undialed
                            // record.
                            dt = FunctionClassObj.GetData("SELECT callstatus FROM Campaign_Disposition WHERE Campaign_Id IN (" + Session["lstCamapignId"] + ") ");
                            if (dt.Rows.Count > 0)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData(query + " AND Disposition = '" + dt.Rows[i][0].ToString() + "'" + orderBy);
                                    if (dtProgressivedialing.Rows.Count == 1)
                                    {
                                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                        break;
                                    }
                                }
                            }
                            // If no disposition matched, Dial_Option "Default" uses the IPCapture
                            // query. Any other option calls the NextPhoneNo procedure with the
                            // process and campaign ids.
                            if (string.IsNullOrEmpty(Phone_No.Text))
                            {
                                if (dtProcess.Rows[0]["Dial_Option"].ToString() == "Default")
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData(ipquery + orderBy);
                                }
                                else
                                {
                                    dtProgressivedialing = FunctionClassObj.GetData("NextPhoneNo " + lblprocessid.Text + "," + lblCampaignId.Text);
                                }
                                if (dtProgressivedialing.Rows.Count == 1)
                                {
                                    lblCallBack.Text = "";
                                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                    Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                }
                                else
                                {
                                    NoDialing();
                                }
                            }
                        }
                        else if (lblCallMode.Text == "dispositionwise")
                        {
                            // Disposition-wise dialing rebuilds the query without the Dialed and
                            // Call_Again_Time filters. It is limited to records whose disposition
                            // equals Session Disposition.
                            query = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id " +
                          "WHERE isActive = 'True' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Campaign_Id IN (" + Session["lstCamapignId"] + ") ";
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                            {
                                query = query + " AND (IsDNC IS NULL OR IsDNC = 0) ";
                            }
                            if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                            {
                                query = query + " AND Agent_Id = '" + lblagentName.Text + "'";
                            }
                            query = query + " AND Disposition = '" + Session["Disposition"].ToString() + "'";
                            // With Agent_Dialing "False", only undialed records qualify. Otherwise
                            // dialed ones are allowed and the search walks forward past Session
                            // LastSrNo, so LastSrNo 50 needs an SrNo above 50.
                            if (dtProcess.Rows[0]["Agent_Dialing"].ToString() == "False")
                            {
                                query = query + " AND Dialed = 'False'";
                            }
                            else if (Session["LastSrNo"] != null)
                            {
                                query = query + " AND SrNo > " + Session["LastSrNo"].ToString();
                            }
                            dtProgressivedialing = FunctionClassObj.GetData(query + orderBy);
                            if (dtProgressivedialing.Rows.Count == 1)
                            {
                                lblCallBack.Text = Session["Disposition"].ToString();
                                Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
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
                        // Leaves the loop when no number was found or when the number is not DND.
                        if (string.IsNullOrEmpty(Phone_No.Text) || !FunctionClassObj.IsDNDNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            break;
                        }
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        Phone_No.Text = string.Empty;
                    }
                    // The chosen record is marked Dialed, its attempt count is raised, the CRM is
                    // set to Outgoing and the call times are stamped.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text,FunctionClassObj.StringToInt(lblCampaignId.Text),"Out");
                    imgBtnSaveNext.Visible = true;
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    Call_Log_Attempt.Text = "1";
                }
                else
                {
                    // When a session phone exists or CallBack() returned true, the page keeps the
                    // record already held in the session.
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

                // Runs for every mode except new and editlog, after the record and campaign id are
                // settled.
                lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
                lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                // The campaign colour is looked up by campaign name and used as a hex colour, so
                // "FF0000" becomes "#FF0000" on all four panels.
                string s = FunctionClassObj.ExecuteScalarString("select Campaign_Color from Campaign_Master WHERE Campaign_Name='" + lblCampaignName.Text + "'"); 
                SoftwareBackColor1.Style.Add("background-color", "#" + s);
                SoftwareBackColor2.Style.Add("background-color", "#" + s);
                SoftwareBackColor3.Style.Add("background-color", "#" + s);
                SoftwareBackColor4.Style.Add("background-color", "#" + s);

                // The campaign's custom URL opens in a new window unless isOpenCustomizeURLOnly
                // returns true for the campaign. Its placeholders are ##AgentName##,
                // ##CustomerId##, ##PhoneNo##, ##DIDNo## and ##ExtensionNo##, spelled differently
                // from those in the DID URL.
                if (!isOpenCustomizeURLOnly(FunctionClassObj.StringToInt(lblCampaignId.Text)) && !string.IsNullOrEmpty(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text))))
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text)).Replace("##AgentName##", lblagentName.Text).Replace("##CustomerId##", Master_Id.Text).Replace("##PhoneNo##", Phone_No.Text).Replace("##DIDNo##", DID_No.Text).Replace("##ExtensionNo##", txtExtensionNo.Text) + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
                }
            }
            // The process script loads automatically only when that option is enabled and no DID
            // script has already filled the label.
            if (dtProcess.Rows[0]["Show_Process_Script_Automatic"].ToString() == "True" && string.IsNullOrEmpty(lblScriptText.Text))
            {
                lblScriptText.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master WHERE Script_Id = " + FunctionClassObj.StringToInt(dtProcess.Rows[0]["Script_Id"].ToString())));
                if (lblScriptText.Text != "")
                {
                    PanelScript.Visible = true;
                }
                else
                {
                    PanelScript.Visible = false;
                }
            }
            // ISNULL turns a missing Manual_Dialing value into 0, which hides the other-phone dial
            // controls.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Dialing,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            {
                lblSANOtherPhoneNo.Visible = txtSANOther_Phone_No.Visible = btnSANOther_Phone_No_Dial.Visible = true;
            }
            else
            {
                lblSANOtherPhoneNo.Visible = txtSANOther_Phone_No.Visible = btnSANOther_Phone_No_Dial.Visible = false;
            }

        }
        // Runs on every request, so the callback inputs follow the disposition chosen on postback.
        // The query returns the status's SetCallBackNotRequired, or 'True' when the status has no
        // row, and visibility is its negation. A status with False shows the inputs; an unknown
        // status hides them.
        if (Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_Callback"]))
        {
            Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = 
                Label10.Visible= Call_Again_PhoneNo.Visible = !Convert.ToBoolean(FunctionClassObj.ExecuteScalarString(
                "if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' ELSE SELECT 'True' SetCallBackNotRequired"));
        }
        else
        {
            Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible= Call_Again_PhoneNo.Visible = false;
        }
        // New-lead creation runs on any request opened with callmode=new while Master_Id is still
        // empty and a phone is entered. Once Master_Id is set it is kept in view state, and this
        // block stops running.
        if (Request.QueryString["callmode"] != null && Request.QueryString["callmode"].ToString() == "new"
            && string.IsNullOrEmpty(Master_Id.Text) && !string.IsNullOrEmpty(Phone_No.Text))
        {
            // When the process allows duplicate numbers, the lead is inserted at once. Otherwise
            // an existing record with the same trimmed phone is shown with a message instead of a
            // new insert.
            if (FunctionClassObj.ExecuteScalar("SELECT Duplicate_No_In_Process FROM PROCESS WHERE PID=" + lblprocessid.Text) > 0)
            {
                // SCOPE_IDENTITY returns the new master id. That id is then used for a mapping row
                // with File_Id 1 that is already marked Dialed, and the mapping's new id becomes
                // the serial number.
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call New Lead');SELECT SCOPE_IDENTITY()");
                lblSrNo.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Campaign_" + lblprocessid.Text + "_Mapping(Customer_Id,Campaign_Id,File_Id,Dialed) VALUES(" + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + ",1,'True');SELECT SCOPE_IDENTITY()");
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
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES('" + Phone_No.Text.Replace("'", "''") + "',GETDATE(),'Incoming Call New Lead');SELECT SCOPE_IDENTITY()");
                    lblSrNo.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Campaign_" + lblprocessid.Text + "_Mapping(Customer_Id,Campaign_Id,File_Id,Dialed) VALUES(" + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + ",1,'True');SELECT SCOPE_IDENTITY()");
                }
            }
        }
        #endregion
        #region sqlInitializing
        // Looks up the record when none is loaded yet but a phone is known: by Master_Id if
        // present, otherwise by phone.
        if (dtProcessMaster_Act.Rows.Count == 0 && !string.IsNullOrEmpty(Phone_No.Text))
        {
            if(!string.IsNullOrEmpty(Master_Id.Text))
            {
                sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'";
            }
            else
            {
                sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "'";
            }
            dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
            // If that finds nothing, the same query is widened with an OR for each field of type
            // 'Phone No'. Fields Alt_Phone and Office_Phone would add "OR Alt_Phone = 'x' OR
            // Office_Phone = 'x'". TOP 1 keeps only the first match.
            if (dtProcessMaster_Act.Rows.Count == 0)
            {
                dtAlternateFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Type = 'Phone No'");
                for (int i = 0; i < dtAlternateFields.Rows.Count; i++)
                {
                    sqlString = sqlString + " OR " + dtAlternateFields.Rows[i][0].ToString() + " = '" + Phone_No.Text.Replace("'", "''") + "'";
                }
                dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
            }
        }
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            // A found record sets the session and the controls to its normalized phone and master
            // id, on postbacks too.
            Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProcessMaster_Act.Rows[0]["Phone_No"].ToString());
            Session["Master_Id"] = Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
            if (!IsPostBack)
            {
                FunctionClassObj.SelectValue(ref SANBranch_Master, dtProcessMaster_Act.Rows[0]["Branch_Id"].ToString());
                // For manual dialing with Enable_Last_Campaign_Save on, the campaign switches to
                // the one in the record's latest log row, if that campaign still exists. This runs
                // after the lists and campaign name were set up for the earlier campaign id.
                if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]) && lblCallMode.Text == "manualdialing")
                {
                    string campId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + Master_Id.Text + "' ORDER BY Log_Id DESC");
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Id = '" + campId.ToString() + "'") > 0)
                    {
                        lblCampaignId.Text = campId.ToString();
                    }
                }
            }
        }
        // Reads the log row for Log_Id as parsed above. When no Log_Id parameter is given, this
        // table is replaced by the log trail below.
        dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + Log_Id + "' ");
        // The master and log field areas and the search fields are built on every request, not
        // only on first load.
        GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        GetTableFields("Process_Log", PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()), dtProcess.Rows[0]["Heading_Text_Align"].ToString());
        GetSearchFields(FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1","Order_No"), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
        // Without a Log_Id parameter, the grid lists the record's history from the GetLogTrail
        // procedure for this process, campaign and master id.
        if (Request.QueryString["Log_Id"] == null)
        {
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
        }
        Title = FunctionClassObj.SoftwareVersion() + " : Servicing Call : "+Convert.ToString(Session["CompanyName"]);
        // A number saved in lblPhoneNo at the start of a lookup is restored into the phone box in
        // normalized form, overriding the value the lookups set.
        if (!string.IsNullOrEmpty(lblPhoneNo.Text))
        {
            Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(lblPhoneNo.Text);
        }
        // The dialed-number label falls back to the final phone number when nothing else filled
        // it.
        if (string.IsNullOrEmpty(lblDialedPhone_No.Text))
        {
            lblDialedPhone_No.Text = Phone_No.Text;
        }
        #endregion
    }
}
