/*
 * Runs an agent's call-waiting screen in a web dialer. On the first load it reads the process and
 * campaign setup and the agent's extension row to lay out the break, manual-dial and disposition
 * controls. On each load or auto-dial postback it checks the extension's state in the database and
 * redirects to a call page (CallTransfer.aspx, CallTransferIntermediate.aspx, a search page or a
 * campaign custom URL) once a call is outgoing, incoming or a callback is due. State is shared
 * through Session, through labels and hidden fields that carry settings between postbacks, and
 * through ViewState counters that pace the callback reminder. Two static web methods serve client
 * script: a session poll that returns a redirect target, and an XML list of progressive campaigns.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class _CallWaiting : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region controls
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
    /// Only read on the server: CheckCalls starts a callback dial when its text equals exactly
    /// "CallBack" and the Stop_Call_Back and No_Callback_On_Manual labels both read "False".
    /// </summary>
    protected TextBox crState;
    protected Label lblStartTime;
    protected Label lblCaller_Id;
    protected Label Master_Id;
    protected Label Popup_Length;
    protected Label lblPhoneNoLength;
    protected Label ACD_Code;
    protected Label Show_Caller_Id;
    protected Label No_Callback_On_Manual;
    protected Label Stop_Call_Back;
    protected Label Allow_Callback_Reshedule;
    protected CheckBox Prevent_CallWaiting;
    /// <summary>
    /// Set when the custom-URL popup has been opened for the current call. While it is checked, a
    /// CheckCalls poll that still sees the call as INCOMING returns early, so the popup is not
    /// opened again on every poll.
    /// </summary>
    protected CheckBox IsCustomUrlOpen;
    protected CheckBox Open_Search_If_RecordNotExist;
    protected CheckBox Enable_Show_Detail;
    protected CheckBox Use_Evvatra;
    protected System.Web.UI.Timer Timer1;
    /// <summary>
    /// Mirrors CallbackPopupTime for client script, because the static CheckSession web method
    /// cannot read ViewState and receives the value as an argument.
    /// </summary>
    protected HiddenField HidCallbackPopupTime;
    /// <summary>
    /// Page_Load sets this to "true" on every request. CheckCalls refreshes the clock and the break
    /// countdown on the server only when it reads "false".
    /// </summary>
    protected HiddenField EnableSignalr;
    /// <summary>
    /// Holds the fully expanded custom URL that the client-side OpenPopUp() opens when the agent
    /// works in take-next-call mode.
    /// </summary>
    protected HiddenField CustomUrl;
    /// <summary>
    /// Break allowance in seconds (break_time * 60), used as the starting value of the break
    /// countdown.
    /// </summary>
    protected Label lblBreakTime;
    protected Button btnAutoDial;
    protected Button btnAutoBreak;
    /// <summary>
    /// Campaign id that CheckCalls resolved for the ringing call; lnkShowDetail_Click reads it back
    /// when the agent picks the call up.
    /// </summary>
    protected Label lblstr2;
    /// <summary>
    /// Keeps the exact sp_callWaiting statement text that CheckCalls runs, so the statement is
    /// visible on the page.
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
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected DropDownList SAN_Prefix;
    protected TextBox txtCaller_Id;
    protected Button ImgBtnSearch;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender3;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected Button btnDial;
    protected HtmlGenericControl CallingTable;
    protected Label lblSelectDisposition;
    protected DropDownList ddlDisposition;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected HiddenField HiddenField1;
    protected AjaxControlToolkit.ModalPopupExtender Modalpopupextender4;
    protected HiddenField HiddenField3;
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
    /// Receives the extension's telephony State on every CheckCalls poll so client script can
    /// compare the state before and after the poll.
    /// </summary>
    protected HiddenField PreviousState;
    protected HiddenField HiddenField2;
    protected HiddenField ChatUrl;
    protected Label Label3;
    protected Literal litcustDetails;
    protected HtmlGenericControl custDetails;
    /// <summary>
    /// Text holds the SrNo of the callback shown in the reschedule popup. ToolTip holds that
    /// callback's Master_Id, which ReshedulepopUpLog writes to the MID column.
    /// </summary>
    protected Label lblCallbackSrNo;
    protected ImageButton btnreshedulecallbackclose;
    protected Label Label22;
    protected Label lblCallBackPhoneNo;
    protected Label lblCallBackPhoneNoHid;
    protected Label lblCallBackType;
    protected Label lblCallBackTime;
    protected TextBox txtCallBakcDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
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
    #endregion

    #region instances
    /// <summary>
    /// Client used only by CallEvvaTraFunction, which reports break and ready changes through it
    /// when Use_Evvatra is checked.
    /// </summary>
    garterix garterixObj = new garterix();
    #endregion

    /// <summary>
    /// Digits-only caller number of the current call. CheckCalls cuts it to the last
    /// lblPhoneNoLength digits, and for a missed call replaces it with the number stored on the
    /// master record.
    /// </summary>
    private string Caller_Id;
    /// <summary>
    /// Trimmed State column from the sp_callWaiting row. CheckCalls branches on WRAP/IDLE,
    /// INCOMING, or any other value (treated as ringing).
    /// </summary>
    private string State;
    /// <summary>
    /// Per-request value, set only on first load from CRM_State; "Break" selects the break layout
    /// of the page.
    /// </summary>
    private string CState = "";
    /// <summary>
    /// Gives typed access to the profile of the current request by casting Context.Profile to
    /// DefaultProfile.
    /// </summary>
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Gives typed access to the application object by casting Context.ApplicationInstance to the
    /// generated global_asax class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    public DataTable dtProcessMaster;
    public DataTable dtProcessMasterUnique;
    public DataTable dtProcess;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    #region properties
    /// <summary>
    /// ViewState counter that reads 0 when absent. Each CheckCalls poll that finds no callback on
    /// hold adds 1, and it is reset to 0 when the reschedule popup is shown.
    /// </summary>
    public int CallbackCheckTime
    {
        get
        {
            if (ViewState["CallbackCheckTime"] == null) { return 0; }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["CallbackCheckTime"].ToString());
            }
        }
        set { ViewState["CallbackCheckTime"] = value; }
    }

    /// <summary>
    /// ViewState count of CheckCalls polls since the last callback-reminder query. The check at the
    /// end of CheckCalls runs when the count is at least 20, then resets it. Starting from 0, the
    /// first query therefore runs on the 21st poll and then every 20 polls after that.
    /// </summary>
    public int LastCallBackCount
    {
        get
        {
            if (ViewState["LastCallBackCount"] == null) { return 0; }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["LastCallBackCount"].ToString());
            }
        }
        set { ViewState["LastCallBackCount"] = value; }
    }

    /// <summary>
    /// Look-ahead in minutes for the callback reminder query (DATEADD(MI, ...)). Zero switches off
    /// both the reminder and the LastCallBackCount counter.
    /// </summary>
    public int CallbackPopupTime
    {
        get
        {
            if (ViewState["CallbackPopupTime"] == null) { return 0; }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["CallbackPopupTime"].ToString());
            }
        }
        set { ViewState["CallbackPopupTime"] = value; }
    }


    #endregion
    /// <summary>
    /// Handles every request, including the timer and button postbacks. The first request builds
    /// the layout from the setup tables. Every request then checks for a call in progress or a
    /// pending callback or dialer call in Session, and redirects to the matching call page when one
    /// is found.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Makes btnAgentState trigger a partial (async) postback, so the Ready/Break toggle
            // refreshes only the update panels.
            ScriptManager1.RegisterAsyncPostBackControl(btnAgentState);
            // A URL stored under this key sends the agent straight back to it. Response.Redirect
            // without a second argument ends the request here.
            if (Session["FromCAllWaiting"] != null)
            {
                Response.Redirect(Session["FromCAllWaiting"].ToString());
            }
            ShowError.Visible = false;
            ErrorMessage.Text = String.Empty;
            // Passing false keeps the request running, so the rest of Page_Load still executes
            // after this call and the redirect takes effect when the response completes.
            if (Session["Agent_Name"] == null)
            {
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            // The three includes must load in this order: the SignalR library, the generated hub
            // proxies, then the page script that uses them.
            EnableSignalr.Value = "true";
            this.Page.ClientScript.RegisterClientScriptInclude("siglnar", "Scripts/jquery.signalR-2.2.2.min.js");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "signalr/hubs");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHubCon", "Scripts/CallwaitingSignalr.js");

            // The setup below runs once per fresh GET. btnTakeNextCall_Click redirects back to
            // this page precisely to run it again.
            if (!Page.IsPostBack)
            {
                // Resets the working process and campaign to the agent's own, because CheckCalls
                // can switch Session pid and CampaignId to the campaign matched by an ACD code.
                // Session keys are matched without regard to case, so pid, Pid and PID all name
                // the same entry.
                Session["pid"] = Session["UniquePid"];
                Session["CampaignId"] = Session["UniqueCampaignId"];
                HiddenField2.Value = Session["Extention_No"].ToString();
                // Every setup read below takes Rows[0]. If the pid and campaign pair matches no
                // row, the exception falls into the catch and is shown through DisplayMessageC.
                DataTable dtSetup = FunctionClassObj.GetData("SELECT ISNULL(Use_Evvatra,0) Use_Evvatra,Process_Prefix_To_Dial,Prevent_CallWaiting,dial_mode,Manual_Mode_On,Allow_Callback_Reshedule,ISNULL(Hide_Phone_No,0)Hide_Phone_No,ISNULL(Open_Search_If_RecordNotExist,0)Open_Search_If_RecordNotExist,ISNULL(Enable_Show_Detail,0)Enable_Show_Detail,Popup_Length,Call_back_Interval_Time,Stop_Call_Back,Software_BackColor,Callback_Popup_Time,No_Callback_On_Manual ,ISNULL(Manual_Dialing,0) Manual_Dialing FROM Process WITH(NOLOCK) JOIN CAMPAIGN_MASTER WITH(NOLOCK) ON Process.pid=Campaign_Master.Process_Id WHERE Pid = " + Convert.ToString(Session["Pid"]) + " AND Campaign_Id = " + Session["CampaignId"].ToString());
                // A tooltip is set only when the context list has more than one item. Later code
                // shows SAN_Prefix only when the tooltip is non-empty, so a single option keeps
                // the dropdown hidden.
                FunctionClassObj.BindDropDown(ref SAN_Prefix, "select Context_Desc,Context_Name from Context_Master WHERE PID=" + Convert.ToString(Session["Pid"]));
                SAN_Prefix.ToolTip = SAN_Prefix.Items.Count >1?"Context To Dial":"";
                // Setup flags are copied into labels and checkboxes because later postbacks read
                // them back from these controls instead of querying the setup tables again.
                Allow_Callback_Reshedule.Text = dtSetup.Rows[0]["Allow_Callback_Reshedule"].ToString();
              
                // This label holds Hide_Phone_No. When its text is "True", numbers are hidden and
                // the dial box asks for a master id instead of a phone number.
                Show_Caller_Id.Text = dtSetup.Rows[0]["Hide_Phone_No"].ToString();
                Open_Search_If_RecordNotExist.Checked = Convert.ToBoolean(dtSetup.Rows[0]["Open_Search_If_RecordNotExist"]);
                Enable_Show_Detail.Checked = Convert.ToBoolean(dtSetup.Rows[0]["Enable_Show_Detail"]);
                Use_Evvatra.Checked = Convert.ToBoolean(dtSetup.Rows[0]["Use_Evvatra"]);
                Popup_Length.Text = dtSetup.Rows[0]["Popup_Length"].ToString();
                // The company-wide maximum length that CheckCalls uses to keep only the trailing
                // digits of an incoming caller id.
                lblPhoneNoLength.Text = FunctionClassObj.ExecuteScalarString("select TOP 1 Max_PhoneNo_Length from company_setup WITH(NOLOCK)");
                Call_back_Interval_Time.Text = dtSetup.Rows[0]["Call_back_Interval_Time"].ToString();
                Stop_Call_Back.Text = dtSetup.Rows[0]["Stop_Call_Back"].ToString();
                btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                // Reads the agent's extension row. CRM_State, Manual_On and Break_Id decide the
                // initial layout below.
                DataTable dtAdmin = FunctionClassObj.GetData("SELECT CRM_State,Manual_On,Break_Id,Break_Name FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
                CState = dtAdmin.Rows[0]["CRM_State"].ToString();
                string backcolor = dtSetup.Rows[0]["Software_BackColor"].ToString();
                // Only the exact value FFFFFF switches to the CSS class; any other value is used
                // as a hex colour after '#'.
                if (backcolor == "FFFFFF")
                {
                    SoftwareBackColor.Attributes.Add("class", "login-wrap");
                }
                else
                {
                    SoftwareBackColor.Style.Add("background", "#" + backcolor);
                }

                // Zero disables the callback reminder. The hidden field copy goes to client
                // script, which passes it back to CheckSession.
                CallbackPopupTime = FunctionClassObj.StringToInt(dtSetup.Rows[0]["Callback_Popup_Time"].ToString());
                HidCallbackPopupTime.Value = CallbackPopupTime.ToString();


                // Restores an active manual-dial mode after a reload. No_Callback_On_Manual is
                // loaded only here and in ManualDial, so otherwise the label keeps whatever text
                // the markup gives it.
                if (FunctionClassObj.StringToBoolean(dtAdmin.Rows[0]["Manual_On"].ToString()))
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = Color.Red;
                    No_Callback_On_Manual.Text = dtSetup.Rows[0]["No_Callback_On_Manual"].ToString();
                }


                // When the agent is on break, the dialing, disposition, take-next-call and
                // manual-dial controls are hidden.
                if (CState == "Break")
                {
                    SAN_Prefix.Visible = ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    btnTakeNextCall.Visible = btnManualDialOn.Visible = false;
                    // When the stored break id is positive, that break is preselected and its
                    // allowance is converted to seconds. For example, a break_time of 15 becomes
                    // 900, which SecToHour formats for the countdown label.
                    if (FunctionClassObj.StringToInt(dtAdmin.Rows[0]["Break_Id"].ToString()) > 0)
                    {
                        FunctionClassObj.SelectValue(ref ddlBreak, dtAdmin.Rows[0]["Break_Id"].ToString());
                        lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master WITH(NOLOCK) where break_id = " + dtAdmin.Rows[0]["Break_Id"].ToString());
                        lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                        lblBreakTimer.Visible = true;
                        Label1.Text = "State : On Break (" + dtAdmin.Rows[0]["Break_Name"].ToString() + ")";
                    }

                }
                else
                {
                    // Ready layout. The context picker appears only when the tooltip set above is
                    // non-empty, and the manual-dial box appears only when the process allows
                    // Manual_Dialing.
                    SAN_Prefix.Visible=SAN_Prefix.ToolTip != "";
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = FunctionClassObj.StringToBoolean(dtSetup.Rows[0]["Manual_Dialing"].ToString());
                    // The manual-dial toggle needs both manual dialing to be visible and
                    // Manual_Mode_On on the campaign.
                    if (lblPhoneNo.Visible && FunctionClassObj.StringToBoolean(dtSetup.Rows[0]["Manual_Mode_On"].ToString()))
                    {
                        btnManualDialOn.Visible = true;
                    }
                    else
                    {
                        btnManualDialOn.Visible = false;
                    }
                    // Convert.ToBoolean needs the label text to be "True" or "False"; any other
                    // text throws and ends in the catch.
                    if (Convert.ToBoolean(Show_Caller_Id.Text))
                    {
                        lblPhoneNo.Text = "Enter Master Id ";
                    }
                    // A chained assignment that makes all of these controls visible and enables
                    // the break validator in one statement.
                    btnTakeNextCall.Visible = lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = CompareValidator2.Enabled = Label2.Visible = true;
                    btnAgentState.Text = "Break";
                    btnAgentState.BackColor = Color.Red;
                    Label1.Text = "State : Waiting for Call ...";
                }

                // Dispositions are bound before "Fresh Call" is inserted at index 1, which puts it
                // after the first entry. The list must already hold at least one item, or Insert
                // throws.
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = "+ Session["Pid"].ToString() +"  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Agent_Break_Master.Break_Id,Break_Name FROM Agent_Break_Master WITH(NOLOCK) JOIN Process_Break WITH(NOLOCK) ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Session["Pid"].ToString() + " ORDER BY Break_Name ");
                ddlDisposition.Items.Insert(1, "Fresh Call");
                // Pressing Enter in the number box clicks btnDial and returns false, which stops
                // the browser's default form submit.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('"
                                 + btnDial.UniqueID + "').click();return false;}} else {return true}; ");
                // Clears values left over from a previous call so that the next call starts
                // without a stale SrNo or disposition.
                Session["LastSrNo"] = null;
                Session["Disposition"] = null;
                // Predictive campaigns hide the Dial button unless manual dial was restored as on
                // just above.
                if (dtSetup.Rows[0]["dial_Mode"].ToString().ToLower() == "predictive" && btnManualDialOn.Text!="Manual Dial Off")
                {
                    btnDial.Visible = false;
                }

                // This assignment runs last, so Prevent_CallWaiting alone decides whether Take
                // Next Call is visible, overriding the earlier settings in both the break branch
                // and the ready branch.
                Prevent_CallWaiting.Checked = FunctionClassObj.StringToBoolean(dtSetup.Rows[0]["Prevent_CallWaiting"].ToString());
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;
                // Pushes the layout changes into UpdatePanel2, which matters when this code runs
                // during a partial postback.
                UpdatePanel2.Update();
                txtCaller_Id.Focus();
            }

            // From here on, the checks run on every request, postbacks included, so a call already
            // assigned to the agent takes priority over anything else the page would do.
            string currenturl = getCustomURLFromCampaign("0");
            // A row with a phone number and a positive Master_Id in Current_Calling_Data means
            // this agent already has a call in progress, and the page resumes it.
            DataTable dtTemp1 = FunctionClassObj.GetData("SELECT * FROM Current_Calling_Data WITH(NOLOCK) WHERE Phone_No!='' AND Master_Id>0 AND Agent_Name='" + Session["Agent_Name"].ToString() + "' AND PID=" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND CID=" + Session["CampaignId"].ToString());

            if (dtTemp1.Rows.Count > 0)
            {
                // Custom URL templates carry the tokens ##Agent_Name##, ##ExtNo## and ##PhoneNo##
                // (the phone digits, encrypted). Extra parameters are appended with '&', so a
                // template is expected to contain its own query string already.
                if (!string.IsNullOrEmpty(currenturl) && isOpenCustomizeURLOnly("0"))
                {
                    Response.Redirect((currenturl.Replace("##Agent_Name##", dtTemp1.Rows[0]["Agent_Name"].ToString())
                                                               .Replace("##ExtNo##", Session["Extention_No"].ToString())
                                                               .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp1.Rows[0]["Phone_No"].ToString()))) +
                                                               "&callmode=callbackdialing&ExtNo=" + Session["Extention_No"].ToString()));
                }
                else
                {
                    // The default route rebuilds the call page from the stored row: encrypted
                    // phone, campaign from CID, Master_Id, and callType passed as PCall.
                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp1.Rows[0]["Phone_No"].ToString())) + "&Campaign_Id=" + FunctionClassObj.StringToInt(dtTemp1.Rows[0]["CID"].ToString()) + "&MasterId=" + dtTemp1.Rows[0]["Master_Id"].ToString() + "&PCall=" + dtTemp1.Rows[0]["callType"].ToString());
                }
            }
            else if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (!string.IsNullOrEmpty(currenturl) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect((currenturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString())
                                                                   .Replace("##ExtNo##", Session["Extention_No"].ToString())
                                                                   .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) +
                                                                   "&callmode=callbackdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString()));
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null && !FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
            {
                if (Session["dialerincoming"] != null && Session["dialerincoming"].ToString() == "dialerincoming")
                {
                    if (!string.IsNullOrEmpty(currenturl) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect((currenturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString())
                                                     .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())))
                                                     .Replace("##ExtNo##", Session["Extention_No"].ToString())) +
                                                    "&callmode=dialerincoming&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(currenturl) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect((currenturl.Replace("##Agent_Name##", Session["Agent_Name"].ToString())
                                                     .Replace("##ExtNo##", Session["Extention_No"].ToString())
                            .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())))) + "&callmode=manualdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }


            // Reached only when no redirect ended the request above.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
    }

    /// <summary>
    /// The handler is empty, but each tick still posts back, so Page_Load's redirect checks run on
    /// every tick.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Postback entry point for the state poll in CheckCalls.
    /// </summary>
    protected void btnAutoDial_Click(object sender, EventArgs e)
    {
        CheckCalls();
    }

    /// <summary>
    /// One poll of the agent's call state. It reads the extension row and the sp_callWaiting
    /// result, then redirects to a call page, logs a missed call, shows a ringing or email notice,
    /// or starts a due callback. It also paces the callback reminder through the ViewState
    /// counters.
    /// </summary>
    private void CheckCalls()
    {
        try
        {
            #region Code for getting url from custom table
            // A URL queued in Session is used once: the key is cleared before the redirect, so the
            // next poll does not follow it again.
            if (Session["callmodeurl"] != null)
            {
                string callmodeurl = Session["callmodeurl"].ToString();
                Session["callmodeurl"] = null;
                Response.Redirect(callmodeurl);
            }
            #endregion Code for getting url from custom table

            // CurrentTime is formatted by SQL Server as mm/dd/yyyy (style 101) plus hh:mi:ss
            // (style 108). BreakTime is the number of seconds since State_Time. Rows[0] assumes
            // the extension exists.
            DataTable dtAdmin = FunctionClassObj.GetData("SELECT Called_No,CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108) CurrentTime,CRM_State,State,Ticket_Id,DateDiff(ss,State_Time,Getdate()) BreakTime,DID_No FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            string CRM_State = dtAdmin.Rows[0]["CRM_State"].ToString();
            // Passes the telephony State of this poll to the client through PreviousState.
            PreviousState.Value = dtAdmin.Rows[0]["State"].ToString();
            
            // An outgoing or dialing extension with a called number is sent on as ManualOutgoing.
            // A custom URL is used whenever one exists, without the custom-only check made
            // elsewhere.
            if ((dtAdmin.Rows[0]["State"].ToString() == "OUTGOING" || dtAdmin.Rows[0]["State"].ToString() == "DIALING")&&dtAdmin.Rows[0]["Called_No"].ToString()!="")
            {
                string urlmode = getCustomURLFromCampaign("0");
                Session["Start_Time"] = dtAdmin.Rows[0]["CurrentTime"].ToString();
                if (string.IsNullOrEmpty(urlmode))
                {
                    Response.Redirect("CallTransfer.aspx?callmode=ManualOutgoing&Caller_Id=" + FunctionClassObj.EncryptString(dtAdmin.Rows[0]["Called_No"].ToString()));   
                }
                else
                {
                    Response.Redirect(urlmode.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(dtAdmin.Rows[0]["Called_No"].ToString())) + "&callmode=ManualOutgoing&Caller_Id=" + FunctionClassObj.EncryptString(dtAdmin.Rows[0]["Called_No"].ToString()));   
                }
}
            // This block updates the clock and the break countdown on the server only when
            // EnableSignalr reads "false".
            if (EnableSignalr.Value == "false")
            {
                btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
             
                if (CRM_State == "Break")
                {
                    // The remaining break time is the allowance minus the elapsed time. For
                    // example, 900 seconds allowed with 300 seconds used leaves 600 to show.
                    lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.StringToInt(dtAdmin.Rows[0]["Break_Time"].ToString()));
                }
            }
            // In email mode, lblCaller_Id holds the Ticket_Id instead of a phone number, and only
            // a positive id brings up the Show Detail link.
            if (CRM_State.ToLower().Trim() == "email")
            {
                lblCaller_Id.Text = dtAdmin.Rows[0]["Ticket_Id"].ToString();
                if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
                {
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;
                    // The start time is recorded only the first time the ticket is seen while
                    // lblStartTime is still blank.
                    if (string.IsNullOrEmpty(lblStartTime.Text))
                    {
                        Session["Start_Time"] = dtAdmin.Rows[0]["CurrentTime"].ToString();
                    }
                }
            }
            else
            {
                // Every other CRM state asks the stored procedure for the extension's current
                // call. An empty result drops to the callback and idle handling further down.
                lblSQLStateMent.Text = "sp_callWaiting '" + Session["Extention_No"].ToString() + "'";
                dtTemp = FunctionClassObj.GetData(lblSQLStateMent.Text);
                if (dtTemp.Rows.Count > 0)
                {
                    // The popup was already opened for a call that is still INCOMING, so nothing
                    // more is done on this poll. Any other state clears the flag.
                    if (IsCustomUrlOpen.Checked && dtTemp.Rows[0]["State"].ToString().Trim() == "INCOMING")
                    {
                        return;
                    }
                    IsCustomUrlOpen.Checked = false;
                    // A valid API_NO is dialed as a manual call through DialApiNo instead of being
                    // treated as an incoming call.
                    if (FunctionClassObj.IsPhoneNo(dtTemp.Rows[0]["API_NO"].ToString()))
                    {
                        DialApiNo(dtTemp.Rows[0]["API_NO"].ToString());
                    }
                    else if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text))
                    {

                        // An ACD code tied to a campaign switches Session pid and CampaignId to
                        // that campaign's process for this call. The missed-call branch or the
                        // next fresh load restores them.
                        if (dtTemp.Rows.Count > 0 && dtTemp.Rows[0]["ACD_Code_Ext"].ToString() != "")
                        {
                            DataTable dt = FunctionClassObj.GetData("SELECT Process_Id,CAMPAIGN_ID FROM CAMPAIGN_MASTER WITH(NOLOCK) WHERE ACD_Code='" + dtTemp.Rows[0]["ACD_Code_Ext"].ToString() + "'");
                            if (dt.Rows.Count > 0)
                            {
                                Session["pid"] = dt.Rows[0]["Process_Id"];
                                Session["CampaignId"] = dt.Rows[0]["CAMPAIGN_ID"];
                            }
                        }

                        // Keeps only the trailing lblPhoneNoLength digits. For example, 12 digits
                        // with a limit of 10 gives Substring(2, 10), dropping the first two
                        // digits. When the limit is 0 or the number is short enough, all the
                        // digits are kept.
                        if (FunctionClassObj.StringToInt(lblPhoneNoLength.Text) > 0 && StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length > FunctionClassObj.StringToInt(lblPhoneNoLength.Text))
                        {
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Substring(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length - FunctionClassObj.StringToInt(lblPhoneNoLength.Text), FunctionClassObj.StringToInt(lblPhoneNoLength.Text));
                        }
                        else
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());

                        ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();
                        // The campaign id is kept in lblstr2 so that lnkShowDetail_Click can reuse
                        // it on a later postback.
                        string CampaignId = getCampaignId(ACD_Code.Text, Session["pid"].ToString());
                        lblstr2.Text = CampaignId;
                        int masterid = 0;
                        if (!string.IsNullOrEmpty(Caller_Id))
                        {
                            // With the search option on, masterid holds a row count for the
                            // number, not an id. A count of 0 sends an INCOMING call to the search
                            // page further down.
                            if (Open_Search_If_RecordNotExist.Checked)
                            {
                                masterid = FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) Where Phone_no='" + Caller_Id + "'");
                            }
                            // The start time is captured the first time the call is seen and then
                            // kept in lblStartTime across polls, so the missed-call log measures
                            // the duration from that moment.
                            if (string.IsNullOrEmpty(lblStartTime.Text))
                            {
                                Session["Start_Time"] = lblStartTime.Text = dtAdmin.Rows[0]["CurrentTime"].ToString();
                            }

                            // Master_Id is looked up only once per call, and not at all when the
                            // search option is on and no record matched.
                            if (string.IsNullOrEmpty(Master_Id.Text))
                            {
                                if (!Open_Search_If_RecordNotExist.Checked || masterid >  0)
                                { Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id); }
                            }

                            State = dtTemp.Rows[0]["State"].ToString().Trim();
                            Label1.Text = "State " + State + " - " + dtTemp.Rows[0]["State"].ToString().Trim();
                            btnAgentState.Visible = true;
                            // Any call counts as Out when SrNo is positive; otherwise it counts as
                            // In when a DID number is present; otherwise it stays Out. The result
                            // is passed to UpdateCRMState.
                            String CallType = "Out";
                            
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    CallType = "Out";
                                }
                                else if(!string.IsNullOrEmpty(dtTemp.Rows[0]["DID_No"].ToString()))
                                { CallType = "In"; }

                            // The call reached WRAP or IDLE while the agent was still on this
                            // page, so it is logged as Missed and the screen returns to waiting.
                            if (State == "WRAP" || State == "IDLE")
                            {
                                string SrNo = "0";
                                string MasterId = "0";
                                // A campaign call already has its SrNo, and the master comes from
                                // the mapping's Customer_Id. Otherwise the master is found by
                                // phone, and its campaign SrNo is resolved through
                                // getCampaignSrNo.
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    SrNo = dtTemp.Rows[0]["SrNo"].ToString();

                                    MasterId = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id From Campaign_" + Session["pid"].ToString() + "_Mapping WITH(NOLOCK) WHERE SrNo=" + SrNo);
                                }
                                else
                                {
                                    MasterId = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                                    SrNo = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(MasterId), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(CampaignId), 1).ToString();
                                }
                                string did_no = dtAdmin.Rows[0]["DID_No"].ToString();
                                // Logging is skipped only when MasterId is the literal "0".
                                if (MasterId != "0")
                                {
                                    // The log stores the phone number saved on the master record,
                                    // not the caller id as received.
                                    Caller_Id = FunctionClassObj.ExecuteScalarString("SELECT Phone_No from Process_" + Session["pid"].ToString() + "_Master Where master_Id=" + MasterId);
                                    // A single batch inserts the Missed log row and points the
                                    // mapping's Last_Log_Id at it. SCOPE_IDENTITY() returns the
                                    // identity just inserted because both statements run in the
                                    // same scope. Duration is computed from lblStartTime to
                                    // GETDATE().
                                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration,CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo,DID_No) VALUES(" + MasterId + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','" + lblStartTime.Text + "',GETDATE(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + lblStartTime.Text + "',GETDATE())))) % 60)/100)),'Missed','Missed','" + CampaignId + "','" + SrNo + "',0,'" + did_no + "');" + "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Last_Log_Id = (SELECT SCOPE_IDENTITY()), Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(SrNo) + "'");

                                    UpdateCRMState("Missed", FunctionClassObj.StringToInt(CampaignId), CallType);
                                    // Returns to the agent's own process after any switch made by
                                    // the ACD-code lookup above.
                                    Session["pid"] = Session["UniquePid"];
                                }
                                // Resets the screen for the next call. Clearing the start time and
                                // Master_Id makes the next call capture fresh values.
                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = "Waiting for call...";
                                Page.Title = "Call Waiting";
                                Session["Start_Time"] = lblStartTime.Text = "";
                                Master_Id.Text = string.Empty;
                                
                            }
                            else if (State.Equals("INCOMING", StringComparison.OrdinalIgnoreCase) )
                            {
                                // The agent's extension picked up the call: the CRM state becomes
                                // Incoming, Pick_Time is stamped, and the custom URL for the
                                // call's ACD code is resolved.
                                UpdateCRMState("Incoming", FunctionClassObj.StringToInt(CampaignId), CallType);
                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = dtAdmin.Rows[0]["CurrentTime"].ToString();
                                string Url = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());

                                // An unknown number goes to the search page, with Caller_Id as
                                // plain digits rather than encrypted.
                                if (Open_Search_If_RecordNotExist.Checked && masterid <= 0)
                                {
                                    Response.Redirect("OnCallSearchRecords.aspx?CallerId=" + Caller_Id);
                                }


                                // Custom-URL-only mode. A non-campaign call (SrNo 0) whose number
                                // matches more than one master record first goes to the
                                // intermediate page, where a record is chosen.
                                if (!string.IsNullOrEmpty(Url) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                    {

                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            return;
                                        }
                                    }


                                    // In take-next-call mode the page stays open. The URL is
                                    // parked in CustomUrl and opened by the client through
                                    // OpenPopUp(), and IsCustomUrlOpen stops later polls from
                                    // repeating this for the same call.
                                    if (btnTakeNextCall.Visible)
                                    {
                                        // Unlike the redirect branch below, ##PhoneNo## gets the
                                        // plain digits here, and the URL also carries DidNo,
                                        // UniqueId, Pid, a start timestamp and ExtNo.
                                        CustomUrl.Value = (Url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString())) + "&callmode=incomingcall&Campaign_Id=" + CampaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&UniqueId=" + dtTemp.Rows[0]["Unique_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "&ExtNo=" + Session["Extention_No"].ToString());


                                        lnkShowDetail.Visible = false;
                                        btnAgentState.Visible = true;
                                        Label1.Text = "Click TakeNextCall button For New Call";
                                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                                        IsCustomUrlOpen.Checked = true;
                                        return;
                                    }
                                    else
                                    {
                                        Response.Redirect(Url.Replace("##Agent_Name##", Session["Agent_Name"].ToString())
                                            .Replace("##ExtNo##", Session["Extention_No"].ToString())
                                            .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + CampaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&MasterId=" + Master_Id.Text.Trim() + "&ExtNo=" + Session["Extention_No"].ToString());
                                    }
                                }
                                // A DID-level URL from DID_Master is used when isCustomizeURL is
                                // not "True" and the URL is non-empty. Note that its phone token
                                // is ##Phone_No##, not ##PhoneNo##.
                                DataTable dt = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master WITH(NOLOCK) JOIN Admin_Extention_Master WITH(NOLOCK) ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                if (dt.Rows.Count > 0)
                                {
                                    if (dt.Rows[0]["isCustomizeURL"].ToString() != "True" && !string.IsNullOrEmpty(dt.Rows[0]["DID_Customize_URL"].ToString()))
                                    {
                                        Response.Redirect(dt.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                    }
                                }
                                // Calls without a Client_Id get the same duplicate-number check as
                                // above before going to CallTransfer. Calls with a Client_Id go
                                // straight there with ClientId added.
                                if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                    {

                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            return;
                                        }
                                    }
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + CampaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + CampaignId + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                }

                            }
                            else
                            {
                                // Every other state is treated as ringing. The CRM state is
                                // written only when it is not already Ringing, so repeated polls
                                // do not write it again.
                                if (dtAdmin.Rows[0]["Crm_State"].ToString() != "Ringing")
                                    UpdateCRMState("Ringing", FunctionClassObj.StringToInt(CampaignId), CallType);

                                // When the process has Open_Details_On_Ring set, the customer
                                // details popup is shown while the phone rings, and the rest of
                                // the ringing display is skipped.
                                if ((dtAdmin.Rows[0]["State"].ToString().ToLower() == "ringing" && FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Open_Details_On_Ring,0) FROM PROCESS WITH(NOLOCK) WHERE PID =" + Convert.ToString(Session["Pid"])))))
                                {
                                    GetDetailsOfCust(lblCaller_Id.Text);
                                    Modalpopupextender4.Show();
                                    return;
                                }
                                
                                // Show Detail lets the agent take the call from this page. The
                                // caller's name is shown, with the number added only when the hide
                                // flag is "False".
                                lnkShowDetail.Visible = Enable_Show_Detail.Checked;
                                CheckCall.Value = "Call Ringing";
                                if (!Convert.ToBoolean(Show_Caller_Id.Text))
                                {
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No='" + Caller_Id + "'") + " calling from " + Caller_Id;
                                }
                                else
                                {
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No='" + Caller_Id + "'") + " calling ";
                                }
                                Page.Title = "call";
                                btnAgentState.Visible = false;
                            }
                        }
                    }
                }
                else
                {
                    lblCaller_Id.Text = "0";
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
                        // The callback path runs only when callbacks are not stopped, manual mode
                        // does not suppress them, and crState reads exactly "CallBack". All three
                        // values are compared as exact strings.
                        if (Stop_Call_Back.Text == "False" && No_Callback_On_Manual.Text == "False" && crState.Text == "CallBack")
                        {

                            if (crState.Text == "CallBack")
                            {
                                // Sends a pause command for the extension to dial.php on the host
                                // stored in Company_Setup. ExecuteURLInBackground waits at most
                                // one second and shows a toast on failure.
                                ExecuteURLInBackground("http://" + FunctionClassObj.ExecuteScalarString("select top 1 Ip_Address from Company_Setup WITH(NOLOCK)") + "/dial.php?ext=" + Session["Extention_No"].ToString() + "&command=pause");
                                // Without reschedule permission the callback is dialed
                                // immediately. With it, the reschedule popup further down lets the
                                // agent accept or move it.
                                if (Allow_Callback_Reshedule.Text == "False")
                                {
                                    string url = getCustomURLFromCampaign("0");
                                    if (!string.IsNullOrEmpty(url) && isOpenCustomizeURLOnly("0"))
                                    {
                                        // getCallBack returns the next due callback for the
                                        // agent's campaigns, and Rows[0] assumes at least one row.
                                        // Session lstCamapignId lists the agent's campaign ids.
                                        DataTable dtCallback = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "'");
                                        // In take-next-call mode the mapping row is marked Dialed,
                                        // the CRM state is set to Manual with the callback number,
                                        // and the URL is opened in the client popup instead of by
                                        // redirect.
                                        if (btnTakeNextCall.Visible)
                                        {
                                            FunctionClassObj.ExecuteCommand("Update Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed=1 WHERE Srno=" + FunctionClassObj.StringToInt(dtCallback.Rows[0]["SrNo"].ToString()));
                                            CustomUrl.Value = (url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtCallback.Rows[0]["Phone_No"].ToString())) + "&callmode=CallBack&Campaign_Id=" + dtCallback.Rows[0]["Campaign_Id"].ToString() + "&SrNo=" + FunctionClassObj.StringToInt(dtCallback.Rows[0]["SrNo"].ToString()) + "&MasterId=" + dtCallback.Rows[0]["Master_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());


                                            Label1.Text = "Click TakeNextCall button For New Call";
                                            UpdateCRMState("Manual", StringToPhoneNo(dtCallback.Rows[0]["Phone_No"].ToString()), "", FunctionClassObj.StringToInt(dtCallback.Rows[0]["Campaign_Id"].ToString()), "Out");
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                                            IsCustomUrlOpen.Checked = true;
                                        }
                                        else if (url.Contains("CallTransferIntermediate"))
                                        {
                                            // This test must come before the CallTransfer test,
                                            // because "CallTransferIntermediate" also contains
                                            // "CallTransfer". The procedure is called again with
                                            // @SetDialed=1 to mark the callback as dialed.
                                            FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "',@SetDialed=1");
                                            Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(dtCallback.Rows[0]["Phone_No"].ToString())));
                                        }
                                        else if (url.Contains("CallTransfer"))
                                        {
                                            // Strips the query string and redirects to the bare
                                            // page. A URL without '?' makes IndexOf return -1, and
                                            // Substring then throws into the catch.
                                            Response.Redirect(url.Substring(0, url.IndexOf("?")));
                                        }
                                        else
                                        {
                                            Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", dtCallback.Rows[0]["Phone_No"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        // Without a custom-only URL the agent is sent to
                                        // CallTransfer.aspx with no query string.
                                        Response.Redirect("CallTransfer.aspx");
                                    }
                                }
                                else
                                {
                                    // Reschedule path. The callback is reserved for this agent
                                    // with Callbackdial_on_Hold=1 before the popup is shown, so
                                    // the hold stays until OK, Cancel or the close button releases
                                    // it.
                                    DataTable dtCallback = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "'");

                                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Agent_ID='" + Session["Agent_Name"].ToString() + "',Callbackdial_on_Hold=1 WHERE SrNo=" + dtCallback.Rows[0]["SrNo"].ToString());
                                    // While this ViewState flag is set, CallbackCheckTime stops
                                    // counting. btnConfirmOk_Click and the DNC branch of
                                    // btnConfirmCancel_Click clear it.
                                    ViewState["CallbackdialHold"] = 1;

                                    lblCallbackSrNo.Text = dtCallback.Rows[0]["SrNo"].ToString();
                                    lblCallbackSrNo.ToolTip = dtCallback.Rows[0]["Master_Id"].ToString();
                                    // A non-empty Call_Again_PhoneNo takes priority over the
                                    // record's main Phone_No.
                                    lblCallBackPhoneNo.Text = dtCallback.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtCallback.Rows[0]["Call_Again_PhoneNo"].ToString() : dtCallback.Rows[0]["Phone_No"].ToString();

                                    // When the process hides numbers, the visible label masks the
                                    // first six characters; for example, "9876543210" is shown as
                                    // "******3210". Substring(6) needs at least six characters.
                                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WITH(NOLOCK) WHERE Pid = " + Session["Pid"].ToString())))
                                    {
                                        lblCallBackPhoneNo.Visible = false;
                                        lblCallBackPhoneNoHid.Visible = true;
                                        lblCallBackPhoneNoHid.Text = "******" + lblCallBackPhoneNo.Text.Substring(6);
                                    }

                                    // Fills the popup with the callback type and time, then
                                    // focuses the date box and refreshes the panel before showing
                                    // the popup.
                                    lblCallBackType.Text = dtCallback.Rows[0]["Call_Again_Type"].ToString() + " Callback";
                                    lblCallBackTime.Text = FunctionClassObj.ConvertMdy(dtCallback.Rows[0]["Call_Again_Time"].ToString());
                                    txtCallBakcDate.Focus();
                                    UpdatePanel3.Update();
                                    Modalpopupextender2.Show();
                                    // Resets the poll counter once the popup is up. Later polls
                                    // with no callback on hold increment it again.
                                    CallbackCheckTime = 0;

                                }
                            }
                        }
                        else if (ViewState["CallbackdialHold"] == null) { CallbackCheckTime += 1; }

                        // Reached on every idle poll, so the state button is forced back to Break
                        // and the label back to waiting.
                        btnAgentState.Text = "Break";
                        btnAgentState.BackColor = Color.Red;

                        Label1.Text = "State : Waiting for Call ...";
                    }
                }
            }

            // The reminder query runs only when callbacks are allowed, a look-ahead is set, and at
            // least 20 polls have passed. The counter is reset before querying, so a failing query
            // is not retried on the next poll.
            if (No_Callback_On_Manual.Text == "False" && CallbackPopupTime != 0 && LastCallBackCount >= 20)
            {
                LastCallBackCount = 0;
                // Counts undialed callbacks due from one day ago (GETDATE() - 1 subtracts a day)
                // up to CallbackPopupTime minutes ahead. With 10, anything due in the next 10
                // minutes or overdue by less than 24 hours opens the CallBackManagement window.
                // Session CallBack_Condition is spliced in as extra SQL.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 WITH(NOLOCK) JOIN Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WITH(NOLOCK) ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 " + Convert.ToString(Session["CallBack_Condition"]) + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                }
            }
            // Counting happens after the check, which gives the 21st-then-every-20th rhythm
            // described on LastCallBackCount.
            if (CallbackPopupTime != 0) { LastCallBackCount += 1; }
        }
        catch (Exception ee)
        {
            // Errors are shown as a toast, and UpdatePanel2 is refreshed so the message reaches a
            // partial postback.
            DisplayMessageC(ee.Message);
            UpdatePanel2.Update();
        }
    }

    /// <summary>
    /// The agent takes the ringing call or the new email. The CRM state becomes Incoming, and the
    /// agent is routed to the call page, the intermediate page or the custom URL.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            // Resolved for the agent's own campaign settings ("0"), not for the call's ACD code as
            // CheckCalls does for INCOMING calls.
            string url = getCustomURLFromCampaign("0");
            // For an email, lblCaller_Id holds the ticket id. The ticket is marked as checked by
            // this agent, and that id is also what is passed to GetMasterId.
            if (Label1.Text == "You have a new Email")
            {
                FunctionClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isChecked = 1,Checked_By = '" + Session["Agent_Name"].ToString() + "',Checked_On = GETDATE() WHERE Ticket_Id = " + lblCaller_Id.Text);

                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), lblCaller_Id.Text);
            }
            // Both timestamps use the database clock in the same mm/dd/yyyy hh:mi:ss format as
            // CheckCalls. Start_Time is set only if no start was captured, while Pick_Time is
            // always refreshed.
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
            }
            Session["Pick_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
            // Re-reads the extension row, because the state seen by the last poll may have changed
            // before the click.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext,DID_No FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            // Unlike CheckCalls, the DID test comes first here, so a row with both a DID_No and a
            // positive SrNo is treated as In.
            String CallType = "Out";
            
                if (!string.IsNullOrEmpty(dtTemp.Rows[0]["DID_No"].ToString()))
                {
                    CallType = "In";
                }
                else if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                { CallType = "Out"; }

            // The campaign comes from lblstr2, which CheckCalls filled on an earlier poll.
            UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblstr2.Text), CallType);
            // Calls without a Client_Id go through the duplicate-number check and the custom URL
            // choices. Calls with one go straight to the custom URL or CallTransfer with ClientId.
            if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                {

                    // A non-campaign call whose number matches more than one master record cannot
                    // be bound to a record here. It goes to the custom URL as manualdialing, or to
                    // the intermediate page.
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                    {

                        if (!string.IsNullOrEmpty(url) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=manualdialing");
                            return;
                        }
                        else
                        {
                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                        }
                        return;
                    }
                }
                // Custom-URL-only mode either parks the URL for the client popup (take-next-call
                // mode) or redirects to it.
                if (!string.IsNullOrEmpty(url) && isOpenCustomizeURLOnly("0"))
                {
                    if (btnTakeNextCall.Visible)
                    {
                        lnkShowDetail.Visible = false;
                        btnAgentState.Visible = true;
                        Label1.Text = "Click TakeNextCall button For New Call";
                        // In this popup branch ##PhoneNo## gets plain digits, while the redirect
                        // branch below encrypts them.
                        CustomUrl.Value = (url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(lblCaller_Id.Text.Trim())) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&Pid=" + Session["pid"].ToString());


                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "OpenPopUp();", true);
                        IsCustomUrlOpen.Checked = true;
                    }
                    else
                    {
                        Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                    }

                }
                else if (!string.IsNullOrEmpty(url) && !isOpenCustomizeURLOnly("0"))
                {
                    // A custom URL that is not custom-only is opened in a separate window, and
                    // this page then navigates itself to CallTransfer, so both pages open for the
                    // same call.
                    ScriptManager.RegisterStartupScript(this, GetType(), "StartScript", "fn_OpenPopUp('" + url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "','CustomURL');"
                        + "window.location.href='CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "';", true);
                }
                else
                {
                    // Used when there is no custom URL at all.
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                }


            }
            else
            {
                // Calls with a Client_Id ignore the custom-only setting: any custom URL wins, and
                // CallTransfer is used otherwise.
                if (!string.IsNullOrEmpty(url))
                {
                    Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }

            }
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
    }

    /// <summary>
    /// Dials the number or master id typed by the agent. The steps are: campaign time window, no
    /// call already on the line, number resolution, DND API check, DNC list, optional
    /// campaign-membership rule, then a redirect to the call page.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            // The query yields 1 for a campaign whose from_hrs to to_hrs window contains the
            // current time of day, with seconds dropped by TIME(0). For example, 09:00 to 18:00 at
            // 17:30 gives 1. Session lstCamapignId must be a comma-separated id list.
            if (FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CONVERT(TIME(0),from_hrs)<=CONVERT(TIME(0),GETDATE()) AND CONVERT(TIME(0),to_hrs)>=CONVERT(TIME(0),GETDATE()) THEN 1 ELSE 0 END FROM Campaign_Master WITH(NOLOCK) WHERE Campaign_Id IN(" + Session["lstCamapignId"].ToString() + ")") > 0)
            {
                bool IsMasterId = false;
                string MasterIdFound = "";
                // This local crState hides the TextBox field of the same name. It holds the
                // extension's Caller_Id, and a non-empty value means a call is already on the
                // line.
                string crState = FunctionClassObj.ExecuteScalarString("select Caller_Id From Admin_Extention_Master WHERE Extention_No='" + Session["Extention_No"] + "'");
                if (string.IsNullOrEmpty(lblStartTime.Text) && string.IsNullOrEmpty(crState))
                {
                    // Polling is paused while the dial is prepared. Every early return below turns
                    // the timer back on, except the two outer error branches.
                    Timer1.Enabled = false;
                    string PhoneNumber = string.Empty;
                    // When numbers are hidden, the input may be a phone number or a master id. The
                    // phone match is tried first; if none is found and the input is shorter than
                    // 10 characters, it is tried as a master id. For example, "4521" becomes
                    // master 4521.
                    if (Convert.ToBoolean(Show_Caller_Id.Text))
                    {
                        PhoneNumber = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");
                        if (string.IsNullOrEmpty(PhoneNumber) && (txtCaller_Id.Text).Length < 10)
                        {
                            PhoneNumber = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                            IsMasterId = true;
                            MasterIdFound = txtCaller_Id.Text;
                        }
                        // Falls back to the digits of whatever was typed.
                        if (string.IsNullOrEmpty(PhoneNumber))
                        {
                            PhoneNumber = StringToPhoneNo(txtCaller_Id.Text);
                        }
                    }
                    else
                    {
                        PhoneNumber = StringToPhoneNo(txtCaller_Id.Text);
                    }
                    // The number must be non-empty and numerically above zero, which rules out
                    // input such as "000".
                    if (!string.IsNullOrEmpty(PhoneNumber) && FunctionClassObj.StringToDecimal(PhoneNumber) > 0)
                    {
                       
                        // Clears the extension's SrNo so the call is not tied to an earlier
                        // campaign record, and stores the chosen dial context; index 0 means none
                        // and is stored as an empty string.
                        FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0,Dynamic_Context='" + (SAN_Prefix.SelectedIndex>0 ? SAN_Prefix.SelectedValue.Replace("'", "''") : "") + "' WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                        string strResponse = "";


                        // ISDNDNumber returns true to block the number. Its message, whether a DND
                        // result, a configuration gap or an error, is shown as is.
                        if (ISDNDNumber(PhoneNumber, out strResponse))
                        {
                            DisplayMessageC(strResponse);
                            Timer1.Enabled = true;
                            return;
                        }

                        if (!string.IsNullOrEmpty(PhoneNumber) && !FunctionClassObj.IsDNCNumber(PhoneNumber, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            // With Call_From_Existing_Data set, the number must already be mapped
                            // to one of the agent's campaigns.
                            if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data  FROM Process WITH(NOLOCK) WHERE Pid = " + Session["pid"].ToString()) == 1)
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) JOIN Campaign_" + Session["pid"].ToString() + "_Mapping WITH(NOLOCK) ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + PhoneNumber + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")") == 0)
                                {
                                    DisplayMessageC("Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.");
                                    Timer1.Enabled = true;
                                    return;
                                }
                            }

                            // Reports the agent as on break to the external service before leaving
                            // the page for the call.
                            CallEvvaTraFunction("Break");

                            string url = getCustomURLFromCampaign("0");
                            if (!string.IsNullOrEmpty(url))
                            {
                                // A number shared by several master records goes to the
                                // intermediate page to choose one, unless the agent typed a master
                                // id, which already names the record.
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + PhoneNumber + "'") > 1 && !IsMasterId)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber));
                                    return;
                                }



                                // A master id typed by the agent is used directly; otherwise the
                                // id is looked up by phone.
                                if (MasterIdFound != "")
                                {
                                    Master_Id.Text = MasterIdFound;
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNumber);
                                }
                                // URLs pointing at the CallTransfer pages get the encrypted phone
                                // number; any other custom URL gets the plain digits.
                                if (isOpenCustomizeURLOnly("0"))
                                {
                                    if (url.Contains("CallTransferIntermediate") || url.Contains("CallTransfer"))
                                    {
                                        Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(PhoneNumber))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                    }
                                    else
                                    {
                                        Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(PhoneNumber)) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                    }


                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                            }
                            else
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + PhoneNumber + "'") > 1 && !IsMasterId)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber));
                                    return;
                                }

                                if (MasterIdFound != "")
                                {
                                    Master_Id.Text = MasterIdFound;
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNumber);
                                }
                                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber) + "&MasterId=" + Master_Id.Text.Trim());
                            }
                        }
                        else
                        {
                            DisplayMessageC("Phone No. could not be dialed as it is DNC phone no.");
                            Timer1.Enabled = true;
                            return;
                        }
                    }
                    else
                    { DisplayMessageC("please check phone no./master id is invalid !"); Timer1.Enabled = true; return; }
                }
                else
                {
                    DisplayMessageC("You already have a call.Please attend that call first.");
                    return;
                }
            }
            else
            {
                DisplayMessageC("Campaign calling time out of range");
                return;
            }
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
    }


    /// <summary>
    /// Dials a number supplied in the API_NO column of the sp_callWaiting row. It repeats
    /// btnDial_Click's resolution, DND, DNC and campaign-membership checks, but skips the time
    /// window, dial context, timer handling and typed-master-id handling.
    /// </summary>
    private void DialApiNo(string PhoneNo)
    {
        try
        {
            // Putting the number into the dial box lets the shared lookups below read it from
            // txtCaller_Id.
            if (PhoneNo != "")
            {
                txtCaller_Id.Text = PhoneNo;
            }
            // A captured start time means a call is already in progress, and the dial is refused.
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                string PhoneNumber = string.Empty;
                if (Convert.ToBoolean(Show_Caller_Id.Text))
                {
                    PhoneNumber = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(PhoneNumber) && (txtCaller_Id.Text).Length < 10)
                    {
                        PhoneNumber = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WITH(NOLOCK) WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                    }
                    if (string.IsNullOrEmpty(PhoneNumber))
                    {
                        PhoneNumber = StringToPhoneNo(txtCaller_Id.Text);
                    }
                }
                else
                {
                    PhoneNumber = StringToPhoneNo(txtCaller_Id.Text);
                }
                // As in btnDial_Click, the number must be non-empty and numerically above zero.
                if (!string.IsNullOrEmpty(PhoneNumber) && FunctionClassObj.StringToDecimal(PhoneNumber) > 0)
                {
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    string strResponse = "";
                    // A blocked number stops the dial, and the message from ISDNDNumber is shown.
                    if (ISDNDNumber(PhoneNumber, out strResponse))
                    {
                        DisplayMessageC(strResponse);
                        return;
                    }

                    if (!string.IsNullOrEmpty(PhoneNumber) && !FunctionClassObj.IsDNCNumber(PhoneNumber, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        // With Call_From_Existing_Data set, the number must already be mapped to
                        // one of the agent's campaigns.
                        if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WITH(NOLOCK) WHERE Pid = " + Session["pid"].ToString()) == 1)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + PhoneNumber + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")") == 0)
                            {
                                DisplayMessageC("Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.");
                                return;
                            }
                        }
                        string url = getCustomURLFromCampaign("0");
                        if (!string.IsNullOrEmpty(url))
                        {
                            // A number shared by several master records goes to the intermediate
                            // page, whether or not a custom URL exists.
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + PhoneNumber + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber));
                            }
                            else
                            {
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNumber);
                                if (isOpenCustomizeURLOnly("0"))
                                {
                                    Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(PhoneNumber))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber) + "&MasterId=" + Master_Id.Text.Trim());
                                }

                            }

                        }
                        else
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WITH(NOLOCK) WHERE Phone_No = '" + PhoneNumber + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber));
                            }
                            else
                            {
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNumber);
                                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNumber) + "&MasterId=" + Master_Id.Text.Trim());


                            }
                        }

                    }
                    else
                    {
                        DisplayMessageC("Phone No. could not be dialed as it is DNC phone no.");
                        return;
                    }
                }
                else
                { DisplayMessageC("please check phone no./master id is invalid!!!"); return; }
            }
            else
            {
                // Reached when lblStartTime is already set.
                DisplayMessageC("You already have a call.Please attend that call first.");
                return;
            }
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
    }

    /// <summary>
    /// Removes a callback from the Session "Callback" table, whose row index must match the grid
    /// row. The campaign mapping for that master in the current campaign is marked as dialed and
    /// its callback time is cleared, with the timer paused around the update.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + Session["CampaignId"].ToString() + "");
        Timer1.Enabled = true;
    }

    /// <summary>
    /// The chosen disposition is kept in Session for the call pages. The "--Select--" placeholder
    /// clears it.
    /// </summary>
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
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
    /// Both the button and the auto-break trigger run the same toggle.
    /// </summary>
    protected void btnAgentState_Click(object sender, EventArgs e)
    {
        UpdateState();
    }
    protected void btnAutoBreak_Click(object senser, EventArgs e)
    {
        UpdateState();
    }
    /// <summary>
    /// The button caption is the state. "Ready" means the agent is on break, so a click returns to
    /// waiting; any other caption means the click starts a break.
    /// </summary>
    public void UpdateState()
    {
        try
        {
            // Returning to waiting sets the CRM state to Idle, rebuilds the dialing controls from
            // the current process and campaign settings, and reports "ready" to the external
            // service.
            if (btnAgentState.Text == "Ready")
            {
                btnAgentState.Text = "Break";
                btnAgentState.BackColor = Color.Red;

                Label1.Text = "State : Waiting for Call ...";
                UpdateCRMState("Idle");

                // ExecuteScalar's number is converted with Convert.ToBoolean, so any non-zero
                // Manual_Dialing value shows the dialing controls.
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WITH(NOLOCK) WHERE Pid = " + Session["Pid"].ToString()));
                if (txtCaller_Id.Visible)
                {
                    SAN_Prefix.Visible = SAN_Prefix.ToolTip != "";
                }
                // Manual_Mode_On is read from the current campaign, the same campaign setting
                // Page_Load uses for the toggle.
                if (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WITH(NOLOCK) WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                {
                    btnManualDialOn.Visible = true;
                }
                else
                {
                    btnManualDialOn.Visible = false;
                }
                if (Convert.ToBoolean(Show_Caller_Id.Text))
                {
                    lblPhoneNo.Text = "Enter Master Id ";
                }
                CallEvvaTraFunction("Ready");
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = Label2.Visible = true;
                CompareValidator2.Enabled = true;
                // Take Next Call is visible only when the process prevents call waiting.
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;
                UpdatePanel2.Update();
                lblBreakTimer.Visible = false;
            }
            else
            {
                // The extension row supplies the stored break and the CRM state, which is checked
                // before a break is allowed.
                DataTable dtBreak = FunctionClassObj.GetData("SELECT Break_Id,Break_Name,CRM_STATE FROM Admin_extention_Master WITH(NOLOCK) WHERE Extention_No='" + Session["Extention_No"].ToString() + "'");
                string CRM_STATE = dtBreak.Rows[0]["CRM_STATE"].ToString();
                // An agent in a chat cannot start a break. The button keeps its caption, so the
                // next click tries again.
                if (CRM_STATE.ToUpper() == "CHAT")
                {
                    DisplayMessageC("Please finish your chat before goto break.");
                    UpdatePanel2.Update();
                    return;
                }
                btnManualDialOn.Visible = false;
                btnTakeNextCall.Visible = false;
                CompareValidator2.Enabled = false;
                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = Color.Green;
                // When no break is selected in the dropdown, the break stored on the extension is
                // used.
                if (ddlBreak.SelectedIndex <= 0 && FunctionClassObj.StringToInt(dtBreak.Rows[0]["Break_Id"].ToString())>0)
                {
                    FunctionClassObj.SelectValue(ref ddlBreak, dtBreak.Rows[0]["Break_Id"].ToString());
                }
                // The name, id and allowance are captured before the dropdown is reset below.
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                int Break_Id = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                string Break_Name = ddlBreak.SelectedItem.Text;
                // The allowance is break_time * 60 seconds, so 15 becomes 900 and seeds the
                // countdown label.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master WITH(NOLOCK) where break_id = " + Break_Id);
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                // UpdateCRMState records the break with its name and id, and the external service
                // is then told the agent is on break.
                UpdateCRMState("Break", Break_Name, Break_Id);
                CallEvvaTraFunction("Break");

                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                SAN_Prefix.Visible = lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = Label2.Visible = false;
                // Resets the selection so the next break starts from the placeholder.
                ddlBreak.SelectedIndex = 0;
                UpdatePanel2.Update();

            }

            // Runs after either branch, so predictive campaigns hide the Dial button even when
            // returning to Ready.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master WITH(NOLOCK) where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
            {
                btnDial.Visible = false;
            }
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
    }



    /// <summary>
    /// Calls getqueuechat.aspx for this agent in the same folder as ChatUrl. The last '/' and
    /// everything after it are cut off; for example, "a/b/c.aspx" becomes "a/b". A value with no
    /// '/' makes Substring throw.
    /// </summary>
    private void CallChatAPI()
    {
        if (ChatUrl.Value.ToString() != "")
        {
            string url = ChatUrl.Value.Substring(0, ChatUrl.Value.LastIndexOf('/'));
            ExecuteURLInBackground(url + "/getqueuechat.aspx?AgentName=" + Session["Agent_Name"]);
        }
    }



    /// <summary>
    /// Only "Break" and "Ready" send anything, and only when Use_Evvatra is checked. Each call
    /// looks up the current campaign's name and passes it with the extension and pid.
    /// </summary>
    public void CallEvvaTraFunction(String state)
    {
        if (Use_Evvatra.Checked)
        {
            if (state == "Break")
            {
                garterixObj.CallGarteRixAPI(Session["Extention_No"].ToString(), FunctionClassObj.ExecuteScalarString("SELECT campaign_Name FROM Campaign_Master WITH(NOLOCK) WHERE Campaign_Id = " + Session["CampaignId"].ToString()), "break", Session["Pid"].ToString());
            }
            else if (state == "Ready")
            {
                garterixObj.CallGarteRixAPI(Session["Extention_No"].ToString(), FunctionClassObj.ExecuteScalarString("SELECT campaign_Name FROM Campaign_Master WITH(NOLOCK) WHERE Campaign_Id = " + Session["CampaignId"].ToString()), "ready", Session["Pid"].ToString());
            }

        }
    }
    /// <summary>
    /// Keeps only the ASCII digits 0 to 9, in order; for example, "+1 (555) 010-2" becomes
    /// "15550102". An empty string gives an empty result, and a null argument throws.
    /// </summary>
    public static string StringToPhoneNo(string Value)
    {
        string PhoneNo = string.Empty;
        foreach (char C in Value)
        {
            if (C >= '0' && C <= '9')
                PhoneNo += C.ToString();
        }
        return PhoneNo;
    }

    /// <summary>
    /// The button's current caption tells ManualDial which way to switch.
    /// </summary>
    protected void btnManualDialOn_Click(object sender, EventArgs e)
    {
        ManualDial(btnManualDialOn.Text);
    }

    /// <summary>
    /// Switches manual-dial mode on or off. Each switch writes an AMS_Log row, updates Manual_On on
    /// the extension, and reports break or ready to the external service. The finally block
    /// refreshes UpdatePanel2 even when an error occurs.
    /// </summary>
    protected void ManualDial(string ManualDialString)
    {
        try
        {
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = Color.Red;
                // The AMS_Log row records the switch as a state with zero duration and identical
                // start and end times.
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Loads the process setting that can suppress callbacks while manual mode is on.
                // CheckCalls compares this label with "False".
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WITH(NOLOCK) WHERE Pid = " + Convert.ToString(Session["Pid"]));
                // Predictive campaigns show the Dial button only while manual mode is on.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master WITH(NOLOCK) where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                {
                    btnDial.Visible = true;
                }
                CallEvvaTraFunction("Break");
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','Manual Dial Off','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Leaving manual mode re-enables callbacks on this page.
                No_Callback_On_Manual.Text = "False";
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master WITH(NOLOCK) where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                {
                    btnDial.Visible = false;
                }
                CallEvvaTraFunction("Ready");
            }
        }
        catch (Exception ee) { DisplayMessageC(ee.Message); }
        finally { UpdatePanel2.Update(); }
    }


    /// <summary>
    /// Reschedules the held callback to the chosen date and time and releases the hold. An invalid
    /// date keeps the popup open and shows an error message instead.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.IsDate( txtCallBakcDate.Text ))
        {
            // The new time is ConvertMdy(date) plus a space plus hour:minute from the two
            // dropdowns. Quotes in the combined text are doubled before it is written.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + (FunctionClassObj.ConvertMdy(txtCallBakcDate.Text) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text) + "");

            // Must run before the date box is cleared below, because the log reads the chosen date
            // for its Reshedule_Time column.
            ReshedulepopUpLog("Decline");

            txtCallBakcDate.Text = "";
            UpdatePanel3.Update();
            // Clearing the hold flag lets CheckCalls count polls toward the callback check again.
            ViewState["CallbackdialHold"] = null;
            Modalpopupextender2.Hide();
            return;
        }
        lblCallbackErrorMessage.Text = "Please check Invalid date format!!";
        Modalpopupextender2.Show();
    }
    /// <summary>
    /// Dials the held callback now. A number on the DNC list instead releases the hold and shows an
    /// error message in the popup.
    /// </summary>
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(lblCallBackPhoneNo.Text), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
        {
            // These Session values carry the callback's number, type and due time to the call
            // page.
            Session["CallBackPhoneNo"] = StringToPhoneNo(lblCallBackPhoneNo.Text);

            Session["CallAgainType"] = lblCallBackType.Text.Replace(" Callback", "");

                Session["CallBackTime"] = FunctionClassObj.ConvertMdy(lblCallBackTime.Text);
            
            
                string url = getCustomURLFromCampaign("0");
            // The Accept log row is written before the redirect ends the request.
            ReshedulepopUpLog("Accept");
            if (!string.IsNullOrEmpty(url) && isOpenCustomizeURLOnly("0"))
            {
                Response.Redirect(url.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text))) + "&callmode=callbackdialing&SrNo=" + lblCallbackSrNo.Text);
            }
            else
            {
                Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text)) + "&SrNo=" + lblCallbackSrNo.Text);
            }
        }
        else
        {
            // No dial takes place. The mapping row's hold is released and the ViewState flag is
            // cleared.
            lblCallbackErrorMessage.Text = "DNC Phone no(s) can not be dialed!!";
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0 WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
            ViewState["CallbackdialHold"] = null;
        }

    }

    /// <summary>
    /// Searches the process master table on one field chosen in ddlSearchField and shows the
    /// results in the search popup.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string query = "SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WITH(NOLOCK) WHERE 1 = 1 ";
        string filterCondition = string.Empty;
        // Only a chosen field (index above 0) builds a filter. Without one, the empty query
        // further down is used.
        if (ddlSearchField.SelectedIndex > 0)
        {
            // An item whose value contains "date" must have a parsable date, otherwise the search
            // stops with a message.
            if (ddlSearchField.SelectedValue.Contains("date") && !FunctionClassObj.IsDate(SearchFieldValue.Text.Trim().Replace("'", "''")))
            {
                lblMsg.Text = "Date format wrong !!";
                return;
            }
            // The column name is the item text in brackets, with ']' doubled. Date fields compare
            // for equality on the MDY date, values containing "Varchar" use LIKE '%value%', and
            // everything else uses equality. For example, a Varchar field City with "abc" gives
            // AND [City] LIKE '%abc%'.
            filterCondition = "AND [" + ddlSearchField.SelectedItem.Text.Replace("]", "]]") + "] " + (ddlSearchField.SelectedValue.Contains("date") ? "='" + FunctionClassObj.DateToMDY(SearchFieldValue.Text.Trim().Replace("'", "''")) + "'" : ddlSearchField.SelectedValue.Contains("Varchar") ? "LIKE '%" + SearchFieldValue.Text.Trim().Replace("'", "''") + "%'" : "='" + SearchFieldValue.Text.Trim().Replace("'", "''") + "'");
        }

        if (!string.IsNullOrEmpty(filterCondition))
        {
            DataTable dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WITH(NOLOCK) WHERE 1 = 1 " + filterCondition + "");
            // When numbers are hidden, the Phone_No column is removed before binding so it never
            // reaches the grid.
            if (Convert.ToBoolean(Show_Caller_Id.Text))
            {
                dtTemp.Columns.Remove("Phone_No");
                dtTemp.AcceptChanges();
            }
            gvSearchResult.DataSource = dtTemp;
            gvSearchResult.DataBind();
        }
        else
        {
            // WHERE 1 = 2 returns the table's columns with no rows, which clears the grid.
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WITH(NOLOCK) WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        // Reopens the popup, which the postback would otherwise close.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Fills the dial box from the selected search row, and cell 1 is read as the master id. In
    /// hidden-number mode the master id itself goes into the box; otherwise the stored phone number
    /// does.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string Master_Id = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        if (Convert.ToBoolean(Show_Caller_Id.Text))
            txtCaller_Id.Text = FunctionClassObj.StringToInt(Master_Id).ToString();
        else
            txtCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WITH(NOLOCK) Where Master_Id=" + FunctionClassObj.StringToInt(Master_Id));
    }

    /// <summary>
    /// Only opens the search popup; no search runs until btnSearch is clicked.
    /// </summary>
    protected void ImgBtnSearch_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Sets the CRM state to Idle and reloads this page with a GET. Page_Load then runs its
    /// first-load setup again for the next call.
    /// </summary>
    protected void btnTakeNextCall_Click(object sender, EventArgs e)
    {
        UpdateCRMState("Idle");
        Response.Redirect("callwaiting.aspx");
    }


    #region "WebMethod"
    /// <summary>
    /// Static page method that returns the active progressive campaigns of a process as XML. A
    /// campaign qualifies when today falls between its start and end dates or its type is Inbound.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetDropDownDataWM(string PID)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataSet ds = new DataSet();
        // The PID argument goes through StringToInt before it is placed in the SQL text.
        DataTable dt1 = FunctionClassObj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WITH(NOLOCK) WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound') AND Process_Id=" + FunctionClassObj.StringToInt(PID) + " AND Dial_Mode='Progressive'");
        ds.Merge(dt1);
        // Mapping both columns as attributes makes each campaign one XML element, with the id and
        // the name as attributes.
        ds.Tables[0].Columns[0].ColumnMapping = MappingType.Attribute;
        ds.Tables[0].Columns[1].ColumnMapping = MappingType.Attribute;
        return ds.GetXml();
    }

    /// <summary>
    /// Static poll for client script that returns a redirect target instead of redirecting. Later
    /// checks overwrite earlier ones, in this order: a pending callback or dialer call, then the
    /// CallBackManagement reminder, then a queued callmodeurl, and finally "LogoutAction" when no
    /// agent is in session. An empty string means nothing to do.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string CheckSession(string AgentName,string No_Callback_On_Manual,int CallbackPopupTime,int LastCallBackCount)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage MyDataPageObj = new MyDataPage();
        string returnResponse = "";
        // A fresh MyDataPage is created because a static method has no page instance. It resolves
        // the agent's own ("0") custom URL.
        string currenturl = MyDataPageObj.getCustomURLFromCampaign("0");
        // Mirrors the Session checks in Page_Load. As there, CallBackPhoneNo gates the branch but
        // Session Phone_No is what gets checked and dialed.
        if (HttpContext.Current.Session["CallBackPhoneNo"] != null && HttpContext.Current.Session["SrNo"] != null)
        {
            if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(HttpContext.Current.Session["Pid"]))))
            {
                if (!string.IsNullOrEmpty(currenturl) && MyDataPageObj.isOpenCustomizeURLOnly("0"))
                {
                    returnResponse = currenturl.Replace("##Agent_Name##", HttpContext.Current.Session["Agent_Name"].ToString())
                                               .Replace("##ExtNo##", HttpContext.Current.Session["Extention_No"].ToString())
                                               .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString()))) +
                                               "&callmode=callbackdialing&SrNo=" + HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + HttpContext.Current.Session["Extention_No"].ToString();
                }
                else
                {
                    returnResponse = "CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + HttpContext.Current.Session["SrNo"].ToString();
                }
            }
        }
        else if (HttpContext.Current.Session["Agent_Name"] != null && HttpContext.Current.Session["Phone_No"] != null && HttpContext.Current.Session["LogId"] == null && HttpContext.Current.Session["SrNo"] != null && !FunctionClassObj.IsDNCNumber(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(HttpContext.Current.Session["Pid"]))))
        {
            // The dialerincoming flag selects the callmode, exactly as in Page_Load.
            if (HttpContext.Current.Session["dialerincoming"] != null && HttpContext.Current.Session["dialerincoming"].ToString() == "dialerincoming")
            {
                if (!string.IsNullOrEmpty(currenturl) && MyDataPageObj.isOpenCustomizeURLOnly("0"))
                {
                    returnResponse = (currenturl.Replace("##Agent_Name##", HttpContext.Current.Session["Agent_Name"].ToString())
                                                .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString())))
                                                .Replace("##ExtNo##", HttpContext.Current.Session["Extention_No"].ToString())) +
                                               "&callmode=dialerincoming&SrNo=" + HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + HttpContext.Current.Session["Extention_No"].ToString();
                }
                else
                {
                    returnResponse = "CallTransfer.aspx?callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + HttpContext.Current.Session["SrNo"].ToString();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(currenturl) && MyDataPageObj.isOpenCustomizeURLOnly("0"))
                {
                    returnResponse = (currenturl.Replace("##Agent_Name##", HttpContext.Current.Session["Agent_Name"].ToString())
                                                 .Replace("##ExtNo##", HttpContext.Current.Session["Extention_No"].ToString())
                                                 .Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString())))) +
                                                 "&callmode=manualdialing&SrNo=" + HttpContext.Current.Session["SrNo"].ToString() + "&ExtNo=" + HttpContext.Current.Session["Extention_No"].ToString();
                }
                else
                {
                    returnResponse = "CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(HttpContext.Current.Session["Phone_No"].ToString())) + "&SrNo=" + HttpContext.Current.Session["SrNo"].ToString();
                }
            }
        }
        // The pacing values come from the client, since this method has no ViewState. The counter
        // is only read here, so any reset has to happen on the client side.
        if (No_Callback_On_Manual == "False" && CallbackPopupTime != 0 && LastCallBackCount >= 20)
        {
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(HttpContext.Current.Session["Pid"]) + "_Master t1 WITH(NOLOCK) JOIN Campaign_" + HttpContext.Current.Session["pid"].ToString() + "_Mapping Campaign_Mapping WITH(NOLOCK) ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 " + Convert.ToString(HttpContext.Current.Session["CallBack_Condition"]) + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
            {
                returnResponse = "CallBackManagement";
            }
        }

        // A queued URL is returned but, unlike CheckCalls, not cleared from Session.
        if (HttpContext.Current.Session["callmodeurl"] != null)
        {
            returnResponse = HttpContext.Current.Session["callmodeurl"].ToString();
        }
        // Checked last, so a missing agent session takes priority over every other result.
        if (HttpContext.Current.Session["Agent_Name"] == null)
        {
            returnResponse = "LogoutAction";
        }

        // An empty string tells the caller that there is nothing to act on.
        return returnResponse;
    }

    #endregion

    /// <summary>
    /// Writes the chosen callback date and time and releases the hold, using the same SQL as
    /// btnConfirmOk_Click but without date validation or a log row.
    /// </summary>
    protected void ImageButton12_Click(object sender, ImageClickEventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + (FunctionClassObj.ConvertMdy(txtCallBakcDate.Text) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text) + "");
    }

    /// <summary>
    /// Makes a synchronous GET on the request thread and returns the response body. If the request
    /// fails, it returns the exception message and shows a toast naming the URL.
    /// </summary>
    public string ExecuteURLInBackground(string URLString)
    {
        string result = string.Empty;

        StreamReader reader = null;

        try
        {
            var request = (HttpWebRequest)WebRequest.Create(URLString);
            // A null proxy sends the request directly instead of through a configured default
            // proxy.
            request.Proxy = null;
            // The timeout is in milliseconds, so a slow endpoint is abandoned after one second and
            // counts as an error.
            request.Timeout = 1000;
            var httpResponse = (HttpWebResponse)request.GetResponse();
            reader = new StreamReader(httpResponse.GetResponseStream());
            result = reader.ReadToEnd();
        }
        catch (Exception e)
        {
            result = e.Message;
            DisplayMessageC("error in api:" + URLString);
        }
        finally
        {
            if (reader != null)
                reader.Close();
        }
        return result;

    }

    /// <summary>
    /// Returns true when the number must not be dialed, with the reason in response. The DND API is
    /// consulted only when the process has Check_DNC = 1; otherwise the method returns false with
    /// "Success".
    /// </summary>
    public bool ISDNDNumber(string phoneNo, out string response)
    {
        bool dncStatus = false;
        try
        {
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WITH(NOLOCK) WHERE Check_DNC = 1 AND pid = " + Convert.ToString(Session["Pid"])) == 1)
            {
                // The API address, key and email come from the first Company_Setup row.
                DataTable dtCompanySetUp = FunctionClassObj.GetData("SELECT SAN_API_EMAIL_ID,SAN_API_KEY,SAN_DND_API FROM Company_Setup WITH(NOLOCK)");

                string SAN_API_EMAIL_ID = dtCompanySetUp.Rows[0]["SAN_API_EMAIL_ID"].ToString();
                string SAN_API_KEY = dtCompanySetUp.Rows[0]["SAN_API_KEY"].ToString();
                string SAN_DND_API = dtCompanySetUp.Rows[0]["SAN_DND_API"].ToString();
                // An empty API key blocks the dial, reporting that the API is not configured, so
                // turning on Check_DNC without a key stops all dialing.
                if (SAN_API_KEY != "")
                {
                    string[] Phones = { phoneNo };
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SAN_DND_API);
                    request.ContentType = "application/json";
                    request.Method = "POST";
                    // ServicePointManager is process-wide, so this protocol setting also applies
                    // to every other outgoing HTTPS request in the application.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                    {
                        // The JSON body is {API_Key, email_id, Mobile_numbers: [phoneNo]}, a
                        // single-element array for the one number being dialed.
                        var sendObj = new
                        {
                            API_Key = SAN_API_KEY,
                            email_id = SAN_API_EMAIL_ID,
                            Mobile_numbers = Phones
                        };

                        string json = JsonConvert.SerializeObject(sendObj);

                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var response1 = streamReader.ReadToEnd();

                        // Only a body containing "Success" is parsed for a status. Any other body
                        // just returns its msg, and the dial is not blocked.
                        if (response1.Contains("Success"))
                        {
                            var deserialized = JsonConvert.DeserializeObject<dynamic>(response1);

                            response = deserialized.msg;

                            // The first entry of phoneNoStatus decides. A true st replaces the
                            // API's message with "No is DND".
                            dncStatus = FunctionClassObj.StringToBoolean(deserialized.phoneNoStatus[0].st);
                            if (dncStatus)
                            {
                                response = "No is DND";
                            }

                        }
                        else
                        {
                            var jsonResult = JsonConvert.DeserializeObject<dynamic>(response1);
                            response = jsonResult.msg;
                        }
                    }
                }
                else
                {
                    dncStatus = true;
                    response = "dnd API not configure";
                }
            }
            else
            {
                response = "Success";
            }

        }
        catch (Exception ex)
        {
            // Any failure, whether network, HTTP error or an unexpected JSON shape, blocks the
            // dial and reports the exception message.
            dncStatus = true;
            response = "Error:" + ex.Message;
        }
        return dncStatus;
    }
    /// <summary>
    /// Shows msg as a client-side error toast.
    /// </summary>
    public void DisplayMessageC(string msg)
    {
        // Every call registers under the same "Alert" key, and ScriptManager ignores a second
        // registration with the same type and key, so only the first message of a request is
        // shown. JavaScriptStringEncode escapes the text for the single-quoted literal.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Alert", "ToastAlertMessage('error','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }


    /// <summary>
    /// Builds the ring-time details panel from the first row of getCustomerDetailsOnRing. Each
    /// column becomes a label and value pair, and an empty result leaves the panel blank.
    /// </summary>
    public void GetDetailsOfCust(string PhoneNo)
    {
        // The procedure receives the pid and the phone number as positional arguments in that
        // order.
        DataTable dt = FunctionClassObj.GetData("getCustomerDetailsOnRing " + Session["Pid"].ToString() + ", '" + PhoneNo + "'");
        string strHTML = "";
        if (dt.Rows.Count > 0)
        {
            // Column names and values are HTML-encoded before being placed in the markup.
            for (int col = 0; dt.Columns.Count > col; col++)
            {
                strHTML += "<div class='fg form-group col-md-3' ><span>" + HttpUtility.HtmlEncode(dt.Columns[col].ColumnName) + ":</span><br>";
                strHTML += "<span style='color:#0a9ff9'>" + HttpUtility.HtmlEncode(dt.Rows[0][dt.Columns[col].ColumnName].ToString()) + "</span></div>";
            }
        }
        litcustDetails.Text = strHTML; ;
    }
    /// <summary>
    /// Closing the reschedule popup releases the callback's hold and writes a closepopup log row.
    /// </summary>
    protected void btnreshedulecallbackclose_Click(object sender, ImageClickEventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0 WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
        ReshedulepopUpLog("closepopup");
    }

    /// <summary>
    /// Writes one ReshedulepopUp_Log row per popup outcome. For "Accept", CB_Dial_Time is now and
    /// Reshedule_Time is NULL; for any other outcome it is the reverse, with the chosen date and
    /// time. CallBackTime always keeps the original due time.
    /// </summary>
    private void ReshedulepopUpLog(string EventFrom)
    {
        // MID comes from lblCallbackSrNo.ToolTip, which CheckCalls filled with the callback's
        // Master_Id when it opened the popup.
        FunctionClassObj.ExecuteCommand("INSERT INTO ReshedulepopUp_Log(LogDate,PID,CID,AgentName,ExtNo,SrNo,MID,CallStatus,CB_Dial_Time,Reshedule_Time,CallBackTime)" +
                                   "VALUES(GETDATE()," + FunctionClassObj.StringToInt(Session["PID"].ToString()) + "," + FunctionClassObj.StringToInt(Session["CampaignId"].ToString()) + ",'" + Session["Agent_Name"].ToString() + "','" + Session["Extention_No"].ToString() + "'," + FunctionClassObj.StringToInt(lblCallbackSrNo.Text) + "," + FunctionClassObj.StringToInt(lblCallbackSrNo.ToolTip) + ",'" + EventFrom + "'," + (EventFrom == "Accept" ? "GETDATE()" : "NULL") + "," + (EventFrom == "Accept" ? "NULL" : "'" + (FunctionClassObj.ConvertMdy(txtCallBakcDate.Text) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "'") + ",'" + FunctionClassObj.ConvertMdy(lblCallBackTime.Text).Replace("'", "''") + "')");
    }
}
