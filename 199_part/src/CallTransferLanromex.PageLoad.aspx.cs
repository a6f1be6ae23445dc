/*
 * Builds and refreshes the agent's call-handling screen on every request, first load and postbacks
 * alike. It fills the header labels from session and the query string, then resolves the
 * customer's phone number from one of several identifiers. It loads the process and campaign
 * settings into dtProcess, and on first load binds the drop-downs and picks a call mode that
 * decides how a record is chosen, claimed and reported through UpdateCRMState. After that it
 * locates the master row, builds the dynamic master and log panels with GetTableFields and
 * GetPrePopulateData, and binds the call-trail grid. Session keys such as SrNo, LastSrNo, Phone_No
 * and Master_Id carry the current record between successive loads, and ViewState caches the
 * field-definition tables across postbacks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public partial class CallTransferLanromex : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs on every request. Most one-time work sits behind IsPostBack or behind "label is still
    /// empty" checks, so values set on the first load survive later postbacks through view state
    /// instead of being reloaded.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resets the error panel each request, so an error shown on a previous postback disappears
        // unless a check below raises it again.
        ShowError.Visible = false;
        ErrorMessage.Text = String.Empty;
        // Local alias so the enable flags below can be set in one chained assignment.
        Button bSave = imgBtnSave;

        Button bNext = imgBtnNext;
        // All three buttons start enabled on each request. The preview branch later disables Save,
        // so this line is only a per-request default.
        imgBtnSaveNext.Enabled = bSave.Enabled = bNext.Enabled = true;

        // Each header label is copied from session only while still blank. On a postback the label
        // already holds its first-load value from view state, so a changed session value does not
        // replace it.
        if (Session["Start_Time"] != null && lblstartTime.Text == "")
            lblstartTime.Text = Session["Start_Time"].ToString();

        if (Session["Pick_Time"] != null && lblPickTime.Text == "")
            lblPickTime.Text = Session["Pick_Time"].ToString();

        if (Session["Agent_Name"] != null && lblagentName.Text == "")
            lblagentName.Text = Session["Agent_Name"].ToString();

        // The extension number must be in place before the incoming-call, DID and transfer queries
        // below, which match on txtExtensionNo.
        if (Session["Extention_No"] != null && txtExtensionNo.Text == "")
            txtExtensionNo.Text = Convert.ToString(Session["Extention_No"]);

        // A Campaign_Id in the query string wins over the session value. It is passed through
        // StringToInt so the label holds a numeric string that later queries splice in unquoted.
        if (!(String.IsNullOrEmpty(Convert.ToString(Request.QueryString["Campaign_Id"]))) && lblCampaignId.Text == "")
            lblCampaignId.Text = FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["Campaign_Id"])).ToString();
        else if (Session["CampaignId"] != null && lblCampaignId.Text == "")
            lblCampaignId.Text = Session["CampaignId"].ToString();

        // The process id is spliced into table names such as Process_<pid>_Master and
        // Campaign_<pid>_Mapping, so it must be set before any lookup below.
        if (Session["pid"] != null && lblprocessid.Text == "")
            lblprocessid.Text = Session["pid"].ToString();

        // "0" counts as unset here as well as blank, so a zero serial number is replaced from
        // session.
        if (Session["SrNo"] != null && (lblSrNo.Text == "" || lblSrNo.Text == "0"))
            lblSrNo.Text = Session["SrNo"].ToString();

        // Four lookups resolve the phone number in turn: ClientId, then SrNo, then MasterId, then
        // the raw Caller_Id. Every block after this one runs only while Phone_No is still empty,
        // so the first source that yields a number wins.
        if (Request.QueryString["ClientId"] != null)
        {
            // Saves whatever number was already in the box before it is overwritten. At the end of
            // the method a non-empty saved value is normalised and written back into Phone_No.
            lblPhoneNo.Text = Phone_No.Text;

            // Single quotes in ClientId are doubled so the value stays inside its quoted SQL
            // literal.
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Client_Id = '" + Convert.ToString(Request.QueryString["ClientId"]).Replace("'", "''") + "'");
            // One chained assignment puts the found number in session, the dialed label and the
            // text box.
            if (dtProcessMaster_Act.Rows.Count > 0)
                Session["Phone_No"] = lblDialedPhone_No.Text = Phone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();

            // A Caller_Id replaces only the dialed label, using its encrypted form, while Phone_No
            // keeps the master row's number.
            if (Request.QueryString["Caller_Id"] != null)
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }

        // A missing SrNo is treated as "0", so this branch runs only for a positive serial number
        // and only while no phone number is known yet.
        if (string.IsNullOrEmpty(Phone_No.Text) && FunctionClassObj.StringToInt(Request.QueryString["SrNo"] == null ? "0" : Convert.ToString(Request.QueryString["SrNo"])) > 0)
        {
            lblPhoneNo.Text = Phone_No.Text;

            // The join with the campaign mapping also brings back Campaign_Id, which is used to
            // switch campaigns below.
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT t1.*,t2.Campaign_Id FROM Process_" + lblprocessid.Text + "_Master t1,Campaign_" + lblprocessid.Text + "_Mapping t2 WHERE t1.Master_Id = t2.Customer_Id AND SrNo = " + FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()));
            // Sets session, text box and dialed label together, as in the ClientId path.
            if (dtProcessMaster_Act.Rows.Count > 0)
                Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();

            // Phone_No was empty on entry and is set only from the query row. A non-empty value
            // here therefore means a row exists, which makes reading Rows[0] for Campaign_Id
            // valid.
            if (!String.IsNullOrEmpty(Phone_No.Text))
            {
                // The serial number is stored in both session and label so the next load and the
                // save code see the same record.
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString()).ToString();
                lblCampaignId.Text = dtProcessMaster_Act.Rows[0]["Campaign_Id"].ToString();
            }

            if (Request.QueryString["Caller_Id"] != null)
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }

        // MasterId lookup, tried only while no number is known and only for a positive id.
        if (string.IsNullOrEmpty(Phone_No.Text) && Request.QueryString["MasterId"] != null && FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) > 0)
        {
            lblPhoneNo.Text = Phone_No.Text;

            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Convert.ToString(Request.QueryString["MasterId"]).Replace("'", "''") + "'");
            if (dtProcessMaster_Act.Rows.Count > 0)
                Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();

            if (Request.QueryString["Caller_Id"] != null)
                lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }

        // Last fallback: with no record found, the encrypted caller id itself becomes the phone
        // number.
        if (string.IsNullOrEmpty(Phone_No.Text) && Request.QueryString["Caller_Id"] != null)
        {
            lblPhoneNo.Text = Phone_No.Text;
            Session["Phone_No"] = Phone_No.Text = lblDialedPhone_No.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString().Trim());
        }

        // Log_Id is -1 when absent. A positive id means an existing log row is being worked on:
        // the dial button is hidden and the id is kept in session.
        Log_Id = Request.QueryString["Log_Id"] != null ? FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) : -1;
        if (Log_Id > 0)
        {
            DialPhone_No.Visible = false;
            Session["LogId"] = Log_Id;
        }

        // Process and campaign settings load only when a campaign id is known. The single row in
        // dtProcess is read by column name throughout the rest of the method.
        if (!(String.IsNullOrEmpty(lblCampaignId.Text)))
        {
            dtProcess = FunctionClassObj.GetData("SELECT Process_Name,Script_Id,Agent_Mapping,Enable_CallStatus,Font_Size,no_of_master_column,no_of_log_column,Enable_CallStatus,Callback_AgentMapping,Callback_FromAnyCampaign,Agent_Dialing,Disposition_Script,Save_Script,Dial_Randomly,Edit_PhoneNo,Dial_Option,Enable_Last_Campaign_Save,Auto_Save,Auto_Save_Time_Interval,Default_Disposition,Allow_Set_Callback,Enable_Attachment_Master,Save_URL,Hide_Phone_No,Allow_Set_DNC,Show_Process_Script_Automatic,Heading_Text_Align FROM Process JOIN Campaign_Master on Process.pid = Campaign_Master.Process_Id WHERE Process.Pid = " + lblprocessid.Text + " AND Campaign_Id = " + lblCampaignId.Text);
            // Campaign-level dial permission, converted to a boolean. It decides the dial button's
            // visibility below.
            Enable_Dial = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("Select Enable_Dial From Campaign_Master Where Process_Id=" + lblprocessid.Text + " AND Campaign_Id =" + lblCampaignId.Text));
            // No joined process/campaign row means the settings columns cannot be read, so the
            // method stops after showing the error.
            if (dtProcess.Rows.Count == 0)
            {
                ShowError.Visible = true;
                ErrorMessage.Text = "Process Not Found !! ";
                return;
            }

            // Hide_Phone_No hides both the number box and its caption, and also ticks the
            // Hide_Phone_No checkbox so the setting is posted back.
            Phone_No.Visible = Phone_No_Lable.Visible = !Convert.ToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString());
            IsDoNotCall.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_DNC"].ToString());
            Hide_Phone_No.Checked = Convert.ToBoolean(dtProcess.Rows[0]["Hide_Phone_No"].ToString());
            Save_Url.Text = dtProcess.Rows[0]["Save_URL"].ToString();
            DialPhone_No.Visible = Enable_Dial;
            lnkAttachements.Visible = Convert.ToBoolean(dtProcess.Rows[0]["Enable_Attachment_Master"].ToString());
            // With random dialing on, every selection query below appends this ORDER BY: fewest
            // attempts first, then random order through NewID(). Otherwise orderBy is left as it
            // stands.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Dial_Randomly"].ToString()))
                orderBy = " ORDER BY No_Of_Attempts,NewID() ";

            // Edit_PhoneNo sets whether the agent may edit the number. The "new" call mode later
            // makes the box editable regardless.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Edit_PhoneNo"].ToString()))
            {
                Phone_No.ReadOnly = false;
            }
            else
            {
                Phone_No.ReadOnly = true;
            }
        }

        // Repeats the existence check for the case where no campaign id was known and dtProcess
        // was not reloaded above.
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

        // Master field definitions (only Agent_Visible = 1, ordered by Order_No) are fetched once
        // and cached in ViewState, so postbacks reuse them without a query.
        if (ViewState["dtProcessMaster"] != null)
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        else
            ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");

        // Log field definitions are cached the same way, with every field included.
        if (ViewState["dtProcessLog"] != null)
            dtProcessLog = (DataTable)ViewState["dtProcessLog"];
        else
            ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");

        {
            // Everything in this block runs only on the first load. It binds lists, applies
            // settings and chooses and claims the record for the call mode.
            if (!IsPostBack)
            {
                // The city list is filtered by the state list's current selection, so the states
                // must be bound first. On first load that is the state list's initial item.
                FunctionClassObj.BindDropDown(ref ddlDealerSearchStateMaster, "SELECT DISTINCT State,State FROM Process_164_Master WHERE State IS NOT NULL ORDER BY 1");
                FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + ddlDealerSearchStateMaster.SelectedValue + "' ORDER BY 1");
                FunctionClassObj.BindDropDown(ref SANBranch_Master, "SELECT Branch_Id,Branch_Name FROM Branch_Master Order By Branch_Name");
                // Gives the branch list's first item the value "0", so posting that entry yields a
                // numeric branch id.
                SANBranch_Master.Items[0].Value = "0";

                // Process-configured client script is attached to the disposition change and to
                // both save buttons. Empty settings attach nothing.
                if (dtProcess.Rows[0]["Disposition_Script"].ToString() != string.Empty)
                    ddlCallStatus.Attributes.Add("onchange", dtProcess.Rows[0]["Disposition_Script"].ToString());
                if (!string.IsNullOrEmpty(dtProcess.Rows[0]["Save_Script"].ToString()))
                {
                    imgBtnSave.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
                    imgBtnSaveNext.Attributes.Add("onclick", dtProcess.Rows[0]["Save_Script"].ToString());
                }

                // The SMS button appears only when the process has an authentication string
                // configured.
                if (String.IsNullOrEmpty(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = " + lblprocessid.Text)))
                    ImgBtnSMS.Visible = false;
                else
                    ImgBtnSMS.Visible = true;

                // To Check the Account is Active or not
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Account_Id) FROM Email_Accounts WHERE isDefault = 1 AND Process_Id = " + lblprocessid.Text) > 0)
                    ImgBtnEMail.Visible = true;
                else
                    ImgBtnEMail.Visible = false;

                // This reads the process id from Session["Pid"], a different key spelling from the
                // "pid" used above. The stored colour code gets a "#" prefix before it is applied
                // to the three panels.
                string SoftwarecolorCode = FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                SoftwareBackColor2.Style.Add("background", "#" + SoftwarecolorCode);
                SoftwareBackColor3.Style.Add("background", "#" + SoftwarecolorCode);
                SoftwareBackColor4.Style.Add("background", "#" + SoftwarecolorCode);

                // Only agent-selectable statuses are listed, and the process default disposition
                // is preselected.
                FunctionClassObj.BindDropDown(ref ddlCallStatus, "SELECT Call_Status,Call_Status callstatus FROM CallStatus WHERE Agent_Selectable = 1 AND pid = " + lblprocessid.Text + " ORDER BY Call_Status");
                FunctionClassObj.SelectValue(ref ddlCallStatus, dtProcess.Rows[0]["Default_Disposition"].ToString());
                // With Auto_Save on, the first list item is replaced by an "AutoSave" entry, so
                // that entry heads the list.
                if (Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]))
                {
                    ddlCallStatus.Items.RemoveAt(0);
                    ddlCallStatus.Items.Insert(0, new ListItem("AutoSave", "AutoSave"));
                }

                // External Link
                FunctionClassObj.BindDropDown(ref ddlExternalLink, "SELECT Link_Url,Link_Desc FROM External_Link WHERE Pid =" + lblprocessid.Text);
                // Campaign-transfer targets exclude the current campaign and campaigns whose
                // Status is not 'True'.
                FunctionClassObj.BindDropDown(ref ddlNewCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + lblprocessid.Text + " AND Campaign_Id <> " + lblCampaignId.Text + " AND Status ='True' ORDER BY Campaign_Name");
                // Agents with pid 0 are offered alongside the agents of this process.
                FunctionClassObj.BindDropDown(ref Allow_Agent_Transfer, "SELECT Agent_Name AgentName,Agent_Name FROM Admin_Agent_Master WHERE Pid = 0 OR pid = " + lblprocessid.Text + " ORDER BY Agent_Name");

                // Call-transfer targets are extensions mapped through Extention_ACD to any
                // campaign of this process, excluding the agent's own extension.
                FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + txtExtensionNo.Text.Replace("'", "''") + "' ORDER BY Agent_Name");

                // Each transfer control and its caption share one visibility flag, read from the
                // process or campaign row.
                Allow_Agent_Transfer.Visible = lblAgentTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Agent_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
                Call_Transfer.Visible = ImgBtnCallTransfer.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Call_Transfer FROM Process WHERE pId = " + lblprocessid.Text));
                ddlNewCampaign.Visible = Label4.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Allow_Camp_Transfer FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text));

                // To identify whether it is incoming or outgoing call
                if (Request.QueryString["callmode"] != null)
                    lblCallMode.Text = Request.QueryString["callmode"].ToString();
                else if (Convert.ToString(Session["Disposition"]) == "Fresh Call")
                    lblCallMode.Text = "Fresh Call";
                else if (Session["Disposition"] != null)
                    lblCallMode.Text = "dispositionwise";
                else
                    lblCallMode.Text = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower();

                // The mode comes from the query string's callmode, then from the session
                // disposition ("Fresh Call" itself, or "dispositionwise" for any other value),
                // else from the campaign's lower-cased Dial_Mode. Comparisons below are
                // case-sensitive except for dialerincoming.
                if (lblCallMode.Text == "new")
                {
                    // In "new" mode the agent types the number, so the box becomes editable even
                    // when Edit_PhoneNo is off.
                    Phone_No.ReadOnly = false;
                }
                else if (lblCallMode.Text == "editlog")
                {
                    // Edit mode reloads the saved disposition and campaign of the log row named by
                    // Log_Id.
                    ddlCallStatus.SelectedValue = FunctionClassObj.ExecuteScalarString("SELECT CallStatus FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()));
                    lblCampaignId.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = " + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()));
                }
                else if (lblCallMode.Text == "previewdialing")
                {
                    // Stores the current serial number as LastSrNo. A later "preview" load then
                    // offers only records with a higher SrNo.
                    Session["LastSrNo"] = lblSrNo.Text;

                    imgBtnNext.Visible = imgBtnSaveNext.Visible = false;

                    // Start and pick times are set to the same moment, in both session and labels.
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
                    imgBtnSave.Text = "Save";

                    // The attempt counter shown to the agent starts at 1 for this call.
                    Call_Log_Attempt.Text = "1";
                }
                else if (lblCallMode.Text == "alternateno")
                {
                    // The unique call id is a local timestamp made of date, time and four
                    // fractional-second digits, joined by hyphens.
                    lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                    // An Alternateno parameter is normalised to a phone string. Without it the
                    // main number is dialed.
                    lblDialedPhone_No.Text = Request.QueryString["Alternateno"] == null ? Phone_No.Text : FunctionClassObj.StringToStrPhoneNo(Request.QueryString["Alternateno"].ToString().Trim());

                    // The CRM is notified of the manual dial only when the number is not on the
                    // process's DNC list.
                    if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual",lblDialedPhone_No.Text, lblUniqueId.Text);
                    }

                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
                    // Visible=1 shows Save-and-Next only; Visible=2 also shows Next.
                    if (Request.QueryString["Visible"].ToString() == "1")
                    {
                        imgBtnSaveNext.Visible = true;
                    }
                    else if (Request.QueryString["Visible"].ToString() == "2")
                        imgBtnNext.Visible = imgBtnSaveNext.Visible = true;

                    // The attempt count continues from the caller's count: CallLogAttempt=2 shows
                    // "3". Without the parameter it starts at "1".
                    if (Request.QueryString["CallLogAttempt"] != null)
                        Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Request.QueryString["CallLogAttempt"].ToString()) + 1);
                    else
                        Call_Log_Attempt.Text = "1";
                }
                else if (lblCallMode.Text == "incomingcall")
                {
                    // For predictive campaigns an incoming call also offers Save-and-Next.
                    if(FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                        imgBtnSaveNext.Visible = true;

                    // An extension listed in Admin_Extention_Master with a positive SrNo, or one
                    // containing "IPHONE_", marks the call as dialer-incoming, and session
                    // remembers it.
                    if (FunctionClassObj.ExecuteScalar("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'") > 0 || txtExtensionNo.Text.Contains("IPHONE_"))
                    {
                        Session["dialerincoming"] = "dialerincoming";
                        lblCallBack.Text = "Dialer Incoming";
                    }
                    else
                        lblCallBack.Text = "Incoming";

                    // An incoming call always starts at attempt 1.
                    Call_Log_Attempt.Text = "1"; 

                    // Fetches the DID configuration tied to this extension, including its script,
                    // SMS/e-mail details and optional custom URL.
                    DataTable dtDID = FunctionClassObj.GetData("SELECT DID_Master.DID_No,Script,Template_Id,Mobile_No,Email_Id,Account_Id,EmailTemplate_Id,DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (dtDID.Rows.Count > 0)
                    {
                        // When a custom URL is enabled, ##Phone_No##, ##Agent_Name## and
                        // ##Extension_No## are substituted and the page opens it in a new window.
                        // For example, "...?p=##Phone_No##" with phone 98765 becomes
                        // "...?p=98765". Quotes are stripped from the phone and extension so they
                        // cannot end the script string.
                        if (dtDID.Rows[0]["isCustomizeURL"].ToString() == "True" && !string.IsNullOrEmpty(dtDID.Rows[0]["DID_Customize_URL"].ToString()))
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('" + dtDID.Rows[0]["DID_Customize_URL"].ToString().Replace("##Phone_No##", Phone_No.Text.Replace("'", "").Trim()).Replace("##Agent_Name##", lblagentName.Text).Replace("##Extension_No##", txtExtensionNo.Text.Replace("'", "").Trim()) + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);

                        // The DID's e-mail, SMS and template settings are kept in labels for the
                        // message buttons to use later.
                        lblEmail_Id.Text = dtDID.Rows[0]["Email_Id"].ToString();
                        lblAccount_Id.Text = dtDID.Rows[0]["Account_Id"].ToString();
                        lblEmailTemplate_Id.Text = dtDID.Rows[0]["EmailTemplate_Id"].ToString();
                        DID_No.Text = dtDID.Rows[0]["DID_No"].ToString();
                        DIDTemplate_Id.Text = dtDID.Rows[0]["Template_Id"].ToString();
                        lblDIDMobile_No.Text = dtDID.Rows[0]["Mobile_No"].ToString();
                    }
                    else
                        DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                }
                else if (lblCallMode.Text.ToLower() == "dialerincoming")
                {
                    // Unlike the other modes, this comparison ignores case.
                    lblCallBack.Text = "Dialer Incoming";
                }
                else if (lblCallMode.Text == "manualdialing")
                {
                    // Manual dial: a new call id is made, then a non-DNC number is reported to the
                    // CRM, its mapping row gets one more attempt and the counter shows 1. A DNC
                    // number skips all three steps.
                    lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                    if (!FunctionClassObj.IsDNCNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual", Phone_No.Text, lblUniqueId.Text);

                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                        Call_Log_Attempt.Text = "1";
                    }

                    // Call timing starts now, whether or not the number was on the DNC list.
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();

                    if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                        imgBtnSaveNext.Visible = true;
                }
                else if (lblCallMode.Text == "callbackdialing")
                {
                    // A callback being dialed is cleared from the mapping row: it is marked
                    // dialed, its callback time and phone are removed and the dial time is
                    // stamped. This uses the session's Pid and SrNo.
                    if (Session["SrNo"] != null)
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Callback_Last_DialTime = GETDATE() WHERE SrNo = " + Session["SrNo"].ToString());

                    lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                    // A callback may name its own number in session. A blank value falls back to
                    // the record's main number.
                    string dialPhoneNo = Session["CallBackPhoneNo"].ToString();
                    if (String.IsNullOrEmpty(dialPhoneNo))
                        dialPhoneNo = Phone_No.Text;

                    // As in manual dialing, the CRM update and attempt increment happen only for a
                    // non-DNC number.
                    if (!FunctionClassObj.IsDNCNumber(dialPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        UpdateCRMState("Manual", dialPhoneNo, lblUniqueId.Text);

                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                        Call_Log_Attempt.Text = "1";
                    }

                    // The callback label shows its type (from Session["CallAgainType"]) followed
                    // by " Call Back ", and the scheduled time comes from the session key as
                    // named.
                    lblCallBack.Text = Session["CallAgainType"].ToString() + " Call Back ";
                    lblCallBackTime.Text = Convert.ToString(Session["CallBack8Time"]);
                    lblCall_Again_Type.Text = Session["CallAgainType"].ToString();
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();

                    if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                        imgBtnSaveNext.Visible = true;
                }
                else if (lblCallMode.Text == "Fresh Call")
                {
                    // Fresh Call picks one record with no pending callback from the IPCapture<pid>
                    // indexed view. NOEXPAND makes SQL Server read the view's own index.
                    string sqlcommand = "SELECT TOP 1 Customer_Id Master_Id,Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE Call_Again_Time IS NULL AND Campaign_Id = " + lblCampaignId.Text;
                    // With Agent_Mapping on, only records assigned to this agent are eligible.
                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                        sqlcommand += " AND Agent_Id = '" + lblagentName.Text + "'";

                    dtProgressivedialing = FunctionClassObj.GetData(sqlcommand + orderBy);
                    // Exactly one row means a record was found. It is claimed at once: marked
                    // dialed, attempts incremented and reported to the CRM as Outgoing. No row
                    // leads to NoDialing().
                    if (dtProgressivedialing.Rows.Count == 1)
                    {
                        lblCallBack.Text = "Fresh Call";
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + lblSrNo.Text);
                        UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text);
                        imgBtnSaveNext.Visible = true;
                        Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
                        Call_Log_Attempt.Text = "1";
                    }
                    else
                        NoDialing();
                }
                else if (lblCallMode.Text == "preview")
                {
                    // Preview candidates must be undialed, in an active file, free of both DNC
                    // flags and without a pending callback.
                    string sqlcommand = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id  WHERE isActive = 'True' AND Dialed = 'False' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Call_Again_Time IS NULL AND Campaign_Id = " + lblCampaignId.Text;
                    // The extra IsDNC filter applies only when the process allows agents to set
                    // DNC.
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                        sqlcommand += " AND (IsDNC IS NULL OR IsDNC = 0) ";

                    // For Retry
                    string sqlcommand_retry = "SELECT TOP 1 Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE Call_Again_Time IS NULL AND Campaign_Id = " + lblCampaignId.Text;
                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                        sqlcommand_retry += " AND Agent_Id = '" + lblagentName.Text + "'";

                    lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                    // Restricting to SrNo above LastSrNo makes successive previews walk forward
                    // through the list instead of repeating a record.
                    if(Session["LastSrNo"] != null)
                        sqlcommand += " AND SrNo > " + Session["LastSrNo"].ToString();
                    
                    dtProgressivedialing = FunctionClassObj.GetData(sqlcommand + orderBy);
                    // A preview shows the record without dialing. The CRM goes Idle, Save is
                    // disabled, the attempt counter shows 0 and Next/Save-and-Next are offered.
                    // The record is not marked dialed.
                    if (dtProgressivedialing.Rows.Count == 1)
                    {
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                        Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        Session["LastSrNo"] = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "DisableRightClick();", true);

                        UpdateCRMState("Idle");
                        imgBtnNext.Visible = imgBtnSaveNext.Visible = true;
                        imgBtnSave.Enabled = false;

                        Call_Log_Attempt.Text = "0";
                    }
                    else
                        NoDialing();
                }
                else if (!CallBack())
                {
                    // Session["lstCamapignId"] is spliced into an IN list, so it must hold
                    // comma-separated campaign ids.
                    string sqlcommand = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id  WHERE isActive = 'True' AND Dialed = 'False' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Call_Again_Time IS NULL AND Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") ";
                    

                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                        sqlcommand += " AND (IsDNC IS NULL OR IsDNC = 0) ";

                    // For Retry
                    string sqlcommand_retry = "SELECT TOP 1 Customer_Id Master_Id,Phone_No,Call_Again_Time,SrNo FROM IPCapture" + lblprocessid.Text + " WITH (NOEXPAND) WHERE Call_Again_Time IS NULL AND Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") ";
                    if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                        sqlcommand_retry += " AND Agent_Id = '" + lblagentName.Text + "'";

                    // The call id is created before the loop and reported to the CRM once a record
                    // is claimed.
                    lblUniqueId.Text = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");

                    // The loop repeats selection until it finds a number that is not on the DND
                    // list, or no number at all. Each DND record is marked dialed with one more
                    // attempt and Phone_No is cleared, so the next pass chooses another record.
                    while (true)
                    {
                        // Call back is not found try to get call alter to folle campaign and its disposition order

                        if (lblCallMode.Text == "progressive")
                        {
                            // Progressive mode tries the campaign dispositions in the order
                            // returned. The first disposition that yields a record wins, and the
                            // break leaves only the for loop.
                            DataTable dtDisposition = FunctionClassObj.GetData("SELECT callstatus FROM Campaign_Disposition WHERE Campaign_Id IN ("+ Convert.ToString(Session["lstCamapignId"]) + ")");
                            if (dtDisposition.Rows.Count > 0)
                            {
                                for (int i = 0; i < dtDisposition.Rows.Count; i++)
                                {
                                    // The base query keeps Dialed = 'False', so a record marked at
                                    // the loop's end is not picked again on the next pass.
                                    dtProgressivedialing = FunctionClassObj.GetData(sqlcommand + " AND Disposition = '" + dtDisposition.Rows[i][0].ToString() + "'" + orderBy);
                                    if (dtProgressivedialing.Rows.Count == 1)
                                    {
                                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                        Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                        break;
                                    }
                                }
                            }

                            // When no disposition matched, Dial_Option "Default" uses the plain
                            // query. Any other option calls the NextPhoneNo procedure with the
                            // process and campaign ids.
                            if (String.IsNullOrEmpty(Phone_No.Text))
                            {
                                if (dtProcess.Rows[0]["Dial_Option"].ToString() == "Default")
                                    dtProgressivedialing = FunctionClassObj.GetData(sqlcommand + orderBy);
                                else
                                    dtProgressivedialing = FunctionClassObj.GetData("NextPhoneNo " + lblprocessid.Text + "," + lblCampaignId.Text);

                                if (dtProgressivedialing.Rows.Count == 1)
                                {
                                    lblCallBack.Text = "";
                                    Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                    Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                    Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                }
                                else
                                    NoDialing();
                            }
                        }
                        else if (lblCallMode.Text == "dispositionwise")
                        {
                            // Disposition-wise mode rebuilds the query without the Dialed and
                            // Call_Again_Time filters. It then narrows by DNC, by agent and by the
                            // disposition held in session.
                            sqlcommand = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,SrNo FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id  WHERE isActive = 'True' AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC IS NULL OR SAN_DNC = 0) AND Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") ";
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + Session["Pid"].ToString()) == 1)
                                sqlcommand += " AND (IsDNC IS NULL OR IsDNC = 0) ";

                            if (dtProcess.Rows[0]["Agent_Mapping"].ToString() == "True")
                                sqlcommand += " AND Agent_Id = '" + lblagentName.Text + "'";

                            sqlcommand += " AND Disposition = '" + Session["Disposition"].ToString() + "'";

                            // With Agent_Dialing off, only undialed records qualify. With it on,
                            // previously dialed records may return, and LastSrNo moves the search
                            // forward each time.
                            if (dtProcess.Rows[0]["Agent_Dialing"].ToString() == "False")
                                sqlcommand += " AND Dialed = 'False'";
                            else if (Session["LastSrNo"] != null)
                                sqlcommand += " AND SrNo > " + Session["LastSrNo"].ToString();


                            dtProgressivedialing = FunctionClassObj.GetData(sqlcommand + orderBy);
                            if (dtProgressivedialing.Rows.Count == 1)
                            {
                                lblCallBack.Text = Session["Disposition"].ToString();
                                Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                                Session["Phone_No"] = Phone_No.Text = dtProgressivedialing.Rows[0]["Phone_No"].ToString();
                                Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                                // Advancing LastSrNo means the next disposition-wise load, or the
                                // next loop pass after a DND hit, starts beyond this record.
                                Session["LastSrNo"] = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                            }
                            else
                                NoDialing();
                        }
                        else
                            NoDialing();

                        // The loop ends when nothing was found or when the found number is not on
                        // the process's DND list.
                        if (String.IsNullOrEmpty(Phone_No.Text) || !FunctionClassObj.IsDNDNumber(Phone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                            break;
                        // A DND record is consumed without being called, so later selections skip
                        // it.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        Phone_No.Text = String.Empty;
                    }

                    // Claims the chosen record: marks it dialed, increments its attempts, reports
                    // an Outgoing call to the CRM, shows Save-and-Next and starts the call timing.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text);
                    imgBtnSaveNext.Visible = true;
                    Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString();
                    Call_Log_Attempt.Text = "1";
                }

                // Read after the mode handling, because edit mode can change lblCampaignId.
                lblCampaignName.Text = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
            }


            // Callback inputs show only when the process allows callbacks and the selected
            // disposition does not set SetCallBackNotRequired. A disposition missing from
            // CallStatus yields 'True', which hides them. For example, a status stored with
            // SetCallBackNotRequired = 0 shows the date, hour, minute and phone fields.
            if (Convert.ToBoolean(dtProcess.Rows[0]["Allow_Set_Callback"]))
            {
                Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible = Call_Again_PhoneNo.Visible = !Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' ELSE SELECT 'True' SetCallBackNotRequired"));
                // Preselects the transfer extension remembered in session, if it is in the list.
                FunctionClassObj.SelectValue(ref Call_Transfer, Convert.ToString(Session["Dialed_Extension_No"]));
            }
            else
            {
                Label2.Visible = txtCallBackDate.Visible = callbacktimeHr.Visible = callbacktimeMm.Visible = Label10.Visible = Call_Again_PhoneNo.Visible = false;
            }

            // When no master row is known yet but a number is, the row is found by Master_Id if
            // one is set, otherwise by Phone_No.
            if (dtProcessMaster_Act.Rows.Count == 0 && !string.IsNullOrEmpty(Phone_No.Text))
            {
                if (!string.IsNullOrEmpty(Master_Id.Text))
                    sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "'";
                else
                    sqlString = "SELECT TOP 1 * FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "'";

                dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);

                // If that fails, every field of type 'Phone No' is ORed into the same query. For
                // fields Alt_Phone and Office_Phone the query ends "... = 'x' OR Alt_Phone = 'x'
                // OR Office_Phone = 'x'", and TOP 1 keeps the first match.
                if (dtProcessMaster_Act.Rows.Count == 0)
                {
                    dtAlternateFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Type = 'Phone No'");
                    for (int i = 0; i < dtAlternateFields.Rows.Count; i++)
                        sqlString += " OR " + dtAlternateFields.Rows[i][0].ToString() + " = '" + Phone_No.Text.Replace("'", "''") + "'";

                    dtProcessMaster_Act = FunctionClassObj.GetData(sqlString);
                }
            }

            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                // The master row's number is normalised through StringToStrPhoneNo, and both
                // number and Master_Id are stored in session for the save code.
                Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProcessMaster_Act.Rows[0]["Phone_No"].ToString());
                Session["Master_Id"] = Master_Id.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();

                if (!IsPostBack)
                {
                    // The customer's branch is preselected only on first load, so the agent's
                    // later change survives postbacks.
                    FunctionClassObj.SelectValue(ref SANBranch_Master, dtProcessMaster_Act.Rows[0]["Branch_Id"].ToString());

                    // For manual dials with Enable_Last_Campaign_Save on, the page switches to the
                    // campaign of the customer's latest log entry, provided that campaign still
                    // exists.
                    if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]) && lblCallMode.Text == "manualdialing")
                    {
                        string LastDialCampaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + Master_Id.Text.Replace("'", "''") + "' ORDER BY Log_Id DESC");
                        if (FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Campaign_Id = '" + LastDialCampaignId.ToString().Replace("'", "''") + "'") > 0)
                            lblCampaignId.Text = LastDialCampaignId.ToString();
                    }
                }
            }

            // Log_Id is -1 when absent. This result feeds the grid in edit mode and is replaced by
            // the call trail when there is no Log_Id in the query string.
            dtProcessLogTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + Log_Id + "' ");

            // The dynamic master and log panels are built on every request, postbacks included,
            // because controls added in code must be recreated for their posted values to be
            // restored.
            GetTableFields("Process_Master", PlaceHolder_Master, dtProcessMaster, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()),dtProcess.Rows[0]["Heading_Text_Align"].ToString());
            GetTableFields("Process_Log", PlaceHolder_Log, dtProcessLog, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), Convert.ToBoolean(dtProcess.Rows[0]["Enable_CallStatus"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()),dtProcess.Rows[0]["Heading_Text_Align"].ToString());
            // Fills the generated controls from the master row found above. An empty table is
            // passed when no row was found.
            GetPrePopulateData(dtProcessMaster_Act);
            // The search panel gets only master fields with Allow_Filter = 1, ordered by Order_No.
            GetSearchFields(FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1", "Order_No"), FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));


            // The call trail is shown only when no existing log row is being edited.
            if (Request.QueryString["Log_Id"] == null)
            {
                // Campaign settings give the row limit (column 0), whether other campaigns' calls
                // count (column 1) and whether only active files count (column 2).
                DataTable dtCallLogCount = FunctionClassObj.GetData("SELECT Call_Log_Count,Call_Log_Any_Campaign,Call_Log_Active_File FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text));
                string sqlStringFiles = " Row_Number() OVER (ORDER BY Log_Id) AS CallNo,Log_Id,Campaign_Name Campaign,File_Name [FileName],Agent_Name,CONVERT(Varchar,Start_Time,13) Start_Time,CONVERT(varchar,Pick_Time,13) Pick_Time,CONVERT(Varchar,End_Time,13) End_Time,CallType,CallStatus CallDisposition";

                // Log fields flagged Show_In_CallTrail are added as extra grid columns.
                for (int i = 0; i < dtProcessLog.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(dtProcessLog.Rows[i]["Show_In_CallTrail"].ToString()))
                        sqlStringFiles += "," + dtProcessLog.Rows[i]["Field_Name"].ToString();
                }
                // Example: limit 5, Call_Log_Any_Campaign False and Call_Log_Active_File True
                // gives "TOP 5 ... AND t3.IsActive = 1 AND t1.Campaign_Id = <current>". CallNo
                // DESC lists the newest call first.
                dtProcessLogTemp = FunctionClassObj.GetData("SELECT TOP " + dtCallLogCount.Rows[0][0].ToString() + " " + sqlStringFiles + " FROM Process_" + lblprocessid.Text + "_Log t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.SrNo = t2.SrNo JOIN Campaign_Master t4 ON t2.Campaign_Id = t4.Campaign_Id  JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE CallStatus IS NOT NULL AND Master_Id = '" + Master_Id.Text.Replace("'", "''") + "' " + (dtCallLogCount.Rows[0][2].ToString() == "True" ? " AND t3.IsActive = 1 " : " ") + (dtCallLogCount.Rows[0][1].ToString() == "False" ? " AND t1.Campaign_Id = " + lblCampaignId.Text : " ") + " ORDER BY CallNo DESC");
            }
            // Binds either the single edited log row or the call trail, depending on the branch
            // above.
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
            if (!IsPostBack)
            {
                // The call-type list is looked up by ID on the page. When none is found, the
                // disposition list keeps its bound items.
                DropDownList ddlCallType = (DropDownList)Page.FindControl("ddlCallType");
                if (ddlCallType != null)
                {
                    // For a recognised call type, every disposition except the first item is
                    // removed and replaced by a fixed list. "Dealer", for example, leaves the
                    // first item plus two dealer outcomes.
                    if (ddlCallType.SelectedValue == "Incoming" || ddlCallType.SelectedValue == "Outgoing")
                    {
                        while (ddlCallStatus.Items.Count > 1)
                            ddlCallStatus.Items.RemoveAt(1);

                        ddlCallStatus.Items.Add("Connected to Customer");
                        ddlCallStatus.Items.Add("Not Connected");
                        ddlCallStatus.Items.Add("Language Barrier");
                    }
                    else if (ddlCallType.SelectedValue == "Dealer")
                    {
                        while (ddlCallStatus.Items.Count > 1)
                            ddlCallStatus.Items.RemoveAt(1);

                        ddlCallStatus.Items.Add("Connected to Dealer");
                        ddlCallStatus.Items.Add("Not Connected to Dealer");
                    }
                    else if (ddlCallType.SelectedValue == "Feedback")
                    {
                        while (ddlCallStatus.Items.Count > 1)
                            ddlCallStatus.Items.RemoveAt(1);

                        ddlCallStatus.Items.Add("Feedback - Connect to Customer");
                        ddlCallStatus.Items.Add("Feedback - Not connected");
                        ddlCallStatus.Items.Add("Feedback - Language Barrier");
                    }
                }
            }

            // The title combines the software version, the page purpose and the company name from
            // session.
            this.Title = FunctionClassObj.SoftwareVersion() + " : Servicing Call : " + Convert.ToString(Session["CompanyName"]);

            // Restores the number captured in lblPhoneNo before the lookups, normalised, so it
            // replaces any number the lookups put in the box.
            if (!string.IsNullOrEmpty(lblPhoneNo.Text))
                Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(lblPhoneNo.Text);

            // With no separate dialed number recorded, the dialed label shows the customer's
            // number.
            if (string.IsNullOrEmpty(lblDialedPhone_No.Text))
                lblDialedPhone_No.Text = Phone_No.Text;
        }
    }
}
