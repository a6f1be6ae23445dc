/*
 * Agent call-waiting screen for a call-center web app. On first load it reads process, campaign
 * and extension settings into labels and checkboxes, which later postbacks read back as
 * configuration. Timer1_Tick polls the agent's Admin_Extention_Master row: on break it counts
 * down, on a caller or API number it sends the agent to a call page or custom URL, and when idle
 * it looks for email tickets and due callbacks. Button handlers toggle break and manual-dial
 * modes, dial a typed number, save a disposition log row, and write hold, hangup or transfer
 * commands into the same extension row. ViewState counters pace the callback checks across ticks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;


/// <summary>
/// CallWaiting
/// </summary>
public class CallWaiting1 : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region"Web Form Designer Generated Code"

    protected HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lblRecordingFileName;
    protected System.Web.UI.WebControls.LinkButton lnkRefreshFileName;
    protected System.Web.UI.UpdatePanel UpdatePanelIRec;
    protected System.Web.UI.WebControls.Button btnTime;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.LinkButton lnkShowDetail;
    /// <summary>
    /// Set to "Call Ringing" by Timer1_Tick while the extension is ringing; the value travels with
    /// the page to the browser.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField CheckCall;
    protected System.Web.UI.WebControls.Button btnAgentState;
    /// <summary>
    /// Shows the remaining break time, formatted by SecToHour from lblBreakTime minus the seconds
    /// elapsed since State_Time.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblBreakTimer;
    protected System.Web.UI.WebControls.Button btnManualDialOn;
    protected System.Web.UI.WebControls.Button btnTakeNextCall;
    /// <summary>
    /// Holds the start time of the current call; while it is empty the page treats the agent as
    /// free, so btnDial_Click and DialApiNo only dial when it is blank.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblStartTime;
    protected System.Web.UI.WebControls.Label lblCaller_Id;
    /// <summary>
    /// Keeps the master record id of the current caller between postbacks; it is cleared when a
    /// missed call is logged or a disposition is saved.
    /// </summary>
    protected System.Web.UI.WebControls.Label Master_Id;
    /// <summary>
    /// Minimum caller-id length that opens a call popup; zero means any length.
    /// </summary>
    protected System.Web.UI.WebControls.Label Popup_Length;
    /// <summary>
    /// Maximum digits kept from a caller id; longer numbers are cut to their rightmost digits in
    /// Timer1_Tick.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblPhoneNoLength;
    /// <summary>
    /// Trimmed ACD_Code_Ext of the current call, later passed to getCampaignId by
    /// lnkShowDetail_Click.
    /// </summary>
    protected System.Web.UI.WebControls.Label ACD_Code;
    /// <summary>
    /// Despite its name this holds the process Hide_Phone_No value, so "True" means the number is
    /// hidden and the master id is shown instead.
    /// </summary>
    protected System.Web.UI.WebControls.Label Show_Caller_Id;
    /// <summary>
    /// Loaded from the process only while manual dial is on, and forced to "False" when it is
    /// turned off; callback checks run only while it reads "False".
    /// </summary>
    protected System.Web.UI.WebControls.Label No_Callback_On_Manual;
    /// <summary>
    /// Process Stop_Call_Back setting as text; callback popups run only when it is exactly "False".
    /// </summary>
    protected System.Web.UI.WebControls.Label Stop_Call_Back;
    /// <summary>
    /// Process Allow_Callback_Reshedule setting; "False" sends a due callback straight to dialing,
    /// anything else opens the reschedule popup.
    /// </summary>
    protected System.Web.UI.WebControls.Label Allow_Callback_Reshedule;
    /// <summary>
    /// Hidden flag holding the campaign Prevent_CallWaiting setting; its value decides whether
    /// btnTakeNextCall is visible, and that visibility in turn picks popup mode over redirect mode.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox Prevent_CallWaiting;
    /// <summary>
    /// Set after a custom URL has been opened in a browser popup, so later ticks skip the call
    /// while the extension stays INCOMING; it is cleared on the next tick that sees another state.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox IsCustomUrlOpen;
    /// <summary>
    /// Process option that sends unknown incoming callers to the record search page instead of
    /// looking up a master id.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox Open_Search_If_RecordNotExist;
    protected System.Web.UI.Timer Timer1;
    /// <summary>
    /// Receives the filled-in custom URL just before the client-side OpenPopUp() call is
    /// registered.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField CustomUrl;
    /// <summary>
    /// Allowed break length in seconds, from break_time * 60 of the selected break.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblBreakTime;
    /// <summary>
    /// Campaign id worked out in Timer1_Tick and reused by lnkShowDetail_Click; imgBtnSave_Click
    /// also writes a campaign serial number into it.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblstr2;
    /// <summary>
    /// Stores the text of the extension query before it is run, so it can be read back from the
    /// page.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblSQLStateMent;
    /// <summary>
    /// Number of timer ticks between callback checks; zero or less falls back to 60.
    /// </summary>
    protected System.Web.UI.WebControls.Label Call_back_Interval_Time;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Label lblbreak;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected System.Web.UI.WebControls.DropDownList ddlBreak;
    protected System.Web.UI.WebControls.Label lblPhoneNo;
    protected System.Web.UI.WebControls.TextBox txtCaller_Id;
    protected System.Web.UI.WebControls.Button ImgBtnSearch;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender3;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected System.Web.UI.WebControls.Button btnDial;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.ImageButton ImgBtnCallHangup;
    protected System.Web.UI.WebControls.ImageButton ImgbtnHold;
    protected System.Web.UI.WebControls.Button ImgBtnCallTransfer;
    protected System.Web.UI.WebControls.DropDownList Call_Transfer;
    protected System.Web.UI.WebControls.Button ImgBtnCallTransferConfirm;
    protected System.Web.UI.WebControls.Button ImgBtnCallTransferCancel;
    protected System.Web.UI.WebControls.Panel panelCallTransfer;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected System.Web.UI.WebControls.DropDownList ddlDisp;
    protected System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected System.Web.UI.WebControls.Button btnHindi;
    protected System.Web.UI.WebControls.Button btnEnglish;
    protected System.Web.UI.WebControls.TextBox txtnote;
    protected HtmlTable CallingTable;
    protected System.Web.UI.WebControls.Label lblSelectDisposition;
    protected System.Web.UI.WebControls.DropDownList ddlDisposition;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected System.Web.UI.WebControls.HiddenField HiddenField1;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected System.Web.UI.WebControls.DropDownList ddlSearchField;
    protected System.Web.UI.WebControls.TextBox SearchFieldValue;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.Label lblMsg;
    protected System.Web.UI.WebControls.GridView gvSearchResult;
    protected System.Web.UI.WebControls.Panel Panel3;
    protected HtmlGenericControl AddNew;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.Label lblCallbackSrNo;
    protected System.Web.UI.WebControls.ImageButton ImageButton12;
    protected System.Web.UI.WebControls.Label Label22;
    protected System.Web.UI.WebControls.Label lblCallBackPhoneNo;
    protected System.Web.UI.WebControls.Label lblCallBackType;
    protected System.Web.UI.WebControls.Label lblCallBackTime;
    protected System.Web.UI.WebControls.TextBox txtCallBakcDate;
    protected System.Web.UI.WebControls.DropDownList callbacktimeHr;
    protected System.Web.UI.WebControls.DropDownList callbacktimeMm;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected System.Web.UI.WebControls.Label lblCallbackErrorMessage;
    protected System.Web.UI.WebControls.Button btnConfirmOk;
    protected System.Web.UI.WebControls.Button btnConfirmCancel;
    protected System.Web.UI.UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected HtmlForm form1;
    protected HtmlGenericControl SoftwareBackColor;
    #endregion
    #region "generalDeclaration"

    /// <summary>
    /// Per-request working values filled in Timer1_Tick from the extension row; they are not kept
    /// across postbacks.
    /// </summary>
    string Caller_Id, State;

    public DataTable dtProcessMaster;

    public DataTable dtProcessMasterUnique;

    public DataTable dtProcess;

    public System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

    public System.Web.UI.WebControls.Button Button1;

    private HtmlGenericControl myFrame;

    private int Log_Id;

    public System.Web.UI.WebControls.HyperLink HyperLink1;

    public System.Web.UI.WebControls.FileUpload FileUpload1;

    #endregion

    /// <summary>
    /// Ticks counted since the last callback check, kept in ViewState; Timer1_Tick compares it
    /// against Call_back_Interval_Time. It reads 0 when nothing is stored yet.
    /// </summary>
    public int CallbackCheckTime
    {
        get
        {
            if (ViewState["CallbackCheckTime"] == null)
            {
                return 0;
            }
            return FunctionClassObj.StringToInt(ViewState["CallbackCheckTime"].ToString());
        }
        set
        {
            ViewState["CallbackCheckTime"] = value;
        }
    }

    /// <summary>
    /// Ticks counted since the last due-callback popup query; the query runs once the count reaches
    /// 20, then the count restarts.
    /// </summary>
    public int LastCallBackCount
    {
        get
        {
            if (ViewState["LastCallBackCount"] == null)
            {
                return 0;
            }
            return FunctionClassObj.StringToInt(ViewState["LastCallBackCount"].ToString());
        }
        set
        {
            ViewState["LastCallBackCount"] = value;
        }
    }

    /// <summary>
    /// Look-ahead window in minutes for the due-callback popup, from Process.Callback_Popup_Time; 0
    /// turns the popup and its tick counter off.
    /// </summary>
    public int CallbackPopupTime
    {
        get
        {
            if (ViewState["CallbackPopupTime"] == null)
            {
                return 0;
            }
            return FunctionClassObj.StringToInt(ViewState["CallbackPopupTime"].ToString());
        }
        set
        {
            ViewState["CallbackPopupTime"] = value;
        }
    }

    /// <summary>
    /// Runs on every request, including each Timer1 async postback, so the redirect checks near its
    /// end are made on every tick as well.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A stored FromCAllWaiting target sends the agent straight back there; the
            // one-argument Redirect ends the request, so nothing below runs.
            if (Session["FromCAllWaiting"] != null)
            {
                Response.Redirect(Session["FromCAllWaiting"].ToString());
            }
            // The error area is cleared at the start of each request, so messages appended later
            // in the same request start from empty text.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (Session["Agent_Name"] == null)
            {
                // Passing false keeps the rest of Page_Load running after the redirect is queued.
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            // Settings are read only on the first GET; later postbacks rely on the values kept in
            // control view state.
            if (!IsPostBack)
            {
                // Restores the note text saved to session by the tick, dial and save handlers.
                if (Session["RadiateNote"] != null)
                    txtnote.Text = Session["RadiateNote"].ToString();

                #region "Load Process Information"

                // Fills the search field list with Field_Type as the value and Field_Name as the
                // text; btnSearch_Click looks for "date" and "Varchar" in the value.
                FunctionClassObj.BindDropDown(ref ddlSearchField, "SELECT Field_Type,Field_Name FROM Process_Master WHERE pid = " + Convert.ToString(Session["Pid"]) + " and Agent_Visible = 1 ORDER BY Order_No");

                // Each setting is stored as returned text, and later code compares these labels
                // with the literal strings "False" or "True".
                Allow_Callback_Reshedule.Text = FunctionClassObj.ExecuteScalarString("SELECT Allow_Callback_Reshedule FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                Show_Caller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]));
                Open_Search_If_RecordNotExist.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Open_Search_If_RecordNotExist,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"])));
                Popup_Length.Text = FunctionClassObj.ExecuteScalarString("SELECT Popup_Length FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                lblPhoneNoLength.Text = FunctionClassObj.ExecuteScalarString("select TOP 1 Max_PhoneNo_Length from company_setup");
                Call_back_Interval_Time.Text = FunctionClassObj.ExecuteScalarString("SELECT Call_back_Interval_Time FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                Stop_Call_Back.Text = FunctionClassObj.ExecuteScalarString("SELECT Stop_Call_Back FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                #endregion

                btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");

                // The pid goes through StringToInt here, so a missing session value becomes 0 in
                // the query.
                string SoftBackColor = FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                // A white setting uses the "login-wrap" CSS class; any other value is used as a
                // hex colour, so "1A2B3C" becomes background "#1A2B3C".
                if (SoftBackColor == "FFFFFF")
                {
                    SoftwareBackColor.Attributes.Add("class", "login-wrap");
                }
                else
                {
                    SoftwareBackColor.Style.Add("background", "#" + SoftBackColor);
                }

                CallbackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));

                // Restores the manual-dial state stored on the extension; ManualDial reads the
                // button text to decide which way to toggle, so the text must match the stored
                // flag.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Manual_On = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = System.Drawing.Color.Red;

                    No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                }

                // An agent reloading while on break gets the dialing controls hidden and the break
                // countdown rebuilt from the stored Break_Id.
                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
                {
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    btnTakeNextCall.Visible = btnManualDialOn.Visible = false;
                    DataTable dtBreak = FunctionClassObj.GetData("SELECT Break_Id,Break_Name FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
                    // The row must exist because the CRM_State query above matched the same
                    // extension; a Break_Id of 0 leaves the generic break label.
                    if (FunctionClassObj.StringToInt(dtBreak.Rows[0]["Break_Id"].ToString()) > 0)
                    {
                        FunctionClassObj.SelectValue(ref ddlBreak, dtBreak.Rows[0]["Break_Id"].ToString());
                        // Break minutes become seconds, so a 15-minute break gives 900, which
                        // SecToHour then formats for the timer label.
                        lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + dtBreak.Rows[0]["Break_Id"].ToString());
                        lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                        lblBreakTimer.Visible = true;
                        Label1.Text = "State : On Break (" + dtBreak.Rows[0]["Break_Name"].ToString() + ")";
                    }
                }
                else
                {
                    // One chained assignment shows or hides all four manual-dial controls from the
                    // process Manual_Dialing flag.
                    ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Dialing,0) FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                    // The manual-dial toggle appears only when the dial controls are visible and
                    // the campaign allows manual mode.
                    if (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                    {
                        btnManualDialOn.Visible = true;
                    }
                    else
                    {
                        btnManualDialOn.Visible = false;
                    }
                    // With hidden phone numbers the agent types a master id, which btnDial_Click
                    // resolves to a phone number.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                    {
                        lblPhoneNo.Text = "Enter Master Id ";
                    }
                    // btnTakeNextCall is set visible here but is overwritten further down from
                    // Prevent_CallWaiting.
                    btnTakeNextCall.Visible = lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = CompareValidator2.Enabled = Label2.Visible = true;
                }
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlDisp, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Agent_Break_Master.Break_Id,Break_Name FROM Agent_Break_Master JOIN Process_Break ON Process_Break.Break_Id=Agent_Break_Master.Break_Id WHERE Agent_Break_Master.Break_Id > 0 AND PID=" + Session["Pid"].ToString() + " ORDER BY Break_Name ");

                // "Fresh Call" is placed at index 1, directly after the first bound entry, so it
                // sits ahead of the alphabetical call statuses.
                ddlDisposition.Items.Insert(1, "Fresh Call");

                // Pressing Enter in the number box clicks btnDial through its UniqueID and cancels
                // the default form submit.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){" + "if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('" + btnDial.UniqueID + "').click();return false;}} " + "else {return true}; ");

                Session["LastSrNo"] = null;
                Session["Disposition"] = null;

                // Predictive campaigns hide the Dial button unless manual dial is currently on,
                // which is read from the toggle button's text.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0 && btnManualDialOn.Text != "Manual Dial Off")
                {
                    btnDial.Visible = false;
                }

                Prevent_CallWaiting.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Prevent_CallWaiting,0) FROM Campaign_master where Campaign_id=" + Session["CampaignId"].ToString()));


                // Final visibility of btnTakeNextCall; Timer1_Tick and lnkShowDetail_Click use
                // that visibility to choose between a browser popup and a full redirect.
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;

                // Forces UpdatePanel2 to render the changes made above.
                UpdatePanel2.Update();

                txtCaller_Id.Focus();


            }
            #region "Open url code"

            // "0" is passed instead of an ACD code, giving the campaign-level URL that the
            // branches below use.
            string CampCustomUrlMulti = getCustomURLFromCampaign("0");
            // Callback dialing path: needs both CallBackPhoneNo and SrNo in session, and the DNC
            // check uses Session["Phone_No"]; a DNC number leaves the agent on this page.
            if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    #region "Open Multi Url Code"
                    // Placeholders are filled in and the extra parameters are appended with "&",
                    // so the stored URL is expected to already carry a query string; the phone
                    // number is encrypted before insertion.
                    if (!string.IsNullOrEmpty(CampCustomUrlMulti) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=callbackdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());

                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }

                    #endregion
                }
            }
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (Session["dialerincoming"] != null && Session["dialerincoming"].ToString() == "dialerincoming")
                    {
                        if (!string.IsNullOrEmpty(CampCustomUrlMulti) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))).Replace("##ExtNo##", Session["Extention_No"].ToString()) + "&callmode=dialerincoming&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                        }
                        else
                            Response.Redirect("CallTransfer.aspx?callmode=dialerincoming&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());

                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(CampCustomUrlMulti) && isOpenCustomizeURLOnly("0"))
                        {
                            Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=manualdialing&SrNo=" + Session["SrNo"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString());
                        }
                        else
                            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }
            #endregion
            // Title is rebuilt from the markup on each request, so appending the company name does
            // not pile up.
            Title += " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Polling handler, and the main state machine of the page: it reads the extension's CRM_State,
    /// then either counts the break down, shows an email ticket, routes a live call, or checks for
    /// tickets and callbacks. Some paths return early, which also skips the callback popup counter
    /// at the end.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            #region"Radiate Note Takencare for call transfer"
            // The note is saved on every tick, so it survives the redirects below and is restored
            // by Page_Load.
            Session["RadiateNote"] = txtnote.Text;
            #endregion

            #region"Dynamic callmode"
            // One-shot redirect: the session entry is cleared before redirecting, so it fires only
            // once.
            if (Session["callmodeurl"] != null)
            {
                var CustomCallModeUrl = Session["callmodeurl"].ToString();
                Session["callmodeurl"] = null;
                Response.Redirect(CustomCallModeUrl);
            }
            #endregion
            btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");

            string CRM_State = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            // While manual dial is in progress the tick does nothing, not even the callback popup
            // count at the bottom.
            if (CRM_State == "Manual")//Manual Dial
            {
                return;
            }
            else if (CRM_State == "Break")//Break
            {
                // Remaining time is allowed seconds minus seconds since State_Time; for example
                // 900 − 120 gives 780, which SecToHour formats.
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar("SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'"));
            }
            else if (CRM_State.ToLower().Trim() == "email")//Email
            {
                // In email state the Ticket_Id goes into the caller label, and lnkShowDetail_Click
                // later uses it to mark the ticket checked.
                lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Ticket_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
                {
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;

                    // The start time is stamped only once, so later ticks keep the first value.
                    if (string.IsNullOrEmpty(lblStartTime.Text))
                        Session["Start_Time"] = lblStartTime.Text = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                }
            }
            else
            {
                // Only returns a row when the extension has a Caller_Id or a non-empty API_NO;
                // with no row the tick goes on to the ticket and callback checks.
                lblSQLStateMent.Text = "SELECT Caller_Id,API_NO,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext,did_no,Unique_Id FROM Admin_Extention_Master WHERE (Caller_Id IS NOT NULL OR (API_NO !='' AND API_NO IS NOT NULL )) AND Extention_No = '" + Session["Extention_No"].ToString() + "'";
                dtTemp = FunctionClassObj.GetData(lblSQLStateMent.Text);
                if (dtTemp.Rows.Count > 0)
                {
                    // A custom URL already opened for this INCOMING call means the tick stops
                    // here, so the popup is not reopened every second.
                    if (IsCustomUrlOpen.Checked && dtTemp.Rows[0]["State"].ToString().Trim() == "INCOMING")
                    {
                        return;
                    }
                    IsCustomUrlOpen.Checked = false;
                    if (dtTemp.Rows[0]["State"].ToString() == "Manual")
                    {
                        return;
                    }

                    #region "Calling APi"

                    // A valid phone number in API_NO is dialed out through DialApiNo, ahead of any
                    // incoming-call handling.
                    if (FunctionClassObj.IsPhoneNo(dtTemp.Rows[0]["API_NO"].ToString()))
                    {
                        DialApiNo(dtTemp.Rows[0]["API_NO"].ToString());
                    }
                    #endregion
                    #region "Incoming IVR Call"

                    else if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text))
                    {
                        // Long numbers keep only their rightmost digits: with a limit of 10,
                        // "001234567890" becomes "1234567890".
                        if (FunctionClassObj.StringToInt(lblPhoneNoLength.Text) > 0 && StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length > FunctionClassObj.StringToInt(lblPhoneNoLength.Text))
                        {
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Substring(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()).Length - FunctionClassObj.StringToInt(lblPhoneNoLength.Text), FunctionClassObj.StringToInt(lblPhoneNoLength.Text));
                        }
                        else
                        {
                            lblCaller_Id.Text = Caller_Id = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());
                        }

                        ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();

                        // The campaign id resolved from the ACD code is kept in lblstr2 so
                        // lnkShowDetail_Click can reuse it without the ACD lookup.
                        string lstCampShowInCall = getCampaignId(ACD_Code.Text, Session["pid"].ToString());

                        string str2 = lstCampShowInCall;

                        lblstr2.Text = str2;

                        // Stays 0 unless the search-if-missing option is on, so with that option
                        // on and no matching master row an INCOMING call goes to the search page.
                        int isexists = 0;

                        //Open_Search_If_RecordNotExist
                        if (!string.IsNullOrEmpty(Caller_Id))
                        {
                            if (Open_Search_If_RecordNotExist.Checked)
                            {
                                isexists = FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + Session["pid"].ToString() + "_Master Where Phone_no='" + Caller_Id + "'");
                            }
                            if (string.IsNullOrEmpty(lblStartTime.Text))
                                Session["Start_Time"] = lblStartTime.Text = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                            // The master id is looked up only once per call, and not at all when
                            // unknown callers are meant to be searched for.
                            if (string.IsNullOrEmpty(Master_Id.Text) && !Open_Search_If_RecordNotExist.Checked)
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                            State = dtTemp.Rows[0]["State"].ToString().Trim();
                            Label1.Text = "State " + State + " - " + dtTemp.Rows[0]["State"].ToString().Trim();
                            btnAgentState.Visible = true;
                            // A campaign serial number on the extension marks the call as
                            // outbound; otherwise it is inbound.
                            string inorout = "In";

                            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                            {
                                inorout = "Out";
                            }


                            // A caller id that is still present when the state is back to WRAP or
                            // IDLE is logged as a missed call, and the page then resets to
                            // waiting.
                            if (State == "WRAP" || State == "IDLE")
                            {
                                string CampaignSrNo = "0";
                                string MasterId = "0";
                                // Outbound calls take the customer from the campaign mapping row;
                                // inbound ones look up the master record and its campaign serial
                                // number, unless search-if-missing is on.
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    CampaignSrNo = dtTemp.Rows[0]["SrNo"].ToString();
                                    MasterId = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id From Campaign_" + Session["pid"].ToString() + "_Mapping WHERE SrNo=" + CampaignSrNo);
                                }
                                else if (!Open_Search_If_RecordNotExist.Checked)
                                {
                                    MasterId = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                                    CampaignSrNo = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(MasterId), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(lstCampShowInCall), 1).ToString();
                                }

                                string _DID = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

                                // Nothing is logged while MasterId is still "0".
                                if (MasterId != "0")
                                {
                                    // Writes a Missed log row and marks the mapping row Missed in
                                    // one batch. Duration is minutes plus seconds over 100: 135
                                    // seconds gives 2 + 15/100 = 2.15.
                                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration,CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo,DID_No) " + "VALUES(" + MasterId + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) + "','" + lblStartTime.Text + "',getdate(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + lblStartTime.Text + "',GETDATE()))) % 60)/100)),'Missed','Missed','" + lstCampShowInCall + "','" + CampaignSrNo + "',0,'" + _DID + "');UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(CampaignSrNo) + "'");

                                    UpdateCRMState("Missed", FunctionClassObj.StringToInt(lstCampShowInCall), inorout);
                                }

                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = State + "Waiting for call...";
                                Page.Title = "Call Waiting";
                                // Clearing the start time and master id readies the page for the
                                // next call.
                                Session["Start_Time"] = lblStartTime.Text = "";
                                Master_Id.Text = string.Empty;
                            }
                            else if (State == "INCOMING")
                            {
                                UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lstCampShowInCall), inorout);
                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                                string CampCustomUrl = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());

                                // With search-if-missing on and no master row for the caller, the
                                // agent is sent to the record search page with the raw caller id.
                                if (Open_Search_If_RecordNotExist.Checked && isexists <= 0)
                                {
                                    Response.Redirect("OnCallSearchRecords.aspx?CallerId=" + Caller_Id);
                                }

                                if (!string.IsNullOrEmpty(CampCustomUrl) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                {
                                    // An inbound number that matches more than one master row goes
                                    // to the intermediate page so the agent can choose the record.
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" +
                                        Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                    {
                                        Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                    }
                                    else
                                    {
                                        // When Take Next Call is shown the agent stays here: the
                                        // URL is put into the hidden field, OpenPopUp() is
                                        // registered and IsCustomUrlOpen is set. Unlike the
                                        // redirect branch, this URL carries the phone number
                                        // unencrypted.
                                        if (btnTakeNextCall.Visible)
                                        {
                                            CustomUrl.Value = CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString())) + "&callmode=incomingcall&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&UniqueId=" + dtTemp.Rows[0]["Unique_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "&ExtNo=" + Session["Extention_No"].ToString();
                                            lnkShowDetail.Visible = false;
                                            btnAgentState.Visible = true;
                                            Label1.Text = "Click TakeNextCall button For New Call";
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "OpenPopUp();", true);
                                            IsCustomUrlOpen.Checked = true;
                                            return;
                                        }
                                        else
                                        {
                                            Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&MasterId=" + Master_Id.Text.Trim() + "&ExtNo=" + Session["Extention_No"].ToString());
                                            return;
                                        }
                                    }
                                }
                                // Looks up a DID-level custom URL through the DID and script joins
                                // for this extension.
                                DataTable CustomScript = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No " +
                                    "JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                                // The DID URL is used only when isCustomizeURL is not "True" and
                                // the URL is non-empty; it uses the ##Phone_No## placeholder, not
                                // ##PhoneNo##.
                                if (CustomScript.Rows.Count > 0 && CustomScript.Rows[0]["isCustomizeURL"].ToString() != "True" && !string.IsNullOrEmpty(CustomScript.Rows[0]["DID_Customize_URL"].ToString()))
                                {
                                    Response.Redirect(CustomScript.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                }
                                else
                                {
                                    // Without a Client_Id the call page gets the master id; with
                                    // one, ClientId is added to the query.
                                    if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                            }
                            else
                            {
                                // Any other state is treated as ringing: CRM_State is set to
                                // Ringing once, not again on every tick.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'") != "Ringing")
                                {
                                    UpdateCRMState("Ringing", FunctionClassObj.StringToInt(lstCampShowInCall), inorout);
                                }
                                // Processes that open details on ring go through the same routing
                                // as an answered call, without waiting for INCOMING.
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'").ToLower() == "ringing" && FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Open_Details_On_Ring,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]))))
                                {
                                    UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lstCampShowInCall), inorout);
                                    Session["Start_Time"] = lblStartTime.Text;
                                    Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                                    string CampCustomUrl = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());
                                    if (!string.IsNullOrEmpty(CampCustomUrl) && isOpenCustomizeURLOnly(dtTemp.Rows[0]["ACD_Code_Ext"].ToString()))
                                    {
                                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                        }
                                        else if (btnTakeNextCall.Visible)
                                        {
                                            CustomUrl.Value = CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString())) + "&callmode=incomingcall&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&UniqueId=" + dtTemp.Rows[0]["Unique_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + "&ExtNo=" + Session["Extention_No"].ToString();
                                            Label1.Text = "Click TakeNextCall button For New Call";
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "OpenPopUp();", true);
                                            IsCustomUrlOpen.Checked = true;
                                        }
                                        else
                                        {
                                            Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&DidNo=" + dtTemp.Rows[0]["Did_no"].ToString() + "&MasterId=" + Master_Id.Text.Trim() + "&ExtNo=" + Session["Extention_No"].ToString());
                                            return;

                                        }

                                    }
                                    DataTable CustomScript = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No " +
                                    "JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                                    if (CustomScript.Rows.Count > 0 && CustomScript.Rows[0]["isCustomizeURL"].ToString() != "True" && !string.IsNullOrEmpty(CustomScript.Rows[0]["DID_Customize_URL"].ToString()))
                                    {
                                        Response.Redirect(CustomScript.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                        {
                                            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                            {
                                                Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            }
                                            else
                                            {
                                                Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                            }
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + lstCampShowInCall + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                        }
                                    }
                                }

                                // Ringing screen: shows the detail link and the caller's name from
                                // the master table, plus the number unless Show_Caller_Id (the
                                // hide flag) is true.
                                lnkShowDetail.Visible = true;
                                CheckCall.Value = "Call Ringing";
                                if (!Convert.ToBoolean(Show_Caller_Id.Text))
                                {
                                    Label1.Text = FunctionClassObj.ExecuteScalarString("SELECT SAN_Caller_Name FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + Caller_Id + "'") + " calling from " + Caller_Id + "";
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
                    #endregion
                }
                else
                {
                    // No live call: pick the newest assigned and unchecked email ticket for this
                    // agent.
                    lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ticket_Id FROM TMS_Ticket_Master WHERE Process_Id = " + Session["Pid"].ToString() + " AND isAssigned = 1 AND Assigned_To = '" + Session["Agent_Name"].ToString() + "' AND (isChecked = 0 OR isChecked IS NULL) ORDER BY Start_Date DESC");

                    if (FunctionClassObj.StringToInt(lblCaller_Id.Text) > 0)
                    {
                        // Storing the ticket on the extension and switching to EMail sends the
                        // next tick into the email branch.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = " + lblCaller_Id.Text + " WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                        UpdateCRMState("EMail");
                        lnkShowDetail.Visible = true;
                        Label1.Text = "You have a new Email";
                        Page.Title = "You have a new Email";
                        btnAgentState.Visible = false;
                    }
                    else
                    {
                        bool isCallbackChecked = false;
                        #region "If stop callback is no then only callback will popup"
                        // Callbacks are checked only when both labels read exactly "False".
                        if (Stop_Call_Back.Text == "False" && No_Callback_On_Manual.Text == "False")
                        {
                            // The check runs once the tick counter passes the interval: with
                            // interval 30 it first runs when the stored count is 31. The count is
                            // only reset when the reschedule popup opens.
                            if (CallbackCheckTime > (FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) > 0 ? FunctionClassObj.StringToInt(Call_back_Interval_Time.Text) : 60))
                            {
                                isCallbackChecked = true;
                                // Asks the getCallBack procedure for a due callback for this
                                // process, the session campaign list and the agent.
                                DataTable dtCallbackCheckTime = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "'");
                                if (dtCallbackCheckTime.Rows.Count > 0)
                                {
                                    // Reschedule not allowed: the callback goes straight to
                                    // dialing through the campaign custom URL, or to
                                    // CallTransfer.aspx when none is set.
                                    if (Allow_Callback_Reshedule.Text == "False")
                                    {
                                        string CampCustomUrlMulti = getCustomURLFromCampaign("0");
                                        if (!string.IsNullOrEmpty(CampCustomUrlMulti) && isOpenCustomizeURLOnly("0"))
                                        {
                                            if (btnTakeNextCall.Visible)
                                            {
                                                // In popup mode the mapping row is marked Dialed
                                                // first, then the URL is built and the CRM state is
                                                // set to Manual for the callback number.
                                                FunctionClassObj.ExecuteCommand("Update Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed=1 WHERE Srno=" + FunctionClassObj.StringToInt(dtCallbackCheckTime.Rows[0]["SrNo"].ToString()));
                                                CustomUrl.Value = CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##ExtNo##", Session["Extention_No"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(dtCallbackCheckTime.Rows[0]["Phone_No"].ToString())) + "&callmode=CallBack&Campaign_Id=" + dtCallbackCheckTime.Rows[0]["Campaign_Id"].ToString() + "&SrNo=" + FunctionClassObj.StringToInt(dtCallbackCheckTime.Rows[0]["SrNo"].ToString()) + "&MasterId=" + dtCallbackCheckTime.Rows[0]["Master_Id"].ToString() + "&Pid=" + Session["pid"].ToString() + "&ExtNo=" + Session["Extention_No"].ToString();
                                                Label1.Text = "Click TakeNextCall button For New Call";
                                                UpdateCRMState("Manual", StringToPhoneNo(dtCallbackCheckTime.Rows[0]["Phone_No"].ToString()), "", FunctionClassObj.StringToInt(dtCallbackCheckTime.Rows[0]["Campaign_Id"].ToString()), "Out");
                                                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "OpenPopUp();", true);
                                                IsCustomUrlOpen.Checked = true;

                                            }
                                            else
                                            {
                                                // For intermediate-page URLs the procedure is called
                                                // again with @SetDialed=1, and only this branch
                                                // encrypts the phone number.
                                                if (CampCustomUrlMulti.Contains("CallTransferIntermediate"))
                                                {
                                                    FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + Session["Agent_Name"].ToString() + "',@SetDialed=1");

                                                    Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(dtCallbackCheckTime.Rows[0]["Phone_No"].ToString())));

                                                }
                                                else
                                                {
                                                    Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", dtCallbackCheckTime.Rows[0]["Phone_No"].ToString()));

                                                }
                                            }
                                        }
                                        else
                                        {
                                            Response.Redirect("CallTransfer.aspx");
                                        }
                                    }
                                    else
                                    {
                                        // Reschedule allowed: the row is put on hold for this
                                        // agent, the popup is filled and shown, and the
                                        // CallbackdialHold flag stops the tick counter until
                                        // btnConfirmOk_Click or btnConfirmCancel_Click clears it.
                                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Agent_ID='" + Session["Agent_Name"].ToString() + "',Callbackdial_on_Hold=1 WHERE SrNo=" + dtCallbackCheckTime.Rows[0]["SrNo"].ToString());
                                        ViewState["CallbackdialHold"] = 1;
                                        lblCallbackSrNo.Text = dtCallbackCheckTime.Rows[0]["SrNo"].ToString();
                                        // A separate Call_Again_PhoneNo wins over the record's own
                                        // Phone_No when it is not empty.
                                        lblCallBackPhoneNo.Text = (dtCallbackCheckTime.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtCallbackCheckTime.Rows[0]["Call_Again_PhoneNo"].ToString() : dtCallbackCheckTime.Rows[0]["Phone_No"].ToString());
                                        lblCallBackType.Text = dtCallbackCheckTime.Rows[0]["Call_Again_Type"].ToString() + " Callback";
                                        lblCallBackTime.Text = FunctionClassObj.ConvertMdy(dtCallbackCheckTime.Rows[0]["Call_Again_Time"].ToString());
                                        txtCallBakcDate.Focus();
                                        UpdatePanel3.Update();
                                        Modalpopupextender2.Show();
                                        CallbackCheckTime = 0;
                                    }
                                }
                            }
                        }
                        #endregion
                        // The counter grows only on ticks that did no check and while no callback
                        // is held in the popup.
                        if (!isCallbackChecked && ViewState["CallbackdialHold"] == null)
                        {
                            CallbackCheckTime = CallbackCheckTime + 1;
                        }
                        btnAgentState.Text = "Break";
                        btnAgentState.BackColor = System.Drawing.Color.Red;
                        Label1.Text = "State : Waiting for Call ...";
                    }


                }
            }

            // Every 20 ticks, checks for callbacks due from one day back up to CallbackPopupTime
            // minutes ahead; with 15 that means anything due within the next quarter hour.
            // Session["CallBack_Condition"] is pasted between the two conditions, so it must be
            // empty or a fragment that starts with a connective.
            if (No_Callback_On_Manual.Text == "False" && CallbackPopupTime != 0 && LastCallBackCount >= 20)
            {
                LastCallBackCount = 0;
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 JOIN Campaign_" + Session["pid"].ToString()
                    + "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 "
                    + Convert.ToString(Session["CallBack_Condition"]) + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                }
            }
            // The count is reset to 0 above and raised to 1 here, so with a popup time set the
            // query runs once every 20 ticks.
            if (CallbackPopupTime != 0)
            {
                LastCallBackCount = LastCallBackCount + 1;
            }
        }
        catch (Exception exception)
        {
            ShowError.Visible = true;
            // The full exception text, stack included, is appended; Page_Load clears the label on
            // each request.
            ErrorMessage.Text += exception.ToString();
            UpdatePanel2.Update();

        }
    }

    /// <summary>
    /// Opens the current item from the ringing or email screen. It reads the extension row again
    /// and routes as Timer1_Tick does, but always uses the campaign-level custom URL.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            string CampCustomUrl = getCustomURLFromCampaign("0");
            // The label text doubles as the email marker: the ticket in lblCaller_Id is marked
            // checked, and that ticket id is handed to GetMasterId.
            if (Label1.Text == "You have a new Email")
            {
                FunctionClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isChecked = 1,Checked_By = '" + Session["Agent_Name"].ToString() + "',Checked_On = GETDATE() WHERE Ticket_Id = " + lblCaller_Id.Text);
                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), lblCaller_Id.Text);
            }
            if (string.IsNullOrEmpty(lblStartTime.Text))
                Session["Start_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            Session["Pick_Time"] = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // Rows[0] is read without a count check, so the extension row must exist.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

            string inorout = "In";
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
            {
                inorout = "Out";
            }

            // Reuses the campaign id stored in lblstr2 by the last tick.
            UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblstr2.Text), inorout);

            if (string.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                // Several master rows for one inbound number send the agent to the custom URL with
                // callmode=manualdialing, or else to the intermediate chooser.
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0 && FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                {
                    if (!string.IsNullOrEmpty(CampCustomUrl) && isOpenCustomizeURLOnly("0"))
                    {
                        Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=manualdialing");
                    }
                    else
                    {
                        Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(CampCustomUrl) && isOpenCustomizeURLOnly("0"))
                    {
                        if (btnTakeNextCall.Visible)
                        {
                            lnkShowDetail.Visible = false;
                            btnAgentState.Visible = true;
                            Label1.Text = "Click TakeNextCall button For New Call";
                            CustomUrl.Value = CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(lblCaller_Id.Text.Trim())) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim() + "&Pid=" + Session["pid"].ToString();
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "OpenPopUp();", true);
                            IsCustomUrlOpen.Checked = true;
                        }
                        else
                        {
                            Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                        }
                    }
                    else if (!string.IsNullOrEmpty(CampCustomUrl) && !isOpenCustomizeURLOnly("0"))
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "StartScript", "fn_OpenPopUp('" + CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "','CustomURL');"
                            + "window.location.href='CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text + "';", true);
                    }
                    else
                    {

                        Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                    }
                }
            }
            else
            {
                // Calls with a Client_Id use the custom URL whenever one is set, without checking
                // isOpenCustomizeURLOnly, and pass ClientId as an integer.
                if (!string.IsNullOrEmpty(CampCustomUrl))
                {
                    Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text))) + "&callmode=incomingcall&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
            }
        }
        catch (Exception exception)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = exception.Message;
        }
    }

    /// <summary>
    /// Manual dial from the number box. It resolves the input to a phone number, refuses DND, DNC
    /// or out-of-campaign numbers, and redirects to the call page. With a call already started it
    /// only saves the note.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                // The timer is stopped so a tick cannot redirect in the middle of the dial; every
                // refusal path turns it back on before returning.
                Timer1.Enabled = false;
                string strPhoneNo = string.Empty;
                // With hidden numbers the input may be a phone number or a master id: it is first
                // matched as a phone, then, if under 10 characters, as a Master_Id ("4521" finds
                // that record's phone), and finally used as its own digits.
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    strPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(strPhoneNo) && txtCaller_Id.Text.Length < 10)
                        strPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(strPhoneNo))
                        strPhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                else
                {
                    strPhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                // Inputs with no digits, or only zeros, fail the greater-than-zero test and show
                // the invalid message.
                if (!string.IsNullOrEmpty(strPhoneNo) && FunctionClassObj.StringToDecimal(strPhoneNo) > 0)
                {
                    // SrNo on the extension is cleared before the DND and DNC checks, so it is
                    // cleared even when dialing is then refused.
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    if (FunctionClassObj.IsDNDNumber(strPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        Timer1.Enabled = true;
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strPhoneNo) && !FunctionClassObj.IsDNCNumber(strPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            // Processes limited to existing data only dial numbers mapped into one
                            // of the agent's campaigns in Session["lstCamapignId"].
                            if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString()) == 1)
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + strPhoneNo + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")")
                                 == 0)
                                {
                                    ShowError.Visible = true;
                                    ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                    Timer1.Enabled = true;
                                    return;
                                }
                            }
                            string CampCustomUrl = getCustomURLFromCampaign("0");
                            if (!string.IsNullOrEmpty(CampCustomUrl))
                            {
                                // A number shared by several master rows goes to the intermediate
                                // chooser; otherwise its master id is looked up and passed on.
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + strPhoneNo + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), strPhoneNo);

                                    if (isOpenCustomizeURLOnly("0"))
                                    {
                                        // Targets on the CallTransfer pages get the encrypted
                                        // number; any other custom URL gets the plain digits.
                                        if (CampCustomUrl.Contains("CallTransferIntermediate") || CampCustomUrl.Contains("CallTransfer"))
                                            Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(strPhoneNo))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());
                                        else
                                            Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", StringToPhoneNo(strPhoneNo)) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());

                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                            }
                            else
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + strPhoneNo + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), strPhoneNo);
                                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                            }
                        }
                        else
                        {
                            ShowError.Visible = true;
                            ErrorMessage.Text = "Phone No. could not be dialed as it is DNC phone no.";
                            Timer1.Enabled = true;
                            return;
                        }
                    }

                }
                else
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "please check phone no./master id is invalid!!!";
                    Timer1.Enabled = true;
                    return;
                }

            }

            Session["RadiateNote"] = txtnote.Text;

        }

        catch (Exception exc)
        {
            ShowError.Visible = true;
            ErrorMessage.Text += exc.Message;
        }
    }

    /// <summary>
    /// Dial path used by Timer1_Tick for API_NO numbers. It follows btnDial_Click's checks but
    /// leaves the timer alone and always encrypts the number for custom URLs; with a call already
    /// started it reports that instead of dialing.
    /// </summary>
    private void DialApiNo(string PhoneNo)
    {
        try
        {
            // An empty argument keeps whatever is already in the number box.
            if (PhoneNo != "")
            {
                txtCaller_Id.Text = PhoneNo;
            }
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                string strPhoneNo = string.Empty;
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    strPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Phone_No='" + StringToPhoneNo(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(strPhoneNo) && txtCaller_Id.Text.Length < 10)
                        strPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id='" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                    if (string.IsNullOrEmpty(strPhoneNo))
                        strPhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                else
                {
                    strPhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                if (!string.IsNullOrEmpty(strPhoneNo) && FunctionClassObj.StringToDecimal(strPhoneNo) > 0)
                {
                    // As in btnDial_Click, SrNo is cleared before the DND and DNC checks run.
                    FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    if (FunctionClassObj.IsDNDNumber(strPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strPhoneNo) && !FunctionClassObj.IsDNCNumber(strPhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString()) == 1)
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + strPhoneNo + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ")")
                                 == 0)
                                {
                                    ShowError.Visible = true;
                                    ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                    return;
                                }
                            }
                            string CampCustomUrl = getCustomURLFromCampaign("0");
                            if (!string.IsNullOrEmpty(CampCustomUrl))
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + strPhoneNo + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), strPhoneNo);

                                    if (isOpenCustomizeURLOnly("0"))
                                    {
                                        Response.Redirect(CampCustomUrl.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(strPhoneNo))) + "&callmode=manualdialing&MasterId=" + Master_Id.Text.Trim());

                                    }
                                    else
                                    {
                                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
                                    }
                                }
                            }
                            else
                            {
                                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + strPhoneNo + "'") > 1)
                                {
                                    Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo));
                                }
                                else
                                {
                                    Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), strPhoneNo);
                                    Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(strPhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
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
        catch (Exception exc)
        {
            ShowError.Visible = true;
            ErrorMessage.Text += exc.Message;
        }
    }


    /// <summary>
    /// Row index e.RowIndex must line up with the DataTable kept in Session["Callback"]. The
    /// matching campaign mapping row is marked dialed and its callback time cleared, with the timer
    /// paused during the update.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        dtTemp = ((DataTable)Session["Callback"]);
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + (Session["pid"].ToString()) + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + (Session["CampaignId"].ToString()));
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
    /// Toggles between ready and break. A "Ready" caption means the agent is on break and is going
    /// back to idle; otherwise the selected break starts. Each path redraws the dialing controls
    /// and updates the CRM state.
    /// </summary>
    protected void btnAgentState_Click(object sender, EventArgs e)
    {
        try
        {
            int intBreakId;
            string strBreakName;
            if (btnAgentState.Text == "Ready")
            {
                btnAgentState.Text = "Break";
                btnAgentState.BackColor = System.Drawing.Color.Red;
                Label1.Text = "State : Waiting for Call ...";
                UpdateCRMState("Idle");
                // Unlike Page_Load, Manual_Dialing is read here without ISNULL.
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                if (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())))
                {
                    btnManualDialOn.Visible = true;
                }
                else
                {
                    btnManualDialOn.Visible = false;
                }
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
                {
                    lblPhoneNo.Text = "Enter Master Id ";
                }
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible = Label2.Visible = true;
                CompareValidator2.Enabled = true;
                // Take Next Call visibility again follows Prevent_CallWaiting, matching Page_Load.
                btnTakeNextCall.Visible = Prevent_CallWaiting.Checked;

                UpdatePanel2.Update();
                lblBreakTimer.Visible = false;
            }
            else
            {
                // Manual dial and Take Next Call are hidden for the break, and the break-reason
                // validator is turned off.
                btnManualDialOn.Visible = false;// for managing the Manual dial button in multi login
                btnTakeNextCall.Visible = false;
                CompareValidator2.Enabled = false;
                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = System.Drawing.Color.Green;
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                intBreakId = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                strBreakName = ddlBreak.SelectedItem.Text;
                // Break minutes become seconds for the countdown, as in Page_Load, and the break
                // name and id are recorded with the CRM state.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + intBreakId.ToString());
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                UpdateCRMState("Break", strBreakName, intBreakId);
                ImgBtnSearch.Visible = lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = Label2.Visible = false;
                // The break list goes back to its first entry once the chosen break has been
                // recorded.
                ddlBreak.SelectedIndex = 0;
                UpdatePanel2.Update();
            }
            // Predictive campaigns hide the Dial button after either toggle.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
            {
                btnDial.Visible = false;
            }
        }

        catch (Exception exc)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = exc.Message;
        }
    }

    /// <summary>
    /// Keeps only the ASCII digits 0–9, so "(012) 345-6789" becomes "0123456789". Input with no
    /// digits gives an empty string, and a null argument throws when the loop starts.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string Result = string.Empty;
        foreach (char c in Value)
        {
            if (c >= '0' && c <= '9')
            {
                Result += c.ToString();
            }
        }
        return Result;
    }

    protected void btnManualDialOn_Click(object sender, EventArgs e)
    {
        ManualDial(btnManualDialOn.Text);
    }

    /// <summary>
    /// Toggles manual dial based on the caption passed in: "Manual Dial On" switches it on, any
    /// other caption switches it off. Each switch writes an AMS_Log row, sets Manual_On on the
    /// extension, and adjusts the callback flag and the predictive Dial button.
    /// </summary>
    protected void ManualDial(string ManualDialString)
    {
        try
        {
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = System.Drawing.Color.Red;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name," +
                    "State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values" +
                    "(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) +
                    "','Manual Dial On','00:00:00'" + "," + "NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" +
                    Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");

                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                // Turning manual dial on reloads the process No_Callback_On_Manual value, which
                // can stop callback popups while dialing manually.
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));

                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                {
                    btnDial.Visible = true;
                }
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = System.Drawing.Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name," +
                "State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values" +
                "(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + Convert.ToString(Session["Agent_Name"]) +
                "','Manual Dial Off','00:00:00'" + "," + "NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" +
                Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");

                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");

                // Turning it off forces the flag to "False" so callback checks resume.
                No_Callback_On_Manual.Text = "False";

                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_master where dial_mode='Predictive' AND Campaign_id=" + Session["CampaignId"].ToString()) > 0)
                {
                    btnDial.Visible = false;
                }
            }
        }
        catch (Exception exc)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = exc.Message;
            UpdatePanel2.Update();
        }
        // The panel is refreshed after the try block on both success and failure.
        UpdatePanel2.Update();
    }

    /// <summary>
    /// Saves the rescheduled callback time typed in the popup. A valid date plus the chosen hour
    /// and minute ("15" and "30" give "… 15:30") becomes the new Call_Again_Time; the hold is
    /// released and the popup closed. An invalid date keeps the popup open.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.IsDate(txtCallBakcDate.Text))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) +
               "_Mapping SET Callbackdial_on_Hold=0,Call_Again_Time='" + FunctionClassObj.ConvertMdy(txtCallBakcDate.Text)+
               " " + callbacktimeHr.SelectedValue.Replace("'", "''") + ":" + callbacktimeMm.SelectedValue.Replace("'", "''") + "' WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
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
    /// Dials the held callback now instead of rescheduling it. The number, type and time are stored
    /// in session and the agent is redirected to the call page. A DNC number is refused, and its
    /// hold is released instead.
    /// </summary>
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(lblCallBackPhoneNo.Text), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
        {
            Session["CallBackPhoneNo"] = StringToPhoneNo(lblCallBackPhoneNo.Text);
            // " Callback" is stripped back off the label text that Timer1_Tick built, leaving the
            // raw Call_Again_Type.
            Session["CallAgainType"] = lblCallBackType.Text.Replace(" Callback", "");
            Session["CallBackTime"] = FunctionClassObj.ConvertMdy(lblCallBackTime.Text);
            string CampCustomUrlMulti = getCustomURLFromCampaign("0");
            if (!string.IsNullOrEmpty(CampCustomUrlMulti) && isOpenCustomizeURLOnly("0"))
            {
                Response.Redirect(CampCustomUrlMulti.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text))) + "&callmode=callbackdialing&SrNo=" + lblCallbackSrNo.Text);
            }
            else
            {
                Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCallBackPhoneNo.Text)) + "&SrNo=" + lblCallbackSrNo.Text);
            }
        }
        else
        {
            lblCallbackErrorMessage.Text = "DNC Phone no(s) can not be dialed!!";
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Convert.ToString(Session["Pid"]) + "_Mapping SET Callbackdial_on_Hold=0 WHERE SrNo=" + FunctionClassObj.StringToInt(lblCallbackSrNo.Text));
            ViewState["CallbackdialHold"] = null;
        }
    }

    /// <summary>
    /// Searches the process master table on one chosen field and shows the results in the search
    /// popup.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strQueryRule = string.Empty;
        if (ddlSearchField.SelectedIndex > 0)
        {
            // The type checks are case-sensitive: a lowercase "date" means an exact date match
            // after DateToMDY, "Varchar" means a contains-style LIKE, and any other type means an
            // exact text match.
            if (ddlSearchField.SelectedValue.Contains("date") && !FunctionClassObj.IsDate(SearchFieldValue.Text.Trim().Replace("'", "''")))
            {
                lblMsg.Text = "Date format wrong !!";
                return;
            }
            // The column name is bracket-quoted with "]" doubled and the value has quotes doubled;
            // picking a Varchar field "Region" with "North" gives AND [Region] LIKE '%North%'.
            strQueryRule = "AND [" + ddlSearchField.SelectedItem.Text.Replace("]", "]]") + "] " + (ddlSearchField.SelectedValue.Contains("date") ? "='" + FunctionClassObj.DateToMDY(SearchFieldValue.Text.Trim().Replace("'", "''")) + "'" :
                    (ddlSearchField.SelectedValue.Contains("Varchar") ? "LIKE '%" + SearchFieldValue.Text.Trim().Replace("'", "''") + "%'" :
                    "='" + SearchFieldValue.Text.Trim().Replace("'", "''") + "'"));
        }
        if (!string.IsNullOrEmpty(strQueryRule))
        {
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 1 " + strQueryRule);
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())))
            {
                // With hidden numbers the Phone_No column is dropped before binding, so the grid
                // never shows it.
                dt.Columns.Remove("Phone_No");
                dt.AcceptChanges();
            }
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else
        {
            // With no field chosen, WHERE 1 = 2 returns the table's columns with no rows.
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        ModalPopupExtender1.Show();
    }

    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        // The master id is read from the second cell of the selected row, so the grid's column
        // order must keep it there.
        string strMasterId = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        // With hidden numbers the master id goes into the number box, which btnDial_Click then
        // resolves to a phone; otherwise the phone number is looked up directly.
        if (Convert.ToBoolean(Show_Caller_Id.Text))
            txtCaller_Id.Text = FunctionClassObj.StringToInt(strMasterId).ToString();
        else
            txtCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master Where Master_Id=" + FunctionClassObj.StringToInt(strMasterId));
    }

    protected void ImgBtnSearch_Click(object sender, EventArgs e)
    {
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Sets the agent idle and reloads the page with a GET, so the first-load settings are read
    /// again and all ViewState flags and counters start over.
    /// </summary>
    protected void btnTakeNextCall_Click(object sender, EventArgs e)
    {
        UpdateCRMState("Idle");
        Response.Redirect("callwaiting.aspx");
    }

    /// <summary>
    /// Static page method, so it builds its own helper instance. It returns the active progressive
    /// campaigns of a process, plus inbound ones whatever their dates, as XML with Campaign_Id and
    /// Campaign_Name written as attributes of each row element.
    /// </summary>
    [WebMethod]
    public static string GetDropDownDataWM(string PID)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        DataSet Ds2Return = new DataSet();
        DataTable dt;
        dt = FunctionClassObj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' " +
            "AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound') AND Process_Id=" + FunctionClassObj.StringToInt(PID) + " AND Dial_Mode='Progressive'");
        // Merging into an empty DataSet adds the result as Tables[0], which the two mapping lines
        // below rely on.
        Ds2Return.Merge(dt);
        Ds2Return.Tables[0].Columns[0].ColumnMapping = MappingType.Attribute;
        Ds2Return.Tables[0].Columns[1].ColumnMapping = MappingType.Attribute;

        return Ds2Return.GetXml();
    }

    /// <summary>
    /// Saves the agent's disposition for the number in the box as a "Dialed" log row, then resets
    /// the page to idle and clears the call fields.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 is the list placeholder, so a real disposition is required.
            if (ddlDisp.SelectedIndex <= 0)
            {
                ErrorMessage.Text = "Please Select Disposition!";
                ShowError.Visible = true;
                ddlDisp.Focus();
                return;
            }
            if (txtCaller_Id.Text == "")
            {
                ErrorMessage.Text = "Phone no required!!";
                ShowError.Visible = true;
                txtCaller_Id.Focus();
                return;
            }

            if (FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), txtCaller_Id.Text);
            }
            // lblstr2 is reused to hold the campaign serial number that goes into the log row's
            // SrNo.
            lblstr2.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(Session["CampaignId"].ToString()), 1).ToString();

            dtTemp = FunctionClassObj.GetData("SELECT Call_Connected,Call_Count,Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"] + "'");

            string ConAnswer = "";
            string CallCount = "";
            string MyCountUniqueId = "";

            // Missing extension data leaves the connection and count fields empty, which
            // StringToInt turns into 0 in the insert.
            if (dtTemp.Rows.Count > 0)
            {
                ConAnswer = dtTemp.Rows[0]["Call_Connected"].ToString();
                CallCount = dtTemp.Rows[0]["Call_Count"].ToString();
                MyCountUniqueId = dtTemp.Rows[0]["Unique_Id"].ToString();
            }
            int Team_Leader_Id = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_Name"] + "'");

            // The log row takes Start_Time from session and Pick_Time from lblStartTime. Duration
            // is whole seconds since lblStartTime, or 0 when it is empty because GETDATE() is then
            // compared with itself.
            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["Pid"].ToString() + "_Log (SrNo,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name," +
                "Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Id,Team_Leader_Id,Duration,Call_Connected,Call_Count,Unique_Id,Crm_unique_Id) " +
                "VALUES(" + lblstr2.Text + ",1," + Master_Id.Text + ",'" + txtCaller_Id.Text.Replace("'", "''") + "','" + Session["Extention_no"] + "','" +
                Session["Agent_Name"] + "','" + Session["Start_Time"] + "','" + lblStartTime.Text + "',getdate(),'Dialed','" + ddlDisp.SelectedValue.Replace("'", "''") + "','" + Session["CampaignId"] + "','" + Team_Leader_Id +
                "',convert(int,(DateDiff(second," + (string.IsNullOrEmpty(lblStartTime.Text) ? "GETDATE()" : "'" + lblStartTime.Text + "'") + ",GETDATE())))," + FunctionClassObj.StringToInt(ConAnswer) + "," + FunctionClassObj.StringToInt(CallCount) + ",'" + MyCountUniqueId + "','" + Session["CRM_UNIQUE_ID"] + "')");

            UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
            // Clearing lblStartTime marks the agent as free again, which re-enables dialing.
            lblRecordingFileName.Text = lblStartTime.Text = lblstr2.Text = Master_Id.Text = txtCaller_Id.Text = "";
            ddlDisp.SelectedIndex = 0;
            Session["Start_Time"] = Session["CRM_UNIQUE_ID"] = null;

            ErrorMessage.Text = "Record saved!";

            Session["RadiateNote"] = txtnote.Text;

        }

        catch (Exception exc)
        {
            ErrorMessage.Text = exc.Message;
            ShowError.Visible = true;
        }
    }

    /// <summary>
    /// Only writes the HANGUP command into the extension row; the page itself is left as it is.
    /// </summary>
    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {

        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + Session["Extention_No"] + "'");
    }

    protected void ImgbtnHold_Click(object sender, ImageClickEventArgs e)
    {
        // The image's AlternateText tracks the hold state: HOLD sends HOLD and switches the button
        // to unhold, and the other branch reverses it.
        if (ImgbtnHold.AlternateText == "HOLD")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'HOLD' WHERE Extention_No = '" + Session["Extention_No"] + "'");
            ImgbtnHold.AlternateText = "UNHOLD";
            ImgbtnHold.ToolTip = "Call UNHOLD";
            ImgbtnHold.ImageUrl = "Images/JalrabexIcon/unhold.png";
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'UNHOLD' WHERE Extention_No = '" + Session["Extention_No"] + "'");
            ImgbtnHold.AlternateText = "HOLD";
            ImgbtnHold.ToolTip = "Call HOLD";
            ImgbtnHold.ImageUrl = "Images/JalrabexIcon/hold.png";
        }
    }

    protected void lnkRefreshFileName_Click(object sender, EventArgs e)
    {
        // Empty file names come back as NULL from the CASE, so the label shows whatever the helper
        // returns for NULL.
        lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"] + "'");
    }

    /// <summary>
    /// Builds the transfer list and shows the transfer panel. The list holds idle agents in the
    /// same process, excluding this extension, unioned with address-book contacts. Values are
    /// extension or phone numbers, texts are "name-number", and all are sorted by the Agent_Name
    /// alias.
    /// </summary>
    protected void ImgBtnCallTransfer_Click(object sender, EventArgs e)
    {
        try
        {
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No  Agent_Name " +
                "FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No " +
                "JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id " +
                "WHERE Process_Id = " + Session["Pid"] + " AND Agent_Name IS NOT NULL " +
                "AND Admin_Extention_Master.Extention_No != '" + Session["Extention_No"] + "' " +
                "AND Admin_Extention_Master.State = 'IDLE' " +
                "UNION " +
                "SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id " +
                " ORDER BY Agent_Name");
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception exc)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + exc.Message;
        }
    }
    /// <summary>
    /// Sends the transfer as a REDIRECT command followed by the selected extension or number. SrNo,
    /// the recording name, DID and last IVR digit are cleared in the same update.
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            if (txtCaller_Id.Text == "")
            {
                ErrorMessage.Text = "Phone no required!!";
                ShowError.Visible = true;
                txtCaller_Id.Focus();
                return;
            }
            // Index 0 is the list placeholder, so a real target must be selected.
            if (Call_Transfer.SelectedIndex <= 0)
            {
                ErrorMessage.Text = "Please select Ext.!!";
                ShowError.Visible = true;
                Call_Transfer.Focus();
                return;
            }
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0" + 
                ",pbx_command = 'REDIRECT" + Call_Transfer.SelectedValue.Replace("'", "''") + "'" + ",rec_file_name = NULL" +
                ",DID_No=NULL,LastIVRDigit=NULL" +
                " WHERE Extention_No = '" + Session["Extention_No"] + "'");
            ErrorMessage.Text = "Call transfered!";
        }
        catch (Exception exc)
        {
            ErrorMessage.Text = exc.Message;
            ShowError.Visible = true;
        }
    }
    /// <summary>
    /// Hides the transfer panel and brings back the transfer button without sending any command.
    /// </summary>
    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
    }

    /// <summary>
    /// Writes a fixed REDIRECT target into the extension row and clears SrNo, DID_No and
    /// LastIVRDigit, like the transfer confirm does.
    /// </summary>
    protected void btnHindi_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT902',DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + Session["Extention_No"] + "'");
    }
    /// <summary>
    /// Same as btnHindi_Click but with a different fixed REDIRECT target.
    /// </summary>
    protected void btnEnglish_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT901',DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + Session["Extention_No"] + "'");
    }

    public CallWaiting1()
    {
    }
}
