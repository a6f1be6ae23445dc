/*
 * Runs the agent's call-waiting screen. On first load it reads process, campaign and extension
 * settings into labels, checkboxes and hidden fields whose values then persist across postbacks.
 * Polling is done either by Timer1, which calls CheckCalls, or, when UsingSignalr is "true", by
 * included client scripts; the static CheckSession method makes the same redirect and
 * callback-popup decisions without page state. Each poll reads the agent's extension row and then
 * logs a missed call, forwards an incoming or ringing call to CallTransfer.aspx or a campaign
 * custom URL, takes up an assigned email ticket, or offers a due callback. Button handlers cover
 * manual dialing, break and ready, manual-dial mode, callback rescheduling and a record search
 * popup.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
using System.Net;
using System.IO;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Linq;

/// <summary>
/// Code-behind for the waiting page. FunctionClassObj, dtTemp, UpdateCRMState,
/// getCustomURLFromCampaign, isOpenCustomizeURLOnly and getCampaignId are not declared here and
/// come from the MyDataPage base. IRequiresSessionState is the marker interface that gives the
/// handler read-write session access, which every handler here relies on through Session.
/// </summary>
public class _CallWaiting : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Each control field must keep the id used in the page markup, because ASP.NET assigns it from
    /// the control with the same id. Several labels, checkboxes and hidden fields below hold
    /// settings and call state rather than visible text. Their values travel in view state or in
    /// the posted form from one postback to the next.
    /// </summary>
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Button btnTime;
    protected Label Label1;
    protected HtmlGenericControl idspin;
    protected LinkButton lnkShowDetail;
    protected HiddenField CheckCall;
    protected Button btnAgentState;
    protected Label lblBreakTimer;
    protected Button btnManualDialOn;
    protected Button btnTakeNextCall;
    /// <summary>
    /// Empty text means no call is in progress. CheckCalls fills it when a caller appears and
    /// clears it when the call ends as WRAP or IDLE. btnDial_Click and DialApiNo refuse to dial
    /// while it holds a value.
    /// </summary>
    protected Label lblStartTime;
    /// <summary>
    /// Holds the current caller's digits, or a ticket id while an email is shown.
    /// lnkShowDetail_Click reads it on a later postback.
    /// </summary>
    protected Label lblCaller_Id;
    /// <summary>
    /// Master id of the current call's customer. CheckCalls fills it once per call while it is
    /// empty and clears it after logging a missed call. The redirect URLs carry it as MasterId.
    /// </summary>
    protected Label Master_Id;
    /// <summary>
    /// Minimum raw Caller_Id length that CheckCalls acts on. A value of 0 turns the check off.
    /// </summary>
    protected Label Popup_Length;
    /// <summary>
    /// Max_PhoneNo_Length from company setup. Caller ids with more digits keep only their trailing
    /// digits of this length.
    /// </summary>
    protected Label lblPhoneNoLength;
    protected Label ACD_Code;
    /// <summary>
    /// Holds the process's Hide_Phone_No value. The ringing label leaves out the number when it is
    /// True.
    /// </summary>
    protected Label Show_Caller_Id;
    /// <summary>
    /// Loaded from the process only while manual dial mode is on, and set to "False" when that mode
    /// is turned off. Callback lookup and the due-callback popup run only when this text is exactly
    /// "False".
    /// </summary>
    protected Label No_Callback_On_Manual;
    /// <summary>
    /// The callback lookup in CheckCalls runs only when this text is "False".
    /// </summary>
    protected Label Stop_Call_Back;
    /// <summary>
    /// "False" makes a found callback dial at once. Any other value opens the reschedule popup
    /// instead.
    /// </summary>
    protected Label Allow_Callback_Reshedule;
    /// <summary>
    /// Campaign flag loaded on first load; it sets btnTakeNextCall's visibility. That visibility
    /// decides whether a custom URL opens in a popup while this page stays, or replaces this page.
    /// </summary>
    protected CheckBox Prevent_CallWaiting;
    /// <summary>
    /// Set once a custom URL popup has been opened for the current call. While it is set,
    /// CheckCalls returns early for a row still in INCOMING, so the popup is not opened again on
    /// every poll.
    /// </summary>
    protected CheckBox IsCustomUrlOpen;
    protected CheckBox Open_Search_If_RecordNotExist;
    protected CheckBox Enable_Show_Detail;
    protected System.Web.UI.Timer Timer1;
    /// <summary>
    /// Mirrors CallbackPopupTime in a posted field so the browser side can read it too.
    /// </summary>
    protected HiddenField HidCallbackPopupTime;
    /// <summary>
    /// Carries "true" or "false" to the browser and back. CheckCalls and btnDial_Click read it to
    /// know whether timer polling is active.
    /// </summary>
    protected HiddenField EnableSignalr;
    /// <summary>
    /// Receives the filled-in custom URL, which the browser's OpenPopUp script is asked to open.
    /// </summary>
    protected HiddenField CustomUrl;
    protected Label lblBreakTime;
    protected Button btnAutoDial;
    protected Label lblstr2;
    /// <summary>
    /// Holds the text of the extension query that CheckCalls builds fresh on each poll.
    /// </summary>
    protected Label lblSQLStateMent;
    /// <summary>
    /// Polls to wait between callback lookups under timer polling. A value of 0 or less falls back
    /// to 60.
    /// </summary>
    protected Label Call_back_Interval_Time;
    protected UpdatePanel UpdatePanel1;
    protected Label lblbreak;
    protected Label Label2;
    protected CompareValidator CompareValidator2;
    protected ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected DropDownList ddlBreak;
    protected Label lblPhoneNo;
    protected TextBox txtCaller_Id;
    protected Button ImgBtnSearch;
    protected ModalPopupExtender ModalPopupExtender3;
    protected ModalPopupExtender ModalPopupExtender1;
    protected Button btnDial;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HtmlTable CallingTable;
    protected Label lblSelectDisposition;
    protected DropDownList ddlDisposition;
    protected ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected ModalPopupExtender Modalpopupextender2;
    protected HiddenField HiddenField1;
    protected ImageButton ImageButton1;
    protected DropDownList ddlSearchField;
    protected TextBox SearchFieldValue;
    protected Button btnSearch;
    protected Label lblMsg;
    protected GridView gvSearchResult;
    protected Panel Panel3;
    protected HtmlGenericControl AddNew;
    protected UpdatePanel UpdatePanel2;
    /// <summary>
    /// Refreshed on every poll from the extension's State column.
    /// </summary>
    protected HiddenField PreviousState;
    /// <summary>
    /// Extension number of the logged-in agent, set on first load.
    /// </summary>
    protected HiddenField HiddenField2;
    /// <summary>
    /// SrNo of the callback shown in the reschedule popup. btnConfirmOk_Click, ImageButton12_Click
    /// and btnConfirmCancel_Click act on this row.
    /// </summary>
    protected Label lblCallbackSrNo;
    protected ImageButton ImageButton12;
    protected Label Label22;
    protected Label lblCallBackPhoneNo;
    /// <summary>
    /// Shown instead of lblCallBackPhoneNo when numbers are hidden, with all but the tail masked.
    /// </summary>
    protected Label lblCallBackPhoneNoHid;
    protected Label lblCallBackType;
    protected Label lblCallBackTime;
    protected TextBox txtCallBakcDate;
    protected DropDownList callbacktimeHr;
    protected DropDownList callbacktimeMm;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Label lblCallbackErrorMessage;
    protected Button btnConfirmOk;
    protected Button btnConfirmCancel;
    protected UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected HtmlForm form1;
    protected HtmlGenericControl SoftwareBackColor;

	/// <summary>
	/// Digits of the current caller id. Set during CheckCalls and valid only within that request,
	/// because fields are not kept between postbacks.
	/// </summary>
	private string Caller_Id;
	/// <summary>
	/// Trimmed State of the extension row, set per poll.
	/// </summary>
	private string State;
    public DataTable dtProcessMaster;
    public DataTable dtProcessMasterUnique;
    public DataTable dtProcess;
    public new RadioButtonList RadioButtonList1;
    public new Button Button1;
    private HtmlGenericControl myFrame;
    private int Log_Id;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
	/// <summary>
	/// Typed shortcut to the request's profile. The new modifier hides the inherited member of the
	/// same name.
	/// </summary>
	protected new global::System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
		}
	}

    /// <summary>
    /// Typed shortcut to the application object. The new modifier hides the inherited member.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Polls since callbacks were last offered, kept in view state so it survives postbacks; a
    /// missing entry reads as 0. CheckCalls adds 1 whenever the interval gate fails and no callback
    /// is on hold. It resets to 0 when a callback is put on hold for rescheduling.
    /// </summary>
    public int CallbackCheckTime
    {
        get { return this.ViewState["CallbackCheckTime"] == null ? 0 : FunctionClassObj.StringToInt(this.ViewState["CallbackCheckTime"].ToString()); }
        set { this.ViewState["CallbackCheckTime"] = value; }
    }

    /// <summary>
    /// Poll counter for the due-callback popup. CheckCalls adds 1 per poll while CallbackPopupTime
    /// is not 0, and resets it once it reaches 20, so the count query runs on every 20th poll.
    /// </summary>
    public int LastCallBackCount
    {
        get { return this.ViewState["LastCallBackCount"] == null ? 0 : FunctionClassObj.StringToInt(this.ViewState["LastCallBackCount"].ToString()); }
        set { this.ViewState["LastCallBackCount"] = value; }
    }

    /// <summary>
    /// Minutes ahead to look for due callbacks, read from the process on first load and kept in
    /// view state. A value of 0 turns the popup check and its counter off.
    /// </summary>
    public int CallbackPopupTime
    {
        get { return this.ViewState["CallbackPopupTime"] == null ? 0 : FunctionClassObj.StringToInt(this.ViewState["CallbackPopupTime"].ToString()); }
        set { this.ViewState["CallbackPopupTime"] = value; }
    }

    /// <summary>
    /// Runs on every request. The settings block runs on first load only; the redirect checks at
    /// the end run on postbacks too.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A pending FromCAllWaiting session value sends the agent straight there before
            // anything else runs. The one-argument Redirect ends the response.
            if (Session["FromCAllWaiting"] != null)
                Response.Redirect(Session["FromCAllWaiting"].ToString());

            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            // Redirect with false does not end the request, so the rest of Page_Load still runs
            // for this request.
            if (Session["Agent_Name"] == null)
                Response.Redirect("login.aspx?Status=Logout", false);

            // With UsingSignalr set to "true", the server timer is switched off and the SignalR
            // client library, the generated hub proxy at signalr/hubs and the page script are
            // included. Otherwise Timer1 drives CheckCalls and the spinner element is shown.
            if (ConfigurationManager.AppSettings["UsingSignalr"] != null && ConfigurationManager.AppSettings["UsingSignalr"].ToString() == "true")
            {
                Timer1.Enabled = false;
                EnableSignalr.Value = "true";
                Page.ClientScript.RegisterClientScriptInclude("siglnar", "Scripts/jquery.signalR-2.2.2.min.js");
                Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "signalr/hubs");
                Page.ClientScript.RegisterClientScriptInclude("siglnarHubCon", "Scripts/CallwaitingSignalr.js");
            }
            else
            {
                Timer1.Enabled = true;
                EnableSignalr.Value = "false";
                idspin.Style.Add("display", "block");
            }

            // First load only. Settings are read into controls whose values then persist across
            // postbacks, so later handlers read them without new queries.
            if (!IsPostBack)
            {
                // Restores the agent's own process and campaign, because CheckCalls can switch
                // them to the campaign owning an incoming ACD code. Session keys are
                // case-insensitive, so "pid" and "Pid" name the same entry.
                Session["pid"] = Session["UniquePid"];
                Session["CampaignId"] = Session["UniqueCampaignId"];
                
                HiddenField2.Value = Session["Extention_No"].ToString();

                // Offers only process fields that are agent-visible and filterable.
                // btnSearch_Click uses each item's text as a column name and tests its value for
                // "date" or "Varchar".
                FunctionClassObj.BindDropDown(ref ddlSearchField, "SELECT Field_Type,Field_Name FROM Process_Master WHERE pid = " + Convert.ToString(Session["Pid"]) + " and Agent_Visible = 1 and Allow_Filter=1 ORDER BY Order_No");

                // These settings are kept as label text, so later checks compare strings such as
                // "False" rather than booleans.
                Allow_Callback_Reshedule.Text = FunctionClassObj.ExecuteScalarString("SELECT Allow_Callback_Reshedule FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                Show_Caller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]));
                Open_Search_If_RecordNotExist.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Open_Search_If_RecordNotExist,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"])));
                Enable_Show_Detail.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Enable_Show_Detail,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"])));
                Popup_Length.Text = FunctionClassObj.ExecuteScalarString("SELECT Popup_Length FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                lblPhoneNoLength.Text = FunctionClassObj.ExecuteScalarString("select TOP 1 Max_PhoneNo_Length from company_setup");
                Call_back_Interval_Time.Text = FunctionClassObj.ExecuteScalarString("SELECT Call_back_Interval_Time FROM Process WHERE Pid="+Session["Pid"]);
                Stop_Call_Back.Text = FunctionClassObj.ExecuteScalarString("SELECT Stop_Call_Back FROM Process WHERE Pid="+Session["Pid"]);
                // Clock text, refreshed on each poll under timer polling.
                btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                var ColorCode = FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                // A stored FFFFFF keeps the login-wrap style class. Any other code becomes a hex
                // background; for example, 336699 gives #336699.
                if (ColorCode == "FFFFFF")
                    SoftwareBackColor.Attributes.Add("class", "login-wrap");
                else
                    SoftwareBackColor.Style.Add("background", "#" + ColorCode);
                // Stored in both view state and a hidden field, so both the server poll and the
                // page's scripts see the same minutes value.
                CallbackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                HidCallbackPopupTime.Value = CallbackPopupTime.ToString();

                // If the extension is already in manual dial mode, the toggle shows its off action
                // and the process's no-callback-on-manual setting is loaded. Otherwise
                // No_Callback_On_Manual keeps its initial text.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Manual_On = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = System.Drawing.Color.Red;
                    No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                }


                // An agent already on break gets no dial, disposition or next-call controls.
                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
                {
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    btnTakeNextCall.Visible = btnManualDialOn.Visible = false;
                    DataTable dtBreak = FunctionClassObj.GetData("SELECT Break_Id,Break_Name FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

                    // A Break_Id of 0 or less leaves the generic break label with no timer.
                    // Otherwise the break length is break_time times 60, formatted by SecToHour
                    // and counted down by CheckCalls.
                    if (FunctionClassObj.StringToInt(dtBreak.Rows[0]["Break_Id"].ToString()) > 0)
                    {
                        FunctionClassObj.SelectValue(ref ddlBreak, dtBreak.Rows[0]["Break_Id"].ToString());
                        lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + dtBreak.Rows[0]["Break_Id"].ToString());
                        lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                        lblBreakTimer.Visible = true;
                        Label1.Text = "State : On Break (" + dtBreak.Rows[0]["Break_Name"].ToString() + ")";
                    }
                }
                else
                {
                    // Manual dial controls appear only for agents with Agent_Manual_Dial set. The
                    // manual mode toggle also needs the campaign's Manual_Mode_On.
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Agent_Manual_Dial,0) FROM Admin_Agent_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "'"));
                    if (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                        btnManualDialOn.Visible = true;
                    else
                        btnManualDialOn.Visible = false;

                    // With hidden numbers the agent types a master id instead; btnDial_Click
                    // accepts either form.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                        lblPhoneNo.Text = "Enter Master Id ";

                    // btnAgentState's text names the action a click will take, so "Break" is shown
                    // while the agent is available.
                    btnTakeNextCall.Visible = lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = CompareValidator2.Enabled = Label2.Visible = true;
                    btnAgentState.Text = "Break";
                    btnAgentState.BackColor = System.Drawing.Color.Red;
                    Label1.Text = "State : Waiting for Call ...";
                }

                // Dispositions come from this process's agent-selectable statuses. Breaks come
                // from those linked to the process, excluding Break_Id 0.
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Agent_Break_Master.Break_Id,Break_Name FROM Agent_Break_Master JOIN Process_Break ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Session["Pid"].ToString() + " ORDER BY Break_Name ");

                // Inserted at index 1, just after the first bound item, so the list needs at least
                // one item.
                ddlDisposition.Items.Insert(1, "Fresh Call");
                // Pressing Enter in the number box clicks the dial button and returns false,
                // cancelling the key's default action.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){" +
                                                   "if ((event.which == 13) || (event.keyCode == 13)) {" +
                                                   "document.getElementById('" + btnDial.UniqueID + "').click();return false;}} " +
                                                   "else {return true}; ");

                // Clears LastSrNo and Disposition left from an earlier call.
                Session["LastSrNo"] = null;
                Session["Disposition"] = null;
                #region   disable dial button in predictive mode
                // Predictive campaigns hide the dial button unless manual dial mode is already on.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                    if(btnManualDialOn.Text != "Manual Dial Off")
                        btnDial.Visible = false;
                #endregion

                Prevent_CallWaiting.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Prevent_CallWaiting,0) FROM Campaign_master where Campaign_id=" + Session["CampaignId"].ToString()));
                // Take Next Call is offered only when the campaign prevents call waiting.
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;

                UpdatePanel2.Update();
                txtCaller_Id.Focus();
            }

            // Runs on postbacks too. A number queued in session by another page is sent on to the
            // call screen or the campaign's custom URL. The ##Agent_Name##, ##ExtNo## and
            // ##PhoneNo## placeholders are filled, the number is encrypted, and callmode marks how
            // the call started.
            string URL = getCustomURLFromCampaign("0");
            // A callback in progress takes priority. The DNC check uses Session["Phone_No"]; a DNC
            // hit leaves the agent on this page.
            if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                        Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=callbackdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                    else
                        Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                }
            }
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null
            && !FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
            {
                // Otherwise, a queued number with a serial number and no open LogId is redirected.
                // The value "dialerincoming" marks a dialer-started call; anything else is sent as
                // manualdialing.
                if (Session["dialerincoming"] != null && Session["dialerincoming"].ToString() == "dialerincoming")
                {
                    if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                        Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))).Replace("##ExtNo##", Session["Extention_No"].ToString()) + "&callmode=dialerincoming&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                    else
                        Response.Redirect("CallTransfer.aspx?callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                }
                else if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                {
                    Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=manualdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                }
            }

            // Appends the company name from session to the page title on every request.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            // Any failure above is shown in the error panel instead of breaking the page.
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Timer-driven poll, used only when SignalR is off.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        CheckCalls();
    }

    /// <summary>
    /// Runs the same poll on demand.
    /// </summary>
    protected void btnAutoDial_Click(object sender, EventArgs e)
    {
        CheckCalls();
    }

    /// <summary>
    /// One poll of the agent's extension. An email state shows the ticket, and an API number on the
    /// row is dialed. WRAP or IDLE logs the call as Missed and resets the screen. INCOMING, and
    /// ringing when the process opens details on ring, redirects to the call screen or a custom
    /// URL; other states show the ringing display. Without a call row it looks for an assigned
    /// ticket or a due callback, and every path that continues ends at the callback popup counter.
    /// </summary>
    private void CheckCalls()
    {
        try
        {
            // A queued callmodeurl is used once: the session entry is cleared before the redirect,
            // so the next poll does not repeat it.
            if (Session["callmodeurl"] != null)
            {
                string urlString;
                urlString = Session["callmodeurl"].ToString();
                Session["callmodeurl"] = null;
                Response.Redirect(urlString);
            }

            // CRM_State picks the branch below; the raw State goes to a hidden field.
            string strState = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            PreviousState.Value = FunctionClassObj.ExecuteScalarString("SELECT State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            // The clock and break countdown are refreshed only under timer polling. The remaining
            // break is the break length in seconds minus the seconds since State_Time; for
            // example, 900 minus 120 gives 780 for SecToHour.
            if (EnableSignalr.Value == "false")
            {
                btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                if (strState == "Break")
                {
                    lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar("SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'"));
                }
            }
            // Case and surrounding spaces are ignored, so a stored "EMail" matches.
            if (strState.ToLower().Trim() == "email")
            {
                lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Ticket_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Only a positive ticket id shows the email prompt and the details link.
                if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
                {
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;

                    // Only the session start time is set, so lblStartTime stays empty and manual
                    // dialing is not blocked during email work.
                    if (string.IsNullOrEmpty(lblStartTime.Text))
                        Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
            }
            else
            {
                // Picks the extension row only when it has a caller id or a non-empty API number.
                // No row means no call, which leads to the ticket and callback checks below.
                lblSQLStateMent.Text = "SELECT Caller_Id,API_NO,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext,did_no,Unique_Id FROM Admin_Extention_Master WHERE (Caller_Id IS NOT NULL OR (API_NO !='' AND API_NO IS NOT NULL )) AND Extention_No = '" + Session["Extention_No"].ToString() + "'";
                dtTemp = FunctionClassObj.GetData(lblSQLStateMent.Text);

                if (dtTemp.Rows.Count > 0)
                {
                    // Stops here while a custom URL popup for this INCOMING call is already open.
                    // Any other state clears the flag so a later call can open its own popup.
                    if (IsCustomUrlOpen.Checked && dtTemp.Rows[0]["State"].ToString().Trim() == "INCOMING") return;
                    IsCustomUrlOpen.Checked = false;

                    // A valid phone number in API_NO is dialed out as a manual call, ahead of any
                    // caller id.
                    if (FunctionClassObj.IsPhoneNo(dtTemp.Rows[0]["API_NO"].ToString()))
                        DialApiNo(dtTemp.Rows[0]["API_NO"].ToString());
                    else if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text))
                    {
                        // Reached only when Popup_Length is 0 or the raw Caller_Id is at least
                        // that long; for example, with 5, a four-character id is skipped this
                        // poll. An ACD code moves the session process and campaign to the campaign
                        // that owns it.
                        if (dtTemp.Rows.Count > 0 && dtTemp.Rows[0]["ACD_Code_Ext"].ToString() != "")
                        {
                            DataTable dtTemp1 = FunctionClassObj.GetData("SELECT Process_Id,CAMPAIGN_ID FROM CAMPAIGN_MASTER WHERE ACD_Code='" + dtTemp.Rows[0]["ACD_Code_Ext"].ToString() + "'");
                            if (dtTemp1.Rows.Count > 0)
                            {
                                Session["pid"] = dtTemp1.Rows[0]["Process_Id"];
                                Session["CampaignId"] = dtTemp1.Rows[0]["CAMPAIGN_ID"];
                            }
                        }

                        // Caller ids longer than Max_PhoneNo_Length keep only their last digits;
                        // for example, 441234567890 with a limit of 10 becomes 1234567890. A limit
                        // of 0 or less keeps all digits.
                        if (FunctionClassObj.StringToInt(lblPhoneNoLength.Text) > 0 && StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length > FunctionClassObj.StringToInt(lblPhoneNoLength.Text))
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Substring(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length - FunctionClassObj.StringToInt(lblPhoneNoLength.Text), FunctionClassObj.StringToInt(lblPhoneNoLength.Text));
                        else
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());

                        ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();

                        // lblstr2 keeps the campaign id in view state so lnkShowDetail_Click can
                        // pass it on a later postback.
                        string Campaignid = getCampaignId(ACD_Code.Text, Session["pid"].ToString());
                        lblstr2.Text = Campaignid;

                        // CountPhoneNo stays 0 unless Open_Search_If_RecordNotExist is on. With it
                        // on, a count of 0 sends an incoming call to the search page.
                        int CountPhoneNo = 0;
                        if (!string.IsNullOrEmpty(Caller_Id))
                        {
                            if (Open_Search_If_RecordNotExist.Checked)
                                CountPhoneNo = FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + Session["pid"].ToString() + "_Master Where Phone_no='" + Caller_Id + "'");

                            // The start time is taken from the database clock once per call and
                            // kept until the call is logged or reset.
                            if (string.IsNullOrEmpty(lblStartTime.Text))
                                Session["Start_Time"] = lblStartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");

                            // When search-on-missing is on, the master id is not looked up here.
                            if (string.IsNullOrEmpty(Master_Id.Text) && !Open_Search_If_RecordNotExist.Checked)
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);

                            State = dtTemp.Rows[0]["State"].ToString().Trim();
                            Label1.Text = "State " + State + " - " + dtTemp.Rows[0]["State"].ToString().Trim();
                            btnAgentState.Visible = true;
                            // A positive SrNo ties the call to a campaign record, so the direction
                            // passed on is Out; otherwise it stays In.
                            string CallDir = "In";
                            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                CallDir = "Out";

                            // The call ended while the agent was still on this page, so it is
                            // recorded as Missed.
                            if (State == "WRAP" || State == "IDLE")
                            {
                                string srno = "0";
                                string MasterID = "0";
                                // Campaign calls take the customer from the mapping row. Other
                                // calls look up the master id by number and its campaign serial
                                // number, except with search-on-missing on, where MasterID stays
                                // "0" and nothing is logged.
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    srno = dtTemp.Rows[0]["SrNo"].ToString();
                                    MasterID = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id From Campaign_" + Session["pid"].ToString() + "_Mapping WHERE SrNo=" + srno + "");
                                }
                                else if (!Open_Search_If_RecordNotExist.Checked)
                                {
                                    MasterID = FunctionClassObj.GetMasterId(Session["pid"].ToString() , Caller_Id);
                                    srno = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(MasterID), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(Campaignid), 1).ToString();
                                }

                                // The DID number is stored with the log row.
                                string DIDNO = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

                                // One batch inserts the log row and sets the mapping row's
                                // disposition to Missed. Duration is the elapsed seconds since
                                // lblStartTime divided by 60, plus the leftover seconds divided by
                                // 100. After UpdateCRMState the session process goes back to the
                                // agent's own.
                                if (MasterID != "0")
                                {
                                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration" +
                                        ",CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo,DID_No) VALUES(" + MasterID + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','" + lblStartTime.Text + "'," +
                                        "GETDATE(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) % 60)/100))" +
                                        ",'Missed','Missed','" + Campaignid + "'" +
                                        ",'" + srno + "',0,'" + DIDNO + "');UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(srno) + "'");

                                        base.UpdateCRMState("Missed", FunctionClassObj.StringToInt(Campaignid), CallDir);
                                        Session["pid"] = Session["UniquePid"];
                                }

                                // Resets the screen, start time and master id so the next caller
                                // starts a fresh call.
                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = "Waiting for call...";
                                Page.Title = "Call Waiting";
                                Session["Start_Time"] = lblStartTime.Text = "";
                                Master_Id.Text = string.Empty;
                            }
                            else if (State == "INCOMING")
                            {
                                // The pick time is stamped now; Start_Time is copied from the
                                // label set on this or an earlier poll.
                                base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(Campaignid), CallDir);

                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");

                                // The custom URL is looked up by the call's ACD code rather than
                                // "0".
                                string URL1 = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());

                                // A caller with no matching record goes to the search page, and
                                // only when search-on-missing is on.
                                if (Open_Search_If_RecordNotExist.Checked && CountPhoneNo <= 0)
                                    Response.Redirect("OnCallSearchRecords.aspx?CallerId=" + Caller_Id);

                                // The campaign opens only its custom URL. For a non-campaign call
                                // whose number matches more than one record, the agent first picks
                                // a record on CallTransferIntermediate.
                                if (!string.IsNullOrEmpty(URL1) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim())));
                                            goto HAPPY;
                                        }
                                    // With Take Next Call shown, the URL goes to the browser's
                                    // OpenPopUp and the page stays. IsCustomUrlOpen then keeps
                                    // later polls from reopening the popup, and the agent moves on
                                    // through btnTakeNextCall. Here ##PhoneNo## gets plain digits,
                                    // not an encrypted value.
                                    if (btnTakeNextCall.Visible)
                                    {
                                        CustomUrl.Value = URL1.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))
                                            + "&callmode=incomingcall&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&UniqueId=" + dtTemp.Rows[0]["Unique_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "&ExtNo=" + Session["Extention_No"].ToString();

                                        lnkShowDetail.Visible = false;
                                        btnAgentState.Visible = true;
                                        Label1.Text = "Click TakeNextCall button For New Call";
                                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                                        IsCustomUrlOpen.Checked = true;
                                        return;
                                    }
                                    else
                                    {
                                        // Without Take Next Call, the whole page moves to the
                                        // custom URL with an encrypted number.
                                        Response.Redirect(URL1.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&MasterId=" + Master_Id.Text.Trim() + "&ExtNo=" + Session["Extention_No"].ToString());
                                    }
                                }

                                // A DID-level custom URL wins when the joined DID and script rows
                                // give one and isCustomizeURL is not "True". Its placeholders are
                                // ##Agent_Name## and ##Phone_No##, the latter filled with the
                                // plain caller id.
                                HAPPY:
                                DataTable dtDID = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                if (dtDID.Rows.Count > 0 && dtDID.Rows[0]["isCustomizeURL"].ToString() != "True" && !string.IsNullOrEmpty(dtDID.Rows[0]["DID_Customize_URL"].ToString()))
                                {
                                    Response.Redirect(dtDID.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                }

                                // Without a Client_Id, the call screen gets campaign, serial and
                                // master id, and numbers with several records go to the chooser
                                // first. With a Client_Id it is passed along as ClientId.
                                if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim())));
                                            goto Continue;
                                        }

                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                }

                            }
                            else
                            {
                                // Any other row state counts as ringing. The state is written only
                                // when it is not already Ringing, so repeated polls do not rewrite
                                // it.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'") != "Ringing")
                                    base.UpdateCRMState("Ringing", FunctionClassObj.StringToInt(Campaignid), CallDir);

                                // When the process has Open_Details_On_Ring, a ringing call is
                                // promoted to Incoming and goes through the same custom URL, DID
                                // URL and call-screen steps as the INCOMING branch.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'").ToLower() == "ringing" && FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Open_Details_On_Ring,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]))))
                                {
                                    base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(Campaignid), CallDir);

                                    Session["Start_Time"] = lblStartTime.Text;
                                    Session["Pick_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");

                                    string URL2 = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());

                                    if (!string.IsNullOrEmpty(URL2) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                            {
                                                Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim())));
                                                goto CheckDidUrl;
                                            }

                                        if (btnTakeNextCall.Visible)
                                        {
                                            CustomUrl.Value = URL2.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))
                                                + "&callmode=incomingcall&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&UniqueId=" + dtTemp.Rows[0]["Unique_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "&ExtNo=" + Session["Extention_No"].ToString();

                                            Label1.Text = "Click TakeNextCall button For New Call";
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                                            IsCustomUrlOpen.Checked = true;
                                        }
                                        else
                                            Response.Redirect(URL2.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&MasterId=" + Master_Id.Text.Trim() + "&ExtNo=" + Session["Extention_No"].ToString());
                                    }
                                    CheckDidUrl:
                                   DataTable dtDID = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                    if (dtDID.Rows.Count > 0 && dtDID.Rows[0]["isCustomizeURL"].ToString() != "True" && !string.IsNullOrEmpty(dtDID.Rows[0]["DID_Customize_URL"].ToString()))
                                    {
                                        Response.Redirect(dtDID.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                    }

                                    if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                            {
                                                Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim())));
                                                goto ShowCallDetail;
                                            }

                                        Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaignid + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                                // The details link follows Enable_Show_Detail, and the label shows
                                // the caller's name from the process master table. When
                                // Show_Caller_Id, the hide-number setting, is True, the number is
                                // left out.
                                ShowCallDetail:
                                lnkShowDetail.Visible = Enable_Show_Detail.Checked;

                                CheckCall.Value = "Call Ringing";
                                if (!Convert.ToBoolean(Show_Caller_Id.Text))
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + Caller_Id + "'") + " calling from " + Caller_Id;
                                else
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + Caller_Id + "'") + " calling ";
                                // The page title changes to signal the waiting call.
                                Page.Title = "call";
                                btnAgentState.Visible = false;
                            }
                        }
                    }
                }
                else
                {
                    // No call row. The newest unchecked ticket assigned to this agent in this
                    // process is looked for.
                    lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ticket_Id FROM TMS_Ticket_Master WHERE Process_Id = " + Session["Pid"].ToString() + " AND isAssigned = 1 AND Assigned_To = '" + Session["Agent_Name"].ToString() + "' AND (isChecked = 0 OR isChecked IS NULL) ORDER BY Start_Date DESC");

                    // A ticket is written onto the extension and the state becomes EMail, so the
                    // next poll takes the email branch.
                    if (FunctionClassObj.StringToInt(lblCaller_Id.Text) > 0)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = " + lblCaller_Id.Text + " WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                        UpdateCRMState("EMail");

                        lnkShowDetail.Visible = true;
                        Label1.Text = "You have a new Email";
                        Page.Title = "You have a new Email";
                        btnAgentState.Visible = false;
                    }
                    else
                    {
                        // Callbacks are looked for only when Stop_Call_Back and
                        // No_Callback_On_Manual are both "False". Under timer polling,
                        // CallbackCheckTime must also exceed Call_back_Interval_Time, or 60 when
                        // that is 0 or less; with 30, the lookup runs once the counter reaches 31.
                        // Under SignalR there is no counter gate.
                        if (Stop_Call_Back.Text == "False" && No_Callback_On_Manual.Text == "False" && (EnableSignalr.Value == "false" ? CallbackCheckTime > (FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) > 0 ? FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) : 60) : true))
                        {
                                DataTable dtt = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "'" +
                                                       ",@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "'" +
                                                       ",@AgentName = '" + Session["Agent_Name"].ToString() + "'");
                                // No rows leaves the counter as it is, so the lookup repeats on
                                // every poll until a callback appears. A found callback first
                                // sends a pause command for this extension to dial.php on the host
                                // stored in Company_Setup.
                                if (dtt.Rows.Count > 0)
                                {
                                    ExecuteURLInBackground("http://" + FunctionClassObj.ExecuteScalarString("select top 1 Ip_Address from Company_Setup") + "/dial.php?ext=" + Session["Extention_No"].ToString() + "&command=pause");
                                    // Without rescheduling, the first callback row is dialed
                                    // straight away through the custom URL or CallTransfer.aspx.
                                    if (Allow_Callback_Reshedule.Text == "False")
                                    {
                                        string URL2 = getCustomURLFromCampaign("0");
                                        if (!string.IsNullOrEmpty(URL2) && isOpenCustomizeURLOnly("0"))
                                        {
                                            if (btnTakeNextCall.Visible)
                                            {
                                                // The mapping row is marked dialed here because the
                                                // page stays open and the popup takes over. The
                                                // state is set to Manual with the callback's number,
                                                // campaign and direction Out.
                                                FunctionClassObj.ExecuteCommand("Update Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed=1 WHERE Srno=" + FunctionClassObj.StringToInt(dtt.Rows[0]["SrNo"].ToString()) + "");
                                                CustomUrl.Value = URL2.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtt.Rows[0]["Phone_No"].ToString()))
                                                + "&callmode=CallBack&Campaign_Id=" + dtt.Rows[0]["Campaign_Id"].ToString() + "&SrNo=" + FunctionClassObj.StringToInt(dtt.Rows[0]["SrNo"].ToString()) + "&MasterId=" + dtt.Rows[0]["Master_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString();                                                
                                                Label1.Text = "Click TakeNextCall button For New Call";                                                
                                                base.UpdateCRMState("Manual", StringToPhoneNo(dtt.Rows[0]["Phone_No"].ToString()), "", FunctionClassObj.StringToInt(dtt.Rows[0]["Campaign_Id"].ToString()), "Out");
                                                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                                                IsCustomUrlOpen.Checked = true;
                                            }
                                            else if (URL2.Contains("CallTransferIntermediate"))
                                            {
                                                // Calls getCallBack again with @SetDialed=1 before
                                                // leaving; its returned rows are not read.
                                                FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "'" +
                                                                    ",@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "'" +
                                                                    ",@AgentName = '" + Session["Agent_Name"].ToString() + "',@SetDialed=1");
                                                Response.Redirect(URL2.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(dtt.Rows[0]["Phone_No"].ToString())));
                                            }
                                            else if (URL2.Contains("CallTransfer"))
                                            {
                                                // Checked after the CallTransferIntermediate case,
                                                // since that name also contains "CallTransfer". Only
                                                // the part of the URL before the "?" is kept.
                                                Response.Redirect(URL2.Substring(0, URL2.IndexOf("?")));
                                            }
                                            else
                                            {
                                                // Any other custom target gets the plain phone
                                                // number.
                                                Response.Redirect(URL2.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", dtt.Rows[0]["Phone_No"].ToString()));
                                            }
                                        }
                                        else
                                            Response.Redirect("CallTransfer.aspx");
                                    }
                                    else
                                    {
                                        // With rescheduling allowed, the row is assigned to this
                                        // agent and put on hold. The CallbackdialHold view-state
                                        // flag stops CallbackCheckTime from growing while the
                                        // popup is open; btnConfirmOk_Click clears it.
                                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Agent_ID='" + Session["Agent_Name"].ToString() + "',Callbackdial_on_Hold=1 WHERE SrNo=" + dtt.Rows[0]["SrNo"].ToString());
                                        this.ViewState["CallbackdialHold"] = 1;
                                        lblCallbackSrNo.Text = dtt.Rows[0]["SrNo"].ToString();
                                        // A Call_Again_PhoneNo, when present, replaces the
                                        // record's phone number.
                                        lblCallBackPhoneNo.Text = dtt.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtt.Rows[0]["Call_Again_PhoneNo"].ToString() : dtt.Rows[0]["Phone_No"].ToString();
                                        // With hidden numbers, the first six characters are
                                        // masked; for example, 9876543210 shows as ******3210. The
                                        // number needs at least six characters.
                                        if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                                        {
                                            lblCallBackPhoneNo.Visible = false;
                                            lblCallBackPhoneNoHid.Visible = true;
                                            lblCallBackPhoneNoHid.Text = "******" + lblCallBackPhoneNo.Text.Substring(6);
                                        }

                                        // The type gets " Callback" appended;
                                        // btnConfirmCancel_Click strips it again.
                                        lblCallBackType.Text = dtt.Rows[0]["Call_Again_Type"].ToString() + " Callback";
                                        lblCallBackTime.Text = FunctionClassObj.ConvertMdy(dtt.Rows[0]["Call_Again_Time"].ToString());
                                        txtCallBakcDate.Focus();
                                        UpdatePanel3.Update();
                                        // The popup panel is refreshed before being shown so it
                                        // carries the new values.
                                        Modalpopupextender2.Show();
                                        // Resetting the counter restarts the interval wait for the
                                        // next callback.
                                        CallbackCheckTime = 0;
                                    }
                                    }
                                }
                            else
                            {
                                // While a callback waits on hold, the counter is frozen.
                                if (this.ViewState["CallbackdialHold"] == null)
                                    CallbackCheckTime += 1;
                            }

                        // Without a call row, the state button and label return to the available
                        // state.
                        btnAgentState.Text = "Break";
                        btnAgentState.BackColor = System.Drawing.Color.Red;
                        Label1.Text = "State : Waiting for Call ...";
                    }
                }
            }
                // Reached by every poll path that does not redirect or return. GETDATE() - 1 means
                // one day ago, so with CallbackPopupTime 15 the window runs from 24 hours back to
                // 15 minutes ahead. Extra SQL from Session["CallBack_Condition"] narrows the
                // count.
                Continue:
                //show callback popup when there are pending callbacks within the "Callback_Popup_Time" range
                if (No_Callback_On_Manual.Text == "False" && CallbackPopupTime != 0 && LastCallBackCount >= 20)
                {
                    // Resetting before the query means a failing query still waits another 20
                    // polls.
                    LastCallBackCount = 0;
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 JOIN Campaign_" + Session["pid"].ToString() +
                            "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 "
                            + Convert.ToString(Session["CallBack_Condition"]) +
                            " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                }
                // Starting from 0, the count query first runs on the 21st poll and then on every
                // 20th poll after it.
                if (CallbackPopupTime != 0)
                    LastCallBackCount += 1;
            
        }
        catch (Exception ex)
        {
            // Exceptions are appended in full rather than replacing earlier text. UpdatePanel2 is
            // refreshed so the message reaches the browser on a partial postback.
            ShowError.Visible = true;
            ErrorMessage.Text += ex.ToString();
            UpdatePanel2.Update();
        }
    }
   
    /// <summary>
    /// Opens the current call or email when the agent clicks the details link. It relies on values
    /// kept from earlier polls: lblCaller_Id (a number, or a ticket id for email), lblstr2
    /// (campaign id), ACD_Code and Master_Id.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            string URL = getCustomURLFromCampaign("0");
                           
            // For email, the ticket is marked checked by this agent and the master id is looked up
            // from the ticket id held in lblCaller_Id.
            if (Label1.Text == "You have a new Email")
            {
                /*------ChekTag for TMS_Ticket_Master call close bit when any call come ---*/
                FunctionClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isChecked = 1,Checked_By = '" + Session["Agent_Name"].ToString() + "',Checked_On = GETDATE() WHERE Ticket_Id = " + lblCaller_Id.Text);

                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), lblCaller_Id.Text);
            }

            // Keeps an earlier call's start time and stamps the pick time now.
            if (string.IsNullOrEmpty(lblStartTime.Text))
                Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
            Session["Pick_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");

            // The extension row is read again without the caller-id filter; Rows[0] assumes the
            // row exists.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            string callDir = "In";
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                callDir = "Out";

            // Campaign id comes from lblstr2, set by CheckCalls on an earlier poll.
            base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblstr2.Text), callDir);

            if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                // A non-campaign number with several records goes to record selection. A
                // custom-URL-only campaign sends that URL with callmode manualdialing instead.
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                    {
                        if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                            Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim()))) + "&callmode=manualdialing");
                        else
                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString((StringToPhoneNo(lblCaller_Id.Text).Trim())));
                        goto Continue;
                    }

                // Same custom URL handling as CheckCalls: with Take Next Call shown, open a popup
                // and stay; otherwise do a full redirect.
                if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                {
                    if (btnTakeNextCall.Visible)
                    {                      
                        lnkShowDetail.Visible = false;
                        btnAgentState.Visible = true;

                        Label1.Text = "Click TakeNextCall button For New Call";
                        CustomUrl.Value = URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(lblCaller_Id.Text.Trim()))
                            + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&Pid="+ Session["pid"].ToString();
                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                        IsCustomUrlOpen.Checked = true;
                    }
                    else
                    {
                        Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                    }
                }
                else if (!string.IsNullOrEmpty(URL) && !isOpenCustomizeURLOnly("0"))
                {
                    // The custom URL is set but not exclusive. A startup script opens it in a
                    // popup named CustomURL and then moves this window to the call screen, so both
                    // open.
                    ScriptManager.RegisterStartupScript(this, GetType(), "StartScript", "fn_OpenPopUp('" + URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "','CustomURL');"
                        + "window.location.href='CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "';", true);
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                }
            }
            else
            {
                // With a Client_Id, the custom URL is used whenever one is set, whether or not the
                // campaign opens it exclusively.
                if (!string.IsNullOrEmpty(URL))
                {
                    Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
                else
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
            }

        Continue:;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Manual dial from the text box. Checks run in order: no call in progress, a usable number,
    /// DND, DNC, and, when Call_From_Existing_Data is 1, membership in the agent's campaigns. Then
    /// it redirects to the record chooser, the custom URL or the call screen. Timer polling is
    /// paused while this runs and restored at FINISH.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                Timer1.Enabled = false;
                string PhoneNo = string.Empty;
                // With hidden numbers, the input may be a number or a master id. An exact phone
                // match wins; input shorter than 10 characters, such as 1234, is next tried as a
                // master id; otherwise the digits are used as typed.
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    PhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");

                    if (string.IsNullOrEmpty(PhoneNo) && txtCaller_Id.Text.Length < 10)
                        PhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");

                    if (string.IsNullOrEmpty(PhoneNo))
                        PhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                else
                    PhoneNo = StringToPhoneNo(txtCaller_Id.Text);

                // Numbers that are empty or parse to zero, such as 000, are rejected.
                if (!string.IsNullOrEmpty(PhoneNo) && FunctionClassObj.StringToDecimal(PhoneNo) > 0)
                {
                    // SrNo is reset to 0 so the manual call is not tied to an earlier campaign
                    // record.
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                    // DND is checked before DNC, and each gives its own message.
                    if (FunctionClassObj.IsDNDNumber(PhoneNo,FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        goto FINISH;
                    }

                    if (!string.IsNullOrEmpty(PhoneNo) && !FunctionClassObj.IsDNCNumber(PhoneNo,FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        #region check phone no. exist in campaign
                        //for dialer tool call
                        if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString()) == 1)
                        {
                            // lstCamapignId is placed inside IN (...), so it must hold a list of
                            // campaign ids.
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + PhoneNo + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")") == 0)
                            {
                                ShowError.Visible = true;
                                ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                goto FINISH;
                            }
                        }
                        #endregion

                        string URL = getCustomURLFromCampaign("0");
                        if (!string.IsNullOrEmpty(URL))
                        {
                            // Several records for one number send the agent to pick one before
                            // dialing.
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo));
                                goto FINISH;
                            }

                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo);

                            if (isOpenCustomizeURLOnly("0"))
                            {
                                // Custom URLs that point at the CallTransfer pages get an
                                // encrypted number; other targets get plain digits.
                                if (URL.Contains("CallTransferIntermediate") || URL.Contains("CallTransfer"))
                                {
                                    Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(PhoneNo))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                }
                                else
                                {
                                    Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(PhoneNo)) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                }
                            }
                            else
                            {
                                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
                            }
                        }
                        else
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo));
                                goto FINISH;
                            }

                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo);
                            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
                        }

                        goto FINISH;
                    }
                    else
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
                        goto FINISH;
                    }
                }
                else
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "please check phone no./master id is invalid!!!";
                    goto FINISH;
                }
            }
            else
            {
                // A call already under way blocks dialing until it is handled.
                ShowError.Visible = true;
                ErrorMessage.Text = "You already have a call.Please attend that call first.";
                goto FINISH;
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text += ex.Message;
        }
        // Every path that finishes normally ends here, the catch included. The timer is re-enabled
        // only when SignalR is off.
        FINISH: Timer1.Enabled = EnableSignalr.Value == "false";
    }

    /// <summary>
    /// Dials the API number found on the extension row, with the same checks and redirects as
    /// btnDial_Click. The number is first copied into txtCaller_Id. It runs inside CheckCalls, so
    /// it leaves Timer1 untouched.
    /// </summary>
    private void DialApiNo(string PhoneNo)
    {
        try
        {
            // An empty argument keeps whatever the text box already holds.
            if (PhoneNo != "")
                txtCaller_Id.Text = PhoneNo;

            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                string PhoneNo1 = string.Empty;
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    PhoneNo1 = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");

                    // Short input with no phone match is tried as a master id, as in
                    // btnDial_Click.
                    if (string.IsNullOrEmpty(PhoneNo1) && txtCaller_Id.Text.Length < 10)
                        PhoneNo1 = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");

                    if (string.IsNullOrEmpty(PhoneNo1))
                        PhoneNo1 = StringToPhoneNo(txtCaller_Id.Text);
                }
                else
                    PhoneNo1 = StringToPhoneNo(txtCaller_Id.Text);

                if (!string.IsNullOrEmpty(PhoneNo1) && FunctionClassObj.StringToDecimal(PhoneNo1) > 0)
                {
                    // Clears the extension's SrNo so this dial is treated as non-campaign.
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                    if (FunctionClassObj.IsDNDNumber(PhoneNo1, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        goto FINISH;
                    }

                    if (!string.IsNullOrEmpty(PhoneNo1) && !FunctionClassObj.IsDNCNumber(PhoneNo1, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        #region for dialer tool call
                        // When the process only allows existing data, the number must belong to
                        // one of the agent's campaigns.
                        if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString()) == 1)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + PhoneNo1 + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")") == 0)
                            {
                                ShowError.Visible = true;
                                ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                goto FINISH;
                            }
                        }
                        #endregion

                        string URL = getCustomURLFromCampaign("0");
                        if (!string.IsNullOrEmpty(URL))
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo1 + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo1));
                                goto FINISH;
                            }

                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo1);                            

                            // Custom-URL-only campaigns always get an encrypted number here,
                            // whatever the target page.
                            if (isOpenCustomizeURLOnly("0"))
                            {
                                Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(PhoneNo1))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                goto FINISH;
                            }
                            else
                            {
                                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo1) + "&MasterId=" + Master_Id.Text.Trim());
                                goto FINISH;
                            }
                        }
                        else
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo1 + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo1));
                                goto FINISH;
                            }

                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo1);
                            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo1) + "&MasterId=" + Master_Id.Text.Trim());
                            goto FINISH;
                        }
                    }
                    else
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
                        goto FINISH;
                    }
                }
                else
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "please check phone no./master id is invalid!!!";
                    goto FINISH;
                }
            }
            else
            {
                ShowError.Visible = true;
                ErrorMessage.Text = "You already have a call.Please attend that call first.";
                goto FINISH;
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text += ex.Message;
        }
    FINISH: ;
    }

    /// <summary>
    /// Marks the deleted row's customer as dialed and clears its callback time in the current
    /// campaign. The row is found by index in the table cached in Session["Callback"], so that
    /// table must match the grid's order. The timer is paused during the update and then enabled.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + Session["CampaignId"].ToString());
        Timer1.Enabled = true;
    }

    /// <summary>
    /// The "--Select--" placeholder clears the session disposition; any other choice is stored in
    /// session.
    /// </summary>
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlDisposition.SelectedValue != "--Select--")
            Session["Disposition"] = ddlDisposition.SelectedValue;
        else
            Session["Disposition"] = null;
    }

    /// <summary>
    /// Toggles between available and break. The button text names the next action: "Ready" returns
    /// the agent to Idle and rebuilds the dial controls as Page_Load does, and anything else starts
    /// the selected break.
    /// </summary>
    protected void btnAgentState_Click(object sender, EventArgs e)
    {
        try
        {
            if (btnAgentState.Text == "Ready")
            {
                btnAgentState.Text = "Break";
                btnAgentState.BackColor = System.Drawing.Color.Red;
                Label1.Text = "State : Waiting for Call ...";
                base.UpdateCRMState("Idle");
                // Dial controls again depend on the agent's Agent_Manual_Dial flag.
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Agent_Manual_Dial,0) FROM Admin_Agent_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "'"));

                if (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                    btnManualDialOn.Visible = true;
                else
                    btnManualDialOn.Visible = false;

                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                    lblPhoneNo.Text = "Enter Master Id ";
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = Label2.Visible = true;
                CompareValidator2.Enabled = true;
                // Take Next Call comes back only when the campaign prevents call waiting.
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;

                UpdatePanel2.Update();
                // The break countdown is hidden once the agent is ready.
                lblBreakTimer.Visible = false;
            }
            else
            {
                // Going on break hides the dial toggle and Take Next Call, and turns off the break
                // selection validator.
                btnManualDialOn.Visible = false;
                btnTakeNextCall.Visible = false;
                CompareValidator2.Enabled = false;

                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = System.Drawing.Color.Green;
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                // Break name and id are read before SelectedIndex is reset below, so
                // UpdateCRMState gets the chosen break.
                int BreakId = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                string BreakName = ddlBreak.SelectedItem.Text;

                // Break length is break_time times 60, the same value CheckCalls counts down.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + BreakId.ToString());
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;

                base.UpdateCRMState("Break", BreakName, BreakId);
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = Label2.Visible = false;
                ddlBreak.SelectedIndex = 0;
                UpdatePanel2.Update();
            }

            #region disable dial button in predictive mode
            // In predictive campaigns, the dial button is hidden after either change, even with
            // manual dial on.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                btnDial.Visible = false;
            #endregion
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

	/// <summary>
	/// Keeps only ASCII digits; for example, "(012) 345-6789" becomes "0123456789". Input with no
	/// digits, or an empty string, gives an empty string. It is static so CheckSession can use it.
	/// </summary>
	public static string StringToPhoneNo(string Value)
	{
		string Value1 = string.Empty;
		foreach (char chrTemp in Value)
		{
			if (chrTemp >= '0' && chrTemp <= '9')
				Value1 += chrTemp.ToString();
		}
		return Value1;
	}

    protected void btnManualDialOn_Click(object sender, EventArgs e)
    {
        // The current button text decides which way the mode switches.
        ManualDial(btnManualDialOn.Text);
    }

    /// <summary>
    /// Switches manual dial mode for this extension. Each switch writes an AMS_Log row with zero
    /// duration and sets Manual_On, which Page_Load reads on a later first load to restore the
    /// button.
    /// </summary>
    protected void ManualDial(string ManualDialString)
    {
        try
        {
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = System.Drawing.Color.Red;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Turning the mode on loads No_Callback_On_Manual from the process, so callbacks
                // pause during manual mode when the process says so.
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                
                #region   enable dial button in predictive mode
                // In predictive campaigns, manual mode is the only way the dial button appears.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                    btnDial.Visible = true;
                #endregion
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = System.Drawing.Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial Off','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Turning the mode off writes "False", so callback lookups and the popup resume.
                No_Callback_On_Manual.Text = "False";

                #region   disable dial button in predictive mode
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                    btnDial.Visible = false;
                #endregion
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
            UpdatePanel2.Update();
        }
        // The panel is refreshed after success or failure so the new button state reaches the
        // browser.
        UpdatePanel2.Update();
    }     

    /// <summary>
    /// Saves the agent's new callback time and releases the hold. The date comes from ConvertMdy,
    /// followed by a two-digit hour and minute; for example, hour 9 and minute 5 append 09:05.
    /// Clearing CallbackdialHold lets CallbackCheckTime count again.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.IsDate(txtCallBakcDate.Text))
        {
            // Quotes in the converted date are doubled; hour and minute pass through StringToInt
            // before formatting.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + (FunctionClassObj.ConvertMdy(txtCallBakcDate.Text) ?? "").Replace("'", "''") + " " + FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue).ToString("00") + ":" + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue).ToString("00") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
            txtCallBakcDate.Text = "";
            UpdatePanel3.Update();
            this.ViewState["CallbackdialHold"] = null;
            Modalpopupextender2.Hide();
            
        }
        else
        {
            lblCallbackErrorMessage.Text = "Please check Invalid date format!!";
            // The popup is shown again so the agent can correct the date.
            Modalpopupextender2.Show();
        }
    }

    /// <summary>
    /// Dials the offered callback now instead of rescheduling it. The number, type and time go to
    /// session, and the agent is sent to the custom URL or call screen with callmode
    /// callbackdialing. A DNC number stays here with an error in the popup.
    /// </summary>
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(lblCallBackPhoneNo.Text), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
        {
            Session["CallBackPhoneNo"] = StringToPhoneNo(lblCallBackPhoneNo.Text);
            // Strips the " Callback" suffix added when the popup was filled; for example,
            // "Personal Callback" becomes "Personal".
            Session["CallAgainType"] = lblCallBackType.Text.Replace(" Callback", "");
            Session["CallBackTime"] = FunctionClassObj.ConvertMdy(lblCallBackTime.Text);

            string URL = getCustomURLFromCampaign("0");
            if (!string.IsNullOrEmpty(URL) && isOpenCustomizeURLOnly("0"))
                Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text))) + "&callmode=callbackdialing&SrNo=" + lblCallbackSrNo.Text);
            else
                Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text)) + "&SrNo=" + lblCallbackSrNo.Text);
        }
        else
        {
            lblCallbackErrorMessage.Text = "DNC Phone no(s) can not be dialed!!";
        }
    }

    /// <summary>
    /// Builds one filter from the chosen field and shows the matching master records in the search
    /// popup.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string temp = string.Empty;
        // Index 0 counts as no field chosen. The item text becomes the column name and the value
        // picks the operator: values with "date" need a valid date and match its MDY form, and
        // "Varchar" values use LIKE with wildcards. Other values compare equal; for example, City
        // with a Varchar value and input Pune gives AND City LIKE '%Pune%'.
        if (ddlSearchField.SelectedIndex > 0)
        {
            if (ddlSearchField.SelectedValue.Contains("date") && !FunctionClassObj.IsDate(SearchFieldValue.Text.Trim().Replace("'", "''")))
            {
                lblMsg.Text = "Date format wrong !!";
                return;
            }

            temp = "AND " + ddlSearchField.SelectedItem.Text + " " + ((ddlSearchField.SelectedValue.Contains("date")) ? "='" + FunctionClassObj.DateToMDY(SearchFieldValue.Text.Trim().Replace("'", "''")) + "'" : ddlSearchField.SelectedValue.Contains("Varchar") ? "LIKE '%" + SearchFieldValue.Text.Trim().Replace("'", "''") + "%'" : "='" + SearchFieldValue.Text.Trim().Replace("'", "''") + "'");
        }

        if (!string.IsNullOrEmpty(temp))
        {
            DataTable dtTemp1 = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 1 " + temp);

            // With hidden numbers, the Phone_No column is removed before binding.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            {
                dtTemp1.Columns.Remove("Phone_No");
                dtTemp1.AcceptChanges();
            }

            gvSearchResult.DataSource = dtTemp1;
            gvSearchResult.DataBind();
        }
        else
        {
            // WHERE 1 = 2 returns no rows but keeps the table's columns, so the grid renders
            // empty.
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        // The popup is shown after every search, including an empty or failed date.
        ModalPopupExtender1.Show();
    }

    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        // The second cell is read as Master_Id, so the grid's column order matters.
        string MasterId = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        txtCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master Where Master_Id=" + FunctionClassObj.StringToInt(MasterId));
    }
    /// <summary>
    /// Only opens the search popup; the search itself runs in btnSearch_Click.
    /// </summary>
    protected void ImgBtnSearch_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Sets the CRM state to Idle and reloads the page with a GET. Page_Load then runs its
    /// first-load path again, and view state such as the counters and IsCustomUrlOpen starts fresh.
    /// </summary>
    protected void btnTakeNextCall_Click(object sender, EventArgs e)
    {
        base.UpdateCRMState("Idle");
        Response.Redirect("callwaiting.aspx");
    }
    
    /// <summary>
    /// Page method returning the active progressive campaigns of a process as XML. A campaign
    /// qualifies with status True and today within its start and end dates, or with type Inbound.
    /// Both columns are mapped as attributes, so each row becomes one element carrying Campaign_Id
    /// and Campaign_Name.
    /// </summary>
    [WebMethod]
    public static string GetDropDownDataWM(string PID)
    {
        // A static method has no page instance, so it creates its own helper object.
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataSet dsData = new DataSet();
        DataTable dt = FunctionClassObj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound') AND Process_Id=" + FunctionClassObj.StringToInt(PID) + " AND Dial_Mode='Progressive'");
        // Merge copies the result into the empty set, so Tables[0] is that result.
        dsData.Merge(dt);
        dsData.Tables[0].Columns[0].ColumnMapping = MappingType.Attribute;
        dsData.Tables[0].Columns[1].ColumnMapping = MappingType.Attribute;
        return dsData.GetXml();
    }

    /// <summary>
    /// Static counterpart of Page_Load's session redirects and of CheckCalls' due-callback check,
    /// for callers without page state. It returns a URL to go to, "CallBackManagement" when due
    /// callbacks exist, or an empty string. The caller supplies the counter and settings, and this
    /// method does not reset LastCallBackCount.
    /// </summary>
    [WebMethod]
    public static string CheckSession(string AgentName, string No_Callback_On_Manual, int CallbackPopupTime, int LastCallBackCount)
	{
        FunciotnClass FunctionClassObj = new FunciotnClass();
        // A fresh MyDataPage instance supplies the custom URL lookups outside a page request.
        MyDataPage myDataPage = new MyDataPage();
        string callwaitingRedirectURL = "";
        string URL = myDataPage.getCustomURLFromCampaign("0");
        // Same priority as Page_Load: a callback first, then a queued manual or dialer-started
        // number.
        if (System.Web.HttpContext.Current.Session["CallBackPhoneNo"] != null && System.Web.HttpContext.Current.Session["SrNo"] != null)
        {
            if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(System.Web.HttpContext.Current.Session["Pid"]))))
            {
                if (!string.IsNullOrEmpty(URL) && myDataPage.isOpenCustomizeURLOnly("0"))
                    callwaitingRedirectURL = URL.Replace("##Agent_Name##", System.Web.HttpContext.Current.Session["Agent_Name"].ToString()).Replace("##ExtNo##", System.Web.HttpContext.Current.Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString()))) + "&callmode=callbackdialing&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + System.Web.HttpContext.Current.Session["Extention_No"].ToString();
                else
                    callwaitingRedirectURL = "CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString();
            }
        }
        else if (System.Web.HttpContext.Current.Session["Agent_Name"] != null && System.Web.HttpContext.Current.Session["Phone_No"] != null && System.Web.HttpContext.Current.Session["LogId"] == null && System.Web.HttpContext.Current.Session["SrNo"] != null
        && !FunctionClassObj.IsDNCNumber(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(System.Web.HttpContext.Current.Session["Pid"]))))
        {
            if (System.Web.HttpContext.Current.Session["dialerincoming"] != null && System.Web.HttpContext.Current.Session["dialerincoming"].ToString() == "dialerincoming")
            {
                if (!string.IsNullOrEmpty(URL) && myDataPage.isOpenCustomizeURLOnly("0"))
                    callwaitingRedirectURL = URL.Replace("##Agent_Name##", System.Web.HttpContext.Current.Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString()))).Replace("##ExtNo##", System.Web.HttpContext.Current.Session["Extention_No"].ToString()) + "&callmode=dialerincoming&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + System.Web.HttpContext.Current.Session["Extention_No"].ToString();
                else
                    callwaitingRedirectURL = "CallTransfer.aspx?callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString();
            }
            else if (!string.IsNullOrEmpty(URL) && myDataPage.isOpenCustomizeURLOnly("0"))
            {
                callwaitingRedirectURL = URL.Replace("##Agent_Name##", System.Web.HttpContext.Current.Session["Agent_Name"].ToString()).Replace("##ExtNo##", System.Web.HttpContext.Current.Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString()))) + "&callmode=manualdialing&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + System.Web.HttpContext.Current.Session["Extention_No"].ToString();
            }
            else
            {
                callwaitingRedirectURL = "CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(System.Web.HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + System.Web.HttpContext.Current.Session["SrNo"].ToString();
            }
        }

        // Uses the same one-day-back to CallbackPopupTime-ahead window as CheckCalls, and replaces
        // any redirect chosen above.
        if (No_Callback_On_Manual == "False" && CallbackPopupTime != 0 && LastCallBackCount >= 20)
        {
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(System.Web.HttpContext.Current.Session["Pid"]) + "_Master t1 JOIN Campaign_" + System.Web.HttpContext.Current.Session["pid"].ToString() +
                            "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 "
                            + Convert.ToString(System.Web.HttpContext.Current.Session["CallBack_Condition"]) +
                            " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                callwaitingRedirectURL = "CallBackManagement";
        }
        // Checked last, so a queued callmodeurl overrides everything above. Unlike CheckCalls, it
        // is not cleared from session here.
        if (System.Web.HttpContext.Current.Session["callmodeurl"] != null)
           callwaitingRedirectURL = System.Web.HttpContext.Current.Session["callmodeurl"].ToString();

        return callwaitingRedirectURL;
	}
    
    /// <summary>
    /// Writes the chosen callback date and time and releases the hold, like btnConfirmOk_Click. It
    /// skips date validation, does not hide the popup and leaves CallbackdialHold set.
    /// </summary>
    protected void ImageButton12_Click(object sender, ImageClickEventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + (FunctionClassObj.ConvertMdy(txtCallBakcDate.Text) ?? "").Replace("'", "''") + " " + FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue).ToString("00") + ":" + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue).ToString("00") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
    }
   
    /// <summary>
    /// Performs a blocking HTTP GET and returns the response body, or the exception message on
    /// failure, so callers never see an exception. Setting Proxy to null sends the request without
    /// a proxy, and the reader is closed in finally.
    /// </summary>
    public string ExecuteURLInBackground(String URLString)
    {
        String urlText = string.Empty;

        StreamReader streamReader = null;
        try
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(URLString);
            request.Proxy = null;
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            streamReader = new StreamReader(response.GetResponseStream());
            urlText = streamReader.ReadToEnd();
        }
        catch (Exception ec)
        {
            urlText = ec.Message;
        }
        finally
        {
            if (streamReader != null)
            {
                streamReader.Close();
            }

        }

        return urlText;
    }



}
