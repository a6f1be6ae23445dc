/*
 * Runs an agent's waiting screen for calls and emails. On the first request, Page_Load copies
 * process, campaign and extension settings into hidden labels and view state. On later requests,
 * Timer1_Tick reads those values and polls the agent's Admin_Extention_Master row. Depending on
 * CRM_State and the call state, a tick counts down a break, shows a new email ticket, logs a
 * missed call, redirects to a call-handling page, or offers a due callback. Button handlers cover
 * manual dialing, breaks, master-data search and callback rescheduling. They share Session keys,
 * ViewState counters and the labels lblStartTime, Master_Id and lblstr2, so a value set on one
 * tick or click is read by a later one.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

/// <summary>
/// IRequiresSessionState gives the page read/write session access, which it needs because nearly
/// every handler reads and writes Session keys. Calls prefixed with base (UpdateCRMState,
/// getCampaignId, getCustomURLFromCampaign) resolve to MyDataPage.
/// </summary>
public class _CallWaiting : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected Button btnTime;
    protected Label Label1;
    protected LinkButton lnkShowDetail;
    protected Button btnAgentState;
    protected Label lblBreakTimer;
    protected Button btnManualDialOn;
    /// <summary>
    /// Non-empty text here marks a call or email in progress. Timer1_Tick sets it once per call,
    /// the missed-call path clears it, and btnDial_Click refuses to dial while it holds a value.
    /// </summary>
    protected Label lblStartTime;
    protected Label lblCaller_Id;
    protected Label Master_Id;
    /// <summary>
    /// Holds a minimum caller-ID length read at first load. Timer1_Tick ignores a caller ID shorter
    /// than this, and a value of 0 lets any length through.
    /// </summary>
    protected Label Popup_Length;
    protected Label ACD_Code;
    protected Label Show_Caller_Id;
    /// <summary>
    /// Compared with the literal "False" by the callback checks. Page_Load fills it only when the
    /// extension starts in manual mode, ManualDial fills it when manual mode is turned on, and
    /// ManualDial sets it to "False" when manual mode is turned off.
    /// </summary>
    protected Label No_Callback_On_Manual;
    protected Label Stop_Call_Back;
    protected Label Allow_Callback_Reshedule;
    protected Timer Timer1;
    /// <summary>
    /// Break allowance in seconds (break_time * 60), set when a break starts and used as the start
    /// of the countdown each tick.
    /// </summary>
    protected Label lblBreakTime;
    /// <summary>
    /// Campaign id resolved on the last tick that saw a call. lnkShowDetail_Click reads it to
    /// report the Incoming state against the same campaign.
    /// </summary>
    protected Label lblstr2;
    /// <summary>
    /// Keeps the text of the extension-state query that Timer1_Tick runs; only the text is stored
    /// here, and the query is rebuilt each tick.
    /// </summary>
    protected Label lblSQLStateMent;
    protected Label Call_back_Interval_Time;
    protected UpdatePanel UpdatePanel1;
    protected Label lblbreak;
    protected Label Label2;
    protected CompareValidator CompareValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected DropDownList ddlBreak;
    protected Label lblPhoneNo;
    protected TextBox txtCaller_Id;
    protected Button ImgBtnSearch;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender3;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected Button btnDial;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HtmlTable CallingTable;
    protected Label lblSelectDisposition;
    protected DropDownList ddlDisposition;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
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
    protected HtmlTable SoftwareBackColor;
    /// <summary>
    /// This label and the callback labels below feed the reschedule popup. They carry the held
    /// callback's SrNo, number, type and due time from the tick that found it to the OK or Cancel
    /// handler.
    /// </summary>
    protected Label lblCallbackSrNo;
    protected ImageButton ImageButton12;
    protected Label Label22;
    protected Label lblCallBackPhoneNo;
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

    public DataTable dtProcessMaster;
    public DataTable dtProcessMasterUnique;
    public DataTable dtProcess;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    HtmlGenericControl myFrame;
    /// <summary>
    /// Counts timer ticks since the last callback lookup and is stored in ViewState so it survives
    /// the partial postbacks the timer causes. A missing entry reads as 0. Timer1_Tick runs a
    /// lookup once this count exceeds the configured interval, and resets it to 0 only when it
    /// shows the reschedule popup.
    /// </summary>
    public int CallbackCheckTime
    {
        get
        {
            if (ViewState["CallbackCheckTime"] == null)
                return 0;
            return (FunctionClassObj.StringToInt(ViewState["CallbackCheckTime"].ToString()));
        }
        set { ViewState["CallbackCheckTime"] = value; }
    }

    /// <summary>
    /// Counts ticks toward the upcoming-callback popup check. Timer1_Tick raises it by one per tick
    /// up to 10 and holds it there. Once it reaches 10, the due-callback count query runs on every
    /// tick until a match sets it back to 0.
    /// </summary>
    public int LastCallBackCount
    {
        get
        {
            if (ViewState["LastCallBackCount"] == null)
                return 0;
            return (FunctionClassObj.StringToInt(ViewState["LastCallBackCount"].ToString()));
        }
        set { ViewState["LastCallBackCount"] = value; }
    }

    /// <summary>
    /// Look-ahead window in minutes for the upcoming-callback popup, loaded once from
    /// Process.Callback_Popup_Time. Zero turns that popup check off.
    /// </summary>
    public int CallbackPopupTime
    {
        get
        {
            if (ViewState["CallbackPopupTime"] == null)
                return 0;
            return (FunctionClassObj.StringToInt(ViewState["CallbackPopupTime"].ToString()));
        }
        set { ViewState["CallbackPopupTime"] = value; }
    }

    /// <summary>
    /// Per-request working values that only Timer1_Tick fills from the extension row. They are not
    /// kept across postbacks, so other handlers read the labels instead.
    /// </summary>
    private string Caller_Id, State;
    private int Log_Id;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    /// <summary>
    /// Typed view of the request's profile, cast from Context.Profile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(Context.Profile));
        }
    }
    /// <summary>
    /// Typed view of the running application object, cast from Context.ApplicationInstance.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Runs on every request, including each timer postback. It hides the error panel and loads
    /// settings only on the first request. It then checks Session for a callback or dialer call
    /// queued by another page and redirects to the matching call page, which also cuts short a
    /// timer postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            // Passing false means the response is not ended, so the rest of Page_Load still runs
            // for this request after the redirect is queued.
            if (Session["Agent_Name"] == null)
            {
                Response.Redirect("login.aspx?Status=Logout", false);
            }
            // Settings are read once per page visit and kept in label text, which view state
            // carries across postbacks. Timer ticks therefore do not re-query them.
            if (!IsPostBack)
            {
                FunctionClassObj.BindDropDown(ref ddlSearchField, "SELECT Field_Type,Field_Name FROM Process_Master WHERE pid = " + Convert.ToString(Session["Pid"]) + " and Agent_Visible = 1 ORDER BY Order_No");
                Allow_Callback_Reshedule.Text = FunctionClassObj.ExecuteScalarString("SELECT Allow_Callback_Reshedule FROM Process WHERE Pid = " + System.Convert.ToString(Session["Pid"]));
                Show_Caller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]));
                Popup_Length.Text = FunctionClassObj.ExecuteScalarString("SELECT Popup_Length FROM Process WHERE Pid=" + System.Convert.ToString(Session["Pid"]));
                Call_back_Interval_Time.Text = FunctionClassObj.ExecuteScalarString("SELECT Call_back_Interval_Time FROM Process WHERE Pid=" + System.Convert.ToString(Session["Pid"]));
                Stop_Call_Back.Text = FunctionClassObj.ExecuteScalarString("SELECT Stop_Call_Back FROM Process WHERE Pid=" + System.Convert.ToString(Session["Pid"]));
                // Shows the current server time as day, full month name, year and 12-hour time
                // with AM/PM. Timer1_Tick refreshes this each tick.
                btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    // The stored colour value is prefixed with "#" and cached in ViewState so
                    // later code on this page can reuse it.
                    SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor;
                }
                // A zero result disables the upcoming-callback popup block at the end of
                // Timer1_Tick.
                CallbackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                // If the extension is already in manual mode, the toggle button is set to its
                // "off" wording in red. Its text doubles as the state that ManualDial branches on.
                // The process's No_Callback_On_Manual setting is also loaded here, and it can stop
                // callback polling.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Manual_On = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = System.Drawing.Color.Red;
                    No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                }
                string DialerState = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
                // An agent already on break gets no dialing or disposition controls, only the
                // state label.
                if (DialerState == "Break")
                {
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    btnManualDialOn.Visible = false;
                }
                else
                {
                    // Process.Manual_Dialing (null treated as 0) sets one visibility value for the
                    // search button, number label, number box and dial button.
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Dialing,0) FROM Process WHERE Pid = " + Session["Pid"].ToString()));

                    // The manual-mode toggle appears only when manual dialing is visible and the
                    // session campaign has Manual_Mode_On set.
                    if (lblPhoneNo.Visible && System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                    {
                        btnManualDialOn.Visible = true;
                    }
                    else
                    {
                        btnManualDialOn.Visible = false;
                    }

                    // When phone numbers are hidden, the agent types a master id instead;
                    // btnDial_Click resolves the input the same way.
                    if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                    {
                        lblPhoneNo.Text = "Enter Master Id ";
                    }

                    lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = CompareValidator2.Enabled = Label2.Visible = true;
                }
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Break_Id,Break_Name FROM Agent_Break_Master WHERE Break_Id > 0 ORDER BY Break_Name");
                // "Fresh Call" is inserted as the second entry, after whatever BindDropDown put
                // first. An empty list would make the insert throw, and the catch below would show
                // the message.
                ddlDisposition.Items.Insert(1, "Fresh Call");
                // Pressing Enter (key code 13) in the number box clicks the dial button in the
                // browser. Returning false stops the default form submit, so only the dial handler
                // fires.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('" + btnDial.UniqueID + "').click();return false;}} else {return true}; ");
                // Clears values left by an earlier visit so a new disposition or serial number
                // must be chosen again.
                Session["LastSrNo"] = null;
                Session["Disposition"] = null;
                UpdatePanel2.Update();
                txtCaller_Id.Focus();
            }
            // Custom URL template for campaign "0". The redirects below use it when it is set and
            // isOpenCustomizeURLOnly("0") holds.
            string hosturl = getCustomURLFromCampaign("0");
            // A callback queued in Session (CallBackPhoneNo and SrNo) is dialed straight away. The
            // number comes from Session["Phone_No"] reduced to digits, and it is skipped if
            // IsDNCNumber flags it.
            if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                    {
                        // The template's ##Agent_Name## and ##PhoneNo## tokens are replaced, and
                        // the mode and serial number are appended. For example,
                        // "x.aspx?a=##Agent_Name##&p=##PhoneNo##" for agent "agent1" becomes
                        // "x.aspx?a=agent1&p=<encrypted
                        // digits>&callmode=callbackdialing&SrNo=<SrNo>".
                        Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=callbackdialing&SrNo=" + Session["SrNo"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?pageName=CallWaiting1&callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (Session["dialerincoming"] != null && Session["dialerincoming"].ToString() == "dialerincoming")
                    {
                        if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=dialerincoming&SrNo=" + Session["SrNo"].ToString());
                        }
                        else
                        {
                            Response.Redirect("CallTransfer.aspx?pageName=CallWaiting2&callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=dialerincoming&SrNo=" + Session["SrNo"].ToString());
                        }
                        else
                        {
                            Response.Redirect("CallTransfer.aspx?pageName=CallWaiting3&callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                        }
                    }
                }
            }
            // Adds the session's company name to the page title on every request.
            Title = Title + " " + System.Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            // Any failure in the steps above is shown in the error panel instead of failing the
            // page.
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// The polling heart of the page. On each tick it first runs any redirect that
    /// lnkShowDetail_Click deferred, then refreshes the clock and reads CRM_State. Break gives a
    /// countdown, email shows the ticket, and any other state inspects the call row or looks for
    /// work. The upcoming-callback popup check runs last.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            // lnkShowDetail_Click stores a CallTransfer URL here after opening a custom URL in a
            // popup. The key is cleared before the redirect so it fires only once.
            if (Session["callmodeurl"] != null)
            {
                string redirectUrl = Session["callmodeurl"].ToString();
                Session["callmodeurl"] = null;
                Response.Redirect(redirectUrl);
            }
            btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            string DialerState = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            if (DialerState == "Break")
            {
                // Remaining break equals the allowance minus the seconds since State_Time. For
                // example, a 15-minute break gives 900, and after 300 seconds SecToHour receives
                // 600. After the allowance runs out, the value passed goes negative.
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar("SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'"));
            }
            else if (DialerState.ToLower().Trim() == "email")
            {
                //Email Handling in Admin_Extention_Master
                lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Ticket_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // A ticket id above 0 means an email is assigned. The details link is shown and
                // the state button is hidden.
                if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
                {
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;
                    // The start time is stamped only on the first tick that sees the email, so
                    // later ticks keep the original time.
                    if (string.IsNullOrEmpty(lblStartTime.Text))
                    {
                        Session["Start_Time"] = lblStartTime.Text = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    }
                }
            }
            else
            {
                // The filter on Caller_Id IS NOT NULL means a row comes back only while a call is
                // attached to the extension. With no row, control falls to the email-ticket and
                // callback branch further down.
                lblSQLStateMent.Text = "SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Caller_Id IS NOT NULL AND Extention_No = '" + Session["Extention_No"].ToString() + "'";
                dtTemp = FunctionClassObj.GetData(lblSQLStateMent.Text);
                if (dtTemp.Rows.Count > 0)
                {
                    // Popup_Length is compared with the raw Caller_Id length before digits are
                    // extracted. For example, with a setting of 10, "98765" is ignored until a
                    // 10-character ID arrives, and a setting of 0 accepts any length.
                    if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text))
                    {
                        // Keeps only the digits of the caller ID; the label, the field and the
                        // later queries all use this digits-only form.
                        lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());
                        ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();
                        // The campaign is resolved from the ACD code and process id and copied to
                        // lblstr2 so the detail-link handler uses the same campaign.
                        string Campaign_Id = base.getCampaignId(ACD_Code.Text, Session["pid"].ToString());
                        lblstr2.Text = Campaign_Id;
                        if (!string.IsNullOrEmpty(Caller_Id))
                        {
                            // The call's start time is fixed on the first tick that sees it. Later
                            // ticks keep it because the label persists through view state.
                            if (string.IsNullOrEmpty(lblStartTime.Text))
                            {
                                Session["Start_Time"] = lblStartTime.Text = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                            }
                            // The master id is looked up once per call and cached in the label for
                            // the redirect URLs.
                            if (string.IsNullOrEmpty(Master_Id.Text))
                            {
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                            }
                            State = dtTemp.Rows[0]["State"].ToString().Trim();
                            Label1.Text = "State " + State + " - " + dtTemp.Rows[0]["State"].ToString().Trim();
                            btnAgentState.Visible = true;
                            string CallType = "In";
                            // A positive SrNo on the extension row means the call belongs to a
                            // campaign record, so it is reported as an outbound call; otherwise it
                            // is inbound.
                            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                            {
                                CallType = "Out";

                            }
                            // WRAP or IDLE while a caller ID is still attached means the call
                            // ended unanswered. The call is logged as Missed, its campaign mapping
                            // is marked Missed, the CRM state is updated, and the start time and
                            // master id are cleared so the next call starts fresh.
                            if (State == "WRAP" || State == "IDLE")
                            {
                                string strSrNo = "0";
                                string Master_Id1 = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);

                                // The serial number comes from the extension row when it is
                                // positive. Otherwise getCampaignSrNo looks one up for the
                                // caller's master id, process and campaign.
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    strSrNo = dtTemp.Rows[0]["SrNo"].ToString();
                                }
                                else
                                {
                                    int SrNo = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id1), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(Campaign_Id), 1);
                                    strSrNo = SrNo.ToString();
                                }
                                string DID_No = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

                                // One command carries two statements: a Missed row for
                                // Process_<pid>_Log and the mapping update. Duration is the whole
                                // elapsed seconds divided by 60 plus the leftover seconds over
                                // 100. For example, 125 seconds gives 125/60 plus 5/100.
                                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration,CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo,DID_No) VALUES(" + Master_Id1 + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','" + lblStartTime.Text + "',GETDATE(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) % 60)/100)),'Missed','Missed','" + Campaign_Id + "','" + strSrNo + "',0,'" + DID_No + "');UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(strSrNo) + "'");
                                base.UpdateCRMState("Missed", FunctionClassObj.StringToInt(Campaign_Id), CallType);
                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = State + "Waiting for call...";
                                Page.Title = "Call Waiting";
                                Session["Start_Time"] = lblStartTime.Text = "";
                                Master_Id.Text = string.Empty;
                            }
                            else if (State == "INCOMING")
                            {
                                base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(Campaign_Id), CallType);
                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                                string hosturl = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());
                                if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                {
                                    // An inbound call (SrNo 0) whose number matches more than one
                                    // master record goes to the intermediate page to pick a
                                    // record. Otherwise the custom URL opens with campaign, SrNo
                                    // and master id.
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                    {
                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                        }
                                        else
                                        {
                                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                                // If no campaign custom URL applied, the DID attached to the
                                // extension may carry its own URL. That URL is used only when
                                // isCustomizeURL does not read "True" and the URL is non-empty. It
                                // replaces ##Phone_No## with the unencrypted caller ID.
                                DataTable dtDidUrlConfig = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                if (dtDidUrlConfig.Rows.Count > 0)
                                {
                                    if (dtDidUrlConfig.Rows[0]["isCustomizeURL"].ToString() != "True")
                                    {
                                        if (!string.IsNullOrEmpty(dtDidUrlConfig.Rows[0]["DID_Customize_URL"].ToString()))
                                        {
                                            Response.Redirect(dtDidUrlConfig.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", Caller_Id));
                                        }
                                    }
                                }
                                // Fallback to CallTransfer.aspx. The ClientId parameter is added
                                // only when the extension row has a Client_Id, and inbound calls
                                // with duplicate master records again go to the intermediate page.
                                if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                    {
                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx?pageName=CallWaiting4&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?pageName=CallWaiting4&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?pageName=CallWaiting5&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                }
                            }
                            else
                            {
                                // Ringing is written only when the stored state differs, so
                                // repeated ticks during one ring do not keep updating it.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'") != "Ringing")
                                {
                                    base.UpdateCRMState("Ringing", FunctionClassObj.StringToInt(Campaign_Id), CallType);
                                }
                                // State is re-read after the possible update. With
                                // Open_Details_On_Ring set, a ringing call is treated as answered
                                // at once and follows the same redirect order as the INCOMING
                                // branch.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'").ToLower() == "ringing" && FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Open_Details_On_Ring,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]))))
                                {
                                    base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(Campaign_Id), CallType);
                                    Session["Start_Time"] = lblStartTime.Text;
                                    Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                                    string hosturl = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());
                                    if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                        {
                                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                            {
                                                Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            }
                                            else
                                            {
                                                Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                            }
                                        }
                                        else
                                        {
                                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                    DataTable dtDidUrlConfig = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                    if (dtDidUrlConfig.Rows.Count > 0)
                                    {
                                        if (dtDidUrlConfig.Rows[0]["isCustomizeURL"].ToString() != "True")
                                        {
                                            if (!string.IsNullOrEmpty(dtDidUrlConfig.Rows[0]["DID_Customize_URL"].ToString()))
                                            {
                                                Response.Redirect(dtDidUrlConfig.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", Caller_Id));
                                            }
                                        }
                                    }
                                    if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                        {
                                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                            {
                                                Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            }
                                            else
                                            {
                                                Response.Redirect("CallTransfer.aspx?pageName=CallWaiting6&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                            }
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx?pageName=CallWaiting6&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?pageName=CallWaiting7&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                                // Without Open_Details_On_Ring, the agent sees the caller and a
                                // link to open the details by hand.
                                lnkShowDetail.Visible = true;

                                // Show_Caller_Id holds the process's Hide_Phone_No value, so false
                                // shows the number after the caller name and true shows only the
                                // name.
                                if (!Convert.ToBoolean(Show_Caller_Id.Text))
                                {
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + Caller_Id + "'") + " calling from " + Caller_Id;
                                }
                                else
                                {
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + Caller_Id + "'") + " calling ";
                                }
                                Page.Title = "call";
                                btnAgentState.Visible = false;
                            }
                        }
                    }
                }
                else
                {

                    // With no call attached, the newest unchecked ticket assigned to this agent in
                    // this process is fetched; a positive id makes it the agent's current email.
                    lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ticket_Id FROM Ticket_Master WHERE Process_Id = " + Session["Pid"].ToString() + " AND isAssigned = 1 AND Assigned_To = '" + Session["Agent_Name"].ToString() + "' AND (isChecked = 0 OR isChecked IS NULL) ORDER BY Start_Date DESC");
                    if (FunctionClassObj.StringToInt(lblCaller_Id.Text) > 0)
                    {
                        // Storing the ticket on the extension and switching CRM state to EMail
                        // makes the next tick take the email branch above.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = " + lblCaller_Id.Text + " WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                        base.UpdateCRMState("EMail");
                        lnkShowDetail.Visible = true;
                        Label1.Text = "You have a new Email";
                        Page.Title = "You have a new Email";
                        btnAgentState.Visible = false;
                    }
                    else
                    {
                        bool callbackChecked = false;
                        // Callback polling runs only when both settings read exactly "False".
                        if (Stop_Call_Back.Text == "False" && No_Callback_On_Manual.Text == "False")
                        {
                            // The counter must exceed the interval, with 60 used when the setting
                            // is 0 or less. For example, an interval of 30 triggers a lookup once
                            // the counter reaches 31.
                            if (CallbackCheckTime > (FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) > 0 ? FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) : 60))
                            {
                                callbackChecked = true;
                                // Any callbacks this agent holds are released first, so a held
                                // callback that was never resolved can be offered again.
                                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + System.Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0 WHERE Agent_ID='" + Session["Agent_Name"].ToString() + "' AND Callbackdial_on_Hold=1");
                                // getCallBack receives the process, the session's campaign list
                                // and the agent, and the first row it returns is the callback
                                // offered.
                                System.Data.DataTable dtCallback = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" +
                                    Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "'");
                                if (dtCallback.Rows.Count > 0)
                                {
                                    // When rescheduling is not allowed, the callback is dialed at
                                    // once. With a campaign custom URL, the extension is put in
                                    // manual mode and the agent is sent to that URL. Without one,
                                    // the agent goes to CallTransfer.aspx with no parameters.
                                    if (Allow_Callback_Reshedule.Text == "False")
                                    {
                                        string hosturl = base.getCustomURLFromCampaign(dtCallback.Rows[0]["Campaign_Id"].ToString());
                                        if (!string.IsNullOrEmpty(hosturl))
                                        {
                                            string CallbackurlRedirect = hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(dtCallback.Rows[0]["Phone_No"].ToString())) + "&MasterId=" + dtCallback.Rows[0]["Master_Id"].ToString();
                                            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Manual_On=1 where Extention_No='" + Session["Extention_No"].ToString() + "'");
                                            try
                                            {
                                                // Passing true ends the response after the redirect;
                                                // if that throws, the catch ends the response itself
                                                // so nothing more is rendered.
                                                Response.Redirect(CallbackurlRedirect, true);
                                            }
                                            catch (System.Exception)
                                            {
                                                Response.End();
                                            }
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx");
                                        }
                                    }
                                    else
                                    {
                                        // When rescheduling is allowed, the row is held for this
                                        // agent and the popup is shown. The ViewState hold flag
                                        // stops the counter below until OK or the DNC path of
                                        // Cancel clears it.
                                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + System.Convert.ToString(Session["Pid"]) + "_Mapping SET Agent_ID='" + Session["Agent_Name"].ToString() + "',Callbackdial_on_Hold=1 WHERE SrNo=" + FunctionClassObj.StringToInt(dtCallback.Rows[0]["SrNo"].ToString()));
                                        ViewState["CallbackdialHold"] = 1;
                                        lblCallbackSrNo.Text = dtCallback.Rows[0]["SrNo"].ToString();
                                        lblCallBackPhoneNo.Text = dtCallback.Rows[0]["Phone_No"].ToString();
                                        lblCallBackType.Text = dtCallback.Rows[0]["Call_Again_Type"].ToString() + " Callback";
                                        lblCallBackTime.Text = FunctionClassObj.ConvertMdy(dtCallback.Rows[0]["Call_Again_Time"].ToString());
                                        txtCallBakcDate.Focus();
                                        UpdatePanel3.Update();
                                        Modalpopupextender2.Show();
                                        CallbackCheckTime = 0;
                                    }
                                }

                            }
                        }
                        // The counter grows only on ticks with no lookup and no popup pending, so
                        // the interval measures idle ticks.
                        if (!callbackChecked && ViewState["CallbackdialHold"] == null)
                        {
                            CallbackCheckTime = CallbackCheckTime + 1;
                        }
                        btnAgentState.Text = "Break";
                        btnAgentState.BackColor = System.Drawing.Color.Red;
                        Label1.Text = "State : Waiting for Call ...";
                    }
                }
            }

            // Upcoming-callback popup, checked once LastCallBackCount reaches 10. It counts
            // undialed callbacks due from one day ago up to CallbackPopupTime minutes ahead. For
            // example, 15 covers the past 24 hours through 15 minutes from now.
            // Session["CallBack_Condition"] is pasted into the WHERE clause as is.
            if (No_Callback_On_Manual.Text == "False" && CallbackPopupTime != 0)
            {
                if (LastCallBackCount >= 10)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 JOIN Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 " + Session["CallBack_Condition"] + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                    {
                        LastCallBackCount = 0;
                        // A match resets the counter and asks the browser to open
                        // CallBackManagement.aspx through fn_OpenPopUp. The return skips the
                        // counter step below.
                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                        return;
                    }
                }
            }
            if (LastCallBackCount < 10)
                LastCallBackCount += 1;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            // Errors are appended in full (type and stack) and the panel is refreshed, so repeated
            // failures pile up in the message.
            ErrorMessage.Text += ex.ToString();
            UpdatePanel2.Update();
        }
    }
    /// <summary>
    /// Opens the current call or email when the agent clicks the link. It marks an email ticket
    /// checked, stamps start and pick times, re-reads the extension row and sets CRM state to
    /// Incoming. It then routes by Client_Id, SrNo and duplicate master records in the same order
    /// the timer uses.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            string hosturl = getCustomURLFromCampaign("0");
            if (Label1.Text == "You have a new Email")
            {
                // The email is recognised only by the exact label text set by the timer, and the
                // ticket is marked as checked by this agent.
                FunctionClassObj.ExecuteCommand("UPDATE Ticket_Master SET isChecked = 1,Checked_By = '" + Session["Agent_Name"].ToString() + "',Checked_On = GETDATE() WHERE Ticket_Id = " + FunctionClassObj.StringToInt(lblCaller_Id.Text));
            }
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                Session["Start_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            }
            Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // No Caller_Id filter is applied here, so Rows[0] needs the extension row to exist. If
            // it does not, the catch below shows the error.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            string CallType = "In";
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
            {
                CallType = "Out";
            }
            base.UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblstr2.Text), CallType);
            if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                    {

                        if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(txtCaller_Id.Text.Trim()))) + "&callmode=manualdialing");
                        }
                        else
                        {
                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                        }
                        else if (!string.IsNullOrEmpty(hosturl) && !isOpenCustomizeURLOnly("0"))
                        {
                            // When the custom URL is not exclusive, it opens in a client popup and
                            // the CallTransfer URL is parked in Session. The next timer tick
                            // performs that redirect.
                            Page.ClientScript.RegisterStartupScript(GetType(), "StartScript", "<script>fn_OpenPopUp('" + (hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "','CustomURL')</script>");
                            Session["callmodeurl"] = "CallTransfer.aspx?pageName=CallWaiting8&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text;
                        }
                        else
                        {
                            Response.Redirect("CallTransfer.aspx?pageName=CallWaiting9&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                    }
                    else if (!string.IsNullOrEmpty(hosturl) && !isOpenCustomizeURLOnly("0"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "StartScript", "<script>fn_OpenPopUp('" + (hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "','CustomURL')</script>");
                        Session["callmodeurl"] = "CallTransfer.aspx?pageName=CallWaiting8&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text;
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?pageName=CallWaiting9&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                    }
                }
            }
            else
            {
                // With a Client_Id, the custom URL is used whenever one is set, without the
                // isOpenCustomizeURLOnly check, and the Client_Id goes through StringToInt.
                if (!string.IsNullOrEmpty(hosturl))
                {
                    Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?pageName=CallWaiting10&callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Dials the number typed by the agent, but only while no call is in progress. The input is
    /// resolved to a phone number, then checked against DND, DNC and, optionally, campaign
    /// membership. The agent is then redirected as for other calls.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                // The timer is paused for this handler; the finally block turns it back on for
                // every exit path, including each early return.
                Timer1.Enabled = false;
                string Phone_No = string.Empty;
                // With hidden numbers, the input is first matched as a phone number. If that fails
                // and it is under 10 characters, it is read as a master id. For example, "4521"
                // finds no phone and is looked up as Master_Id 4521. As a last resort its digits
                // are used as typed.
                if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    Phone_No = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(Phone_No) && txtCaller_Id.Text.Length < 10)
                    {
                        Phone_No = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                    }
                    if (string.IsNullOrEmpty(Phone_No))
                        Phone_No = StringToPhoneNo(txtCaller_Id.Text);
                }
                else
                {
                    Phone_No = StringToPhoneNo(txtCaller_Id.Text);
                }

                // The resolved value must be non-empty and read as a number above zero; otherwise
                // the invalid-input message is shown.
                if (!string.IsNullOrEmpty(Phone_No) && FunctionClassObj.StringToDecimal(Phone_No) > 0)
                {
                    // Clears the extension's SrNo before dialing; ExecuteScalarString is used here
                    // only to run the update.
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    if (FunctionClassObj.IsDNDNumber(Phone_No, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(Phone_No) && !FunctionClassObj.IsDNCNumber(Phone_No, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            // With Call_From_Existing_Data set to 1, the number must be mapped to
                            // one of the session's campaigns. Session["lstCamapignId"] goes
                            // straight into IN (...), so it must be a comma-separated id list.
                            if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString()) == 1)
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + Phone_No + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")") == 0)
                                {
                                    ShowError.Visible = true;
                                    ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                    return;
                                }
                            }
                            string hosturl = getCustomURLFromCampaign("0");
                            if (!string.IsNullOrEmpty(hosturl))
                            {
                                // A number on more than one master record goes to the intermediate
                                // page; otherwise its master id is looked up and sent along.
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + Phone_No + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(Phone_No));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Phone_No);
                                    if (isOpenCustomizeURLOnly("0"))
                                    {
                                        Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Phone_No))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?pageName=CallWaiting11&callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(Phone_No) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                            }
                            else
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + Phone_No + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(Phone_No));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Phone_No);
                                    Response.Redirect("CallTransfer.aspx?pageName=CallWaiting12&callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(Phone_No) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                            }
                        }
                        else
                        {
                            ShowError.Visible = true;
                            ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
                            return;
                        }
                    }
                }
                else
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "please check phone no./master id is invalid!!!";
                    return;
                }
            }
            else
            {
                ShowError.Visible = true;
                ErrorMessage.Text = "You already have a call.Please attend that call first.";
                return;
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text += ex.Message;
        }
        finally
        {
            Timer1.Enabled = true;
        }
    }
    /// <summary>
    /// Marks the chosen callback dialed and clears its due time for the session campaign. The
    /// grid's row index picks the row in Session["Callback"], so that table must be in the same
    /// order as the grid.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + Session["CampaignId"].ToString());
        Timer1.Enabled = true;
    }
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The "--Select--" placeholder clears the stored disposition rather than saving it.
        if (ddlDisposition.SelectedValue != "--Select--")
        {
            Session["Disposition"] = ddlDisposition.SelectedValue;
        }
        else
        {
            Session["Disposition"] = null;
        }
    }
    /// <summary>
    /// Toggles between break and ready based on the button text. "Ready" shows while on break, so
    /// clicking it returns to Idle and restores the dialing controls. Any other text starts the
    /// break chosen in ddlBreak.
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
                // Rebuilds the same control visibility that Page_Load sets for a non-break state.
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                if (lblPhoneNo.Visible && System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                {
                    btnManualDialOn.Visible = true;
                }
                else
                {
                    btnManualDialOn.Visible = false;
                }

                if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    lblPhoneNo.Text = "Enter Master Id ";
                }

                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = Label2.Visible = true;
                CompareValidator2.Enabled = true;
                UpdatePanel2.Update();
                lblBreakTimer.Visible = false;

            }
            else
            {
                btnManualDialOn.Visible = false;
                CompareValidator2.Enabled = false;
                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = System.Drawing.Color.Green;
                // The break name and id must be read here, before the dropdown is reset to its
                // first item below.
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                int BreakId = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                string BreakName = ddlBreak.SelectedItem.Text;
                // Agent_Break_Master stores minutes; times 60 gives the seconds that the timer
                // counts down from.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + BreakId);
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                base.UpdateCRMState("Break", BreakName, BreakId);
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = Label2.Visible = false;
                ddlBreak.SelectedIndex = 0;
                UpdatePanel2.Update();
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Keeps only the characters '0' to '9' and drops everything else. For example, "(12) 345-6"
    /// returns "123456", and an input with no digits returns an empty string. A null value throws
    /// when the loop starts.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string temp = string.Empty;
        char c;
        foreach (char c_loopVariable in Value)
        {
            c = c_loopVariable;
            if (c >= '0' && c <= '9')
            {
                temp = temp + c;
            }
        }
        return temp;
    }
    protected void btnManualDialOn_Click(object sender, System.EventArgs e)
    {
        ManualDial(btnManualDialOn.Text);
    }
    /// <summary>
    /// The button text is the state. "Manual Dial On" switches manual mode on, and anything else
    /// switches it off. Each switch writes an AMS_Log row with zero duration and sets Manual_On on
    /// the extension.
    /// </summary>
    protected void ManualDial(string ManualDialString)
    {
        try
        {
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = System.Drawing.Color.Red;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + System.Convert.ToString(Session["Extention_No"]) + "','" + System.Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + System.Convert.ToString(Session["Pid"]) + "','" + System.Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Turning manual mode on reloads No_Callback_On_Manual, which can stop callback
                // polling. Turning it off sets it to "False" so polling can resume.
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + System.Convert.ToString(Session["Pid"]));
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = System.Drawing.Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + System.Convert.ToString(Session["Extention_No"]) + "','" + System.Convert.ToString(Session["Agent_Name"]) + "','Manual Dial Off','00:00:00',NULL,NULL,'" + System.Convert.ToString(Session["Pid"]) + "','" + System.Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                No_Callback_On_Manual.Text = "False";
            }
        }
        catch (System.Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
            UpdatePanel2.Update();
        }
    }
    /// <summary>
    /// Saves the rescheduled time and releases the hold. The hour and minute are padded to two
    /// digits, so 9 and 5 become "09:05" after the date. Clearing the ViewState flag lets the
    /// callback counter run again. An invalid date keeps the popup open with an error.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.IsDate(txtCallBakcDate.Text))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + System.Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + FunctionClassObj.ConvertMdy(txtCallBakcDate.Text).Replace("'", "''") + " " + FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue).ToString("00") + ":" + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue).ToString("00") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
            txtCallBakcDate.Text = "";
            UpdatePanel3.Update();
            ViewState["CallbackdialHold"] = null;
            Modalpopupextender2.Hide();
        }
        else
        {
            lblCallbackErrorMessage.Text = "Please check Invalid date format!!";
            Modalpopupextender2.Show();
        }
    }
    /// <summary>
    /// This button dials the held callback now. The number, type (without " Callback") and due time
    /// go into Session, and the agent is redirected in callbackdialing mode. A number flagged by
    /// IsDNCNumber is instead released from hold with an error message.
    /// </summary>
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(lblCallBackPhoneNo.Text), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
        {
            Session["CallBackPhoneNo"] = StringToPhoneNo(lblCallBackPhoneNo.Text);
            Session["CallAgainType"] = lblCallBackType.Text.Replace(" Callback", "");
            Session["CallBackTime"] = FunctionClassObj.ConvertMdy(lblCallBackTime.Text);
            string hosturl = getCustomURLFromCampaign("0");
            if (!string.IsNullOrEmpty(hosturl) && isOpenCustomizeURLOnly("0"))
            {
                Response.Redirect(hosturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text))) + "&callmode=callbackdialing&SrNo=" + lblCallbackSrNo.Text);
            }
            else
            {
                Response.Redirect("CallTransfer.aspx?pageName=CallWaiting13&callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text)) + "&SrNo=" + lblCallbackSrNo.Text);
            }
        }
        else
        {
            lblCallbackErrorMessage.Text = "DNC Phone no(s) can not be dialed!!";
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + System.Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0 WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
            ViewState["CallbackdialHold"] = null;
        }
    }
    /// <summary>
    /// Searches Process_&lt;pid&gt;_Master by the chosen field. The item text is the column name,
    /// and the item value decides the comparison. A value with "date" needs a valid date and is
    /// matched exactly after DateToMDY. A value with "Varchar" uses LIKE '%text%', and any other
    /// value uses an exact match. Contains is case-sensitive.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string FilterString = string.Empty;
        if (ddlSearchField.SelectedIndex > 0)
        {
            if (ddlSearchField.SelectedValue.Contains("date") && !FunctionClassObj.IsDate(SearchFieldValue.Text.Trim().Replace("'", "''")))
            {
                lblMsg.Text = "Date format wrong !!";
                return;
            }
            // The column name is bracket-quoted with ] doubled, and quotes in the value are
            // doubled before it goes into the filter.
            FilterString = "AND [" + ddlSearchField.SelectedItem.Text.Replace("]", "]]") + "] " + (ddlSearchField.SelectedValue.Contains("date") ? "='" + FunctionClassObj.DateToMDY(SearchFieldValue.Text.Trim().Replace("'", "''")).Replace("'", "''") + "'" : (ddlSearchField.SelectedValue.Contains("Varchar") ? "LIKE '%" + SearchFieldValue.Text.Trim().Replace("'", "''") + "%'" : "='" + SearchFieldValue.Text.Trim().Replace("'", "''") + "'"));
        }
        if (!string.IsNullOrEmpty(FilterString))
        {
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 1 " + FilterString);
            if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            {
                // Hidden-number processes drop the Phone_No column before binding, so the grid
                // never shows it.
                dt.Columns.Remove("Phone_No");
                dt.AcceptChanges();
            }
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else
        {
            // With no field chosen, WHERE 1 = 2 returns no rows but keeps the columns, so the grid
            // binds empty. The popup is shown in every case.
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        ModalPopupExtender1.Show();
    }
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        // The second cell of the selected row is read as the master id. The box then gets that id
        // when numbers are hidden, or the phone number looked up for it.
        string MasterId = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        if (System.Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            txtCaller_Id.Text = FunctionClassObj.StringToInt(MasterId).ToString();
        else
            txtCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master Where Master_Id=" + FunctionClassObj.StringToInt(MasterId));
    }
}
