/*
 * Drives an agent's call-waiting screen. A timer polls the agent's extension row, shows incoming,
 * ringing, email and break states, and sends the browser to a call-handling page when a call or
 * ticket needs the agent. Page_Load reads process and campaign settings on first load, then on
 * every request checks session values that may trigger an immediate redirect. Timer1_Tick reads
 * the extension state, logs missed calls, updates the CRM state through UpdateCRMState, assigns
 * email tickets and raises callback popups. Button handlers let the agent dial manually, toggle
 * break and manual-dial mode, or open the current call, while hidden labels and three view-state
 * counters carry state between postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Every postback, each Timer1 tick included, runs Page_Load before the event handler, so the
/// session-driven redirects in Page_Load are checked on every poll as well.
/// </summary>
public class _CallWaiting : MyDataPage
{
    #region Controls
    protected Button btnTime;
    protected Label Label1;
    protected LinkButton lnkShowDetail;
    protected Button btnAgentState;
    protected Label lblBreakTimer;
    protected Button btnManualDialOn;
    /// <summary>
    /// Holds the current call's start time as text. An empty value means no call is in progress:
    /// btnDial_Click checks this before dialing, and Timer1_Tick checks it before stamping a start
    /// time. Label text is carried across postbacks in view state.
    /// </summary>
    protected Label lblStartTime;
    protected Label lblCaller_Id;
    /// <summary>
    /// Caches the master id of the current caller. It is filled once per call in Timer1_Tick and
    /// cleared when the call is logged as Missed.
    /// </summary>
    protected Label Master_Id;
    /// <summary>
    /// Minimum raw caller-id length that triggers a popup in Timer1_Tick; 0 switches the length
    /// check off.
    /// </summary>
    protected Label Popup_Length;
    protected Label ACD_Code;
    /// <summary>
    /// Holds the process Hide_Phone_No flag, so a true value keeps the caller's number out of the
    /// ringing message.
    /// </summary>
    protected Label Show_Caller_Id;
    /// <summary>
    /// The text "False" enables the callback checks in Timer1_Tick. It is loaded from the process
    /// only while the extension is in manual mode, and ManualDial sets it back to "False" when
    /// manual mode is switched off; otherwise it keeps whatever text it already had.
    /// </summary>
    protected Label No_Callback_On_Manual;
    protected System.Web.UI.Timer Timer1;
    /// <summary>
    /// Allowed break length in seconds (break_time * 60). It is set when a break starts and counted
    /// down by Timer1_Tick.
    /// </summary>
    protected Label lblBreakTime;
    /// <summary>
    /// Campaign id resolved from the ACD code on the last tick; lnkShowDetail_Click passes it to
    /// UpdateCRMState.
    /// </summary>
    protected Label lblstr2;
    protected Label lblSQLStateMent;
    protected UpdatePanel UpdatePanel1;
    protected Label lblbreak;
    protected Label Label2;
    protected CompareValidator CompareValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected DropDownList ddlBreak;
    protected Label lblPhoneNo;
    protected TextBox txtCaller_Id;
    protected Button btnDial;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HtmlTable CallingTable;
    protected Label lblSelectDisposition;
    protected DropDownList ddlDisposition;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected UpdatePanel UpdatePanel2;
    protected HtmlTable SoftwareBackColor;
    #endregion

    /// <summary>
    /// Digits-only caller number for the current request, set in Timer1_Tick. Each request is
    /// served by a new page instance, so this value does not survive postbacks.
    /// </summary>
    private string Caller_Id;
    private string State;

    #region Properties on ViewState
    /// <summary>
    /// Counts idle ticks that found no call or ticket; once it passes 60, each further idle tick
    /// queries getCallBack. It is kept in view state so it lasts across timer postbacks, and it
    /// reads 0 when absent.
    /// </summary>
    public int CallbackCheckTime
    {
        get
        {
            if (ViewState["CallbackCheckTime"] == null)
            {
                return 0;
            }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["CallbackCheckTime"].ToString());
            }
        }
        set
        {
            ViewState["CallbackCheckTime"] = value;
        }
    }

    /// <summary>
    /// Ticks since the last callback popup, capped at 10 by Timer1_Tick; the due-callback query
    /// runs only once it has reached 10. It reads 0 when absent.
    /// </summary>
    public int LastCallBackCount
    {
        get
        {
            if (ViewState["LastCallBackCount"] == null)
            {
                return 0;
            }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["LastCallBackCount"].ToString());
            }
        }
        set
        {
            ViewState["LastCallBackCount"] = value;
        }
    }

    /// <summary>
    /// Minutes ahead to look for due callbacks, loaded on first load; 0 switches the callback popup
    /// off.
    /// </summary>
    public int CallbackPopupTime
    {
        get
        {
            if (ViewState["CallbackPopupTime"] == null)
            {
                return 0;
            }
            else
            {
                return FunctionClassObj.StringToInt(ViewState["CallbackPopupTime"].ToString());
            }
        }
        set
        {
            ViewState["CallbackPopupTime"] = value;
        }
    }

    #endregion

    #region Page Events

    /// <summary>
    /// First-load setup runs only when the request is not a postback, while the session checks
    /// further down may redirect on every request. Any exception is shown in the error panel
    /// instead of being raised.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (Session["Agent_Name"] == null)
            {
                // Passing false does not end the response, so the rest of this method still runs
                // for a session with no agent name.
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            if (!this.IsPostBack)
            {
                // Show_Caller_Id and Popup_Length are read once here and then carried in label
                // view state for Timer1_Tick to use.
                Show_Caller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM PROCESS WHERE PID =" + Convert.ToString(Session["Pid"]));
                Popup_Length.Text = FunctionClassObj.ExecuteScalarString("SELECT Popup_Length FROM Process WHERE Pid=" + Convert.ToString(Session["Pid"]));
                btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    // The background color is the process Software_BackColor with a leading #
                    // added, and it is also stored in view state.
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                }

                CallbackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));

                // If the extension is already in manual mode, the toggle starts as Manual Dial Off
                // in red, and the no-callback setting is loaded from the process.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Manual_On = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
                {
                    btnManualDialOn.Text = "Manual Dial Off";
                    btnManualDialOn.BackColor = System.Drawing.Color.Red;
                    No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
                }

                // An extension already on break hides the dialing and disposition controls.
                // Otherwise dialing visibility follows the process Manual_Dialing flag, and the
                // manual toggle also needs the campaign's Manual_Mode_On.
                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
                {
                    lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = false;
                    lblSelectDisposition.Visible = ddlDisposition.Visible = false;
                    Label1.Text = "State : On Break";
                    btnManualDialOn.Visible = false;
                }
                else
                {
                    lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Manual_Dialing,0) FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                    btnManualDialOn.Visible = (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString()))  ? true : false);

                    // With hidden phone numbers the agent types a master id instead, which
                    // btnDial_Click turns into a phone number.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())) == true)
                    {
                        lblPhoneNo.Text = "Enter Master Id ";
                    }
                    lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible =lblbreak.Visible= CompareValidator2.Enabled = Label2.Visible = true;
                }
                FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WITH (NOLOCK) WHERE Agent_Selectable = 1 and Pid = " + Session["Pid"].ToString() + "  ORDER BY Call_Status ");
                FunctionClassObj.BindDropDown(ref ddlBreak, "SELECT Break_Id,Break_Name FROM Agent_Break_Master WHERE Break_Id > 0 ORDER BY Break_Name");
                // Inserting at index 1 needs at least one item already in the list, so Fresh Call
                // lands right after the first bound item.
                ddlDisposition.Items.Insert(1, "Fresh Call");             
                // Pressing Enter in the number box clicks the dial button on the client and
                // returns false to cancel the browser's default submit.
                txtCaller_Id.Attributes.Add("onkeydown", "if(event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {document.getElementById('" + btnDial.UniqueID + "').click();return false;}} else {return true}; ");
         
                // Clears the previous call's serial number and disposition from the session on
                // first load.
                Session["LastSrNo"] = null;
                Session["Disposition"] = null;
                UpdatePanel2.Update();
                txtCaller_Id.Focus();
            }
            string CustomURL;
            CustomURL = getCustomURLFromCampaign("0");

            // A pending callback, with both CallBackPhoneNo and SrNo set, redirects in
            // callbackdialing mode using the digits of Session Phone_No. A DNC number for the
            // process stops the redirect, and the page stays.
            if (Session["CallBackPhoneNo"] != null && Session["SrNo"] != null)
            {
                if (!FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
                {
                    if (!String.IsNullOrEmpty(CustomURL))
                    {
                        // The ##Agent_Name## and ##PhoneNo## placeholders are filled, and the call
                        // mode and SrNo are appended with &, which assumes the custom URL already
                        // has a query string.
                        Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=callbackdialing" + "&SrNo=" + Session["SrNo"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=callbackdialing" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }
               
            else if (Session["Agent_Name"] != null && Session["Phone_No"] != null && Session["LogId"] == null && Session["SrNo"] != null && !FunctionClassObj.IsDNCNumber(StringToPhoneNo(Session["Phone_No"].ToString()), FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))))
            {
                // Reached when no callback is pending but a phone number and SrNo are in the
                // session with no LogId. The dialerincoming session marker selects that call mode;
                // anything else goes on as manualdialing.
                if (Session["dialerincoming"] != null && Session["dialerincoming"] == (object)"dialerincoming")
                {
                    if (!String.IsNullOrEmpty(CustomURL))
                    {
                        Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=dialerincoming" + "&SrNo=" + Session["SrNo"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=dialerincoming" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(CustomURL))
                    {
                        Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString()))) + "&callmode=manualdialing" + "&SrNo=" + Session["SrNo"].ToString());
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(Session["Phone_No"].ToString())) + "&SrNo=" + Session["SrNo"].ToString());
                    }
                }
            }
            // Appends the session company name to the page title on every request.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]); 
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Each tick refreshes the clock and then branches on the extension's CRM_State. Break runs the
    /// countdown, and email checks the assigned ticket. Any other state looks for a live caller,
    /// then an unchecked ticket, then a due callback. The callback popup check at the end runs on
    /// every tick that has not redirected.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        string State;
        State = FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        if (State == "Break")
        {
            // Shows the remaining break time as allowed seconds minus seconds since State_Time.
            // For a 15-minute break lblBreakTime is 900, so after 300 seconds SecToHour gets 600;
            // past the limit the value goes negative.
            lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar("SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'"));
        }
        else if (State.ToLower().Trim() == "email")
        {
            // In email state the label holds the ticket id. A positive id shows the detail link
            // and stamps the start time once.
            lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Ticket_Id FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            if (FunctionClassObj.StringToDecimal(lblCaller_Id.Text) > 0)
            {
                lnkShowDetail.Visible = true;
                Label1.Text = "You have a new Email";
                Page.Title = "You have a new Email";
                btnAgentState.Visible = false;
                if (string.IsNullOrEmpty(lblStartTime.Text))
                {
                    Session["Start_Time"] = lblStartTime.Text = DateTime.Now.ToString();
                }
            }
        }
        else
        {
   
            // Only an extension row with a non-null Caller_Id counts as a live call; the query
            // text is also kept in lblSQLStateMent.
            lblSQLStateMent.Text = "SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Caller_Id IS NOT NULL AND Extention_No = '" + Session["Extention_No"].ToString() + "'";

            dtTemp = FunctionClassObj.GetData(lblSQLStateMent.Text);
            if (dtTemp.Rows.Count > 0)
            {
                // The popup waits until the raw caller id is long enough. With Popup_Length 10, a
                // caller id of 98765 (5 characters) is skipped this tick and checked again on the
                // next; Popup_Length 0 accepts any length.
                if (FunctionClassObj.StringToInt(Popup_Length.Text) == 0 || dtTemp.Rows[0]["Caller_Id"].ToString().Length >= FunctionClassObj.StringToInt(Popup_Length.Text))
                {
                    // The stored caller id is reduced to digits, and the campaign for this call is
                    // resolved from the extension's ACD code.
                    lblCaller_Id.Text = Caller_Id  = StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString());
                    ACD_Code.Text = dtTemp.Rows[0]["ACD_Code_Ext"].ToString().Trim();
                    string Campaign_Id_From_ACD = getCampaignId(ACD_Code.Text, Session["pid"].ToString());
                    lblstr2.Text = Campaign_Id_From_ACD;

                    if (!String.IsNullOrEmpty(Caller_Id))
                    {
                        if (String.IsNullOrEmpty(lblStartTime.Text))
                        {
                            Session["Start_Time"] = lblStartTime.Text = DateTime.Now.ToString();
                        }
                        // Looked up only while empty, so later ticks of the same call reuse the
                        // cached master id.
                        if (String.IsNullOrEmpty(Master_Id.Text))
                        {
                            Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                        }

                        State = dtTemp.Rows[0]["State"].ToString().Trim();
                        Label1.Text = "State " + State + " - " + dtTemp.Rows[0]["State"].ToString().Trim();
                        btnAgentState.Visible = true;
                        // A positive SrNo on the extension marks the call as Out; otherwise it
                        // stays In. This value is passed to every UpdateCRMState call below.
                        string In_Out_Call_Type = "In";
                        if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                        {
                            In_Out_Call_Type = "Out";
                        }
                        switch (State)
                        {
                            // A caller id still present while the state is WRAP or IDLE is treated
                            // as a missed call. A log row is written with CallType and CallStatus
                            // Missed, the mapping row gets disposition Missed, and the page resets
                            // to waiting.
                            case "WRAP":
                            case "IDLE":
                                string SrNo = "0";
                                string Master = FunctionClassObj.GetMasterId(Session["pid"].ToString(), Caller_Id);
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
                                {
                                    SrNo = dtTemp.Rows[0]["SrNo"].ToString();
                                }
                                else
                                {
                                    // A call with no SrNo gets one from getCampaignSrNo, based on
                                    // the caller's master id and the ACD campaign.
                                    int Campaign_SrNo;
                                    Campaign_SrNo = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master), FunctionClassObj.StringToInt(Session["pid"].ToString()), FunctionClassObj.StringToInt(Campaign_Id_From_ACD), 1);
                                    SrNo = Campaign_SrNo.ToString();
                                }
                                 string did_number;
                                did_number = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

                                // Duration is stored as minutes.seconds. For 125 seconds, integer
                                // division gives 125/60 = 2, and (125 % 60)/100 adds 0.05, so the
                                // result is 2.05. The INSERT and the UPDATE are sent as one
                                // command.
                                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["pid"].ToString() + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,End_Time,Duration,CallType,CallStatus,Campaign_Id,SrNo,isAlternateNo,DID_No) VALUES(" + Master + ",'" + Caller_Id + "','" + Convert.ToString(Session["Extention_No"]) + "','" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "','" + EscapeSqlText(lblStartTime.Text) + "',GETDATE(),convert(decimal(10,2),convert(int,(DateDiff(second,'" + EscapeSqlText(lblStartTime.Text) + "',GETDATE()))) / 60 + ((convert(decimal(10,2),(DateDiff(second,'" + EscapeSqlText(lblStartTime.Text) + "',GETDATE()))) % 60)/100)),'Missed','Missed','" + Campaign_Id_From_ACD + "','" + SrNo + "',0,'" + did_number + "');" + "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Disposition = 'Missed' WHERE SrNo = '" + FunctionClassObj.StringToInt(SrNo) + "'");
                                UpdateCRMState("Missed", FunctionClassObj.StringToInt(Campaign_Id_From_ACD), In_Out_Call_Type);
                            
                                lnkShowDetail.Visible = false;
                                CallingTable.Visible = true;
                                Label1.Text = State + "Waiting for call...";
                                Page.Title = "Call Waiting";
                                // Clearing the start time and master id lets the next caller get
                                // fresh values.
                                Session["Start_Time"] = lblStartTime.Text ="";
                                Master_Id.Text = string.Empty;
                                break;
                            // An answered call sets the CRM state to Incoming, stamps the pick
                            // time and sends the browser on. The campaign Custom_URL is tried
                            // first. Next comes a DID URL, used when the DID's isCustomizeURL is
                            // not True and its URL is not empty. Otherwise the CallTransfer pages
                            // are used.
                            case "INCOMING":

                                UpdateCRMState("Incoming", FunctionClassObj.StringToInt(Campaign_Id_From_ACD), In_Out_Call_Type);
                                Session["Start_Time"] = lblStartTime.Text;
                                Session["Pick_Time"] = System.DateTime.Now.ToString();
                                string CustomURL;
                                CustomURL = getCustomURLFromCampaign(dtTemp.Rows[0]["ACD_Code_Ext"].ToString());
                                if (!String.IsNullOrEmpty(CustomURL))
                                {
                                    Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(dtTemp.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall" + "&Campaign_Id=" + Campaign_Id_From_ACD + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                                DataTable dt = FunctionClassObj.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                                // The DID URL uses a ##Phone_No## placeholder, unlike the campaign
                                // URL's ##PhoneNo##, and it receives the plain digits rather than
                                // the encrypted number.
                                if (dt.Rows.Count>0 && dt.Rows[0]["isCustomizeURL"].ToString() != "True" && dt.Rows[0]["DID_Customize_URL"].ToString() != "")
                                {
                                    Response.Redirect(dt.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##Phone_No##", lblCaller_Id.Text.Trim()));
                                }
                                // When there is no client id and the call has SrNo 0, a number
                                // matching more than one master record goes to the intermediate
                                // page. Otherwise CallTransfer gets the campaign, SrNo, master id
                                // and, if present, the client id.
                                if (String.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
                                {
                                    if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                                    {
                                        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                                        {
                                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                                            break;
                                        }
                                    }
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id_From_ACD + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text.Trim());
                                }
                                else
                                {
                                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + Campaign_Id_From_ACD + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + dtTemp.Rows[0]["Client_Id"].ToString() + "&MasterId=" + Master_Id.Text.Trim());
                                }
                                break;
                            // Any other state is handled as ringing. The CRM state is written only
                            // when it is not already Ringing, so repeated ticks do not rewrite it.
                            case "RINGING":
                            default:
                                if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'") != "Ringing")
                                {
                                    UpdateCRMState("Ringing", FunctionClassObj.StringToInt(Campaign_Id_From_ACD), In_Out_Call_Type);
                                }

                                lnkShowDetail.Visible = true;
                                if(!Convert.ToBoolean(Show_Caller_Id.Text))
                                {
                                    Label1.Text = "You have call from : " + Caller_Id;                                
                                }
                                else
                                {
                                    Label1.Text = "You have a new call ";
                                }
                                Page.Title = "call";                             
                                btnAgentState.Visible = false;  
                                break;
                        }
                    }
                }
            }
            else
            {
                // With no live caller, this takes the newest ticket in the process that is
                // assigned to this agent and not yet checked.
                lblCaller_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ticket_Id FROM Ticket_Master WHERE Process_Id = " + Session["Pid"].ToString() + " AND isAssigned = 1 AND Assigned_To = '" + EscapeSqlText(Session["Agent_Name"].ToString()) + "' AND (isChecked = 0 OR isChecked IS NULL) ORDER BY Start_Date DESC");
                if (FunctionClassObj.StringToInt(lblCaller_Id.Text) > 0)
                {
                    // The ticket id is saved on the extension and the state is set to EMail, so
                    // later ticks take the email branch above.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Ticket_Id = " + lblCaller_Id.Text + " WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    UpdateCRMState("EMail");
                    lnkShowDetail.Visible = true;
                    Label1.Text = "You have a new Email";
                    Page.Title = "You have a new Email";
                    btnAgentState.Visible = false;
                }
                else
                {
                    // The callback check needs No_Callback_On_Manual to be "False" and more than
                    // 60 idle ticks. If getCallBack returns exactly one row, the browser goes to
                    // the campaign URL with an empty phone number, or to CallTransfer.
                    if (No_Callback_On_Manual.Text == "False" && CallbackCheckTime > 60)
                    {
                        DataTable CallBack_dt = FunctionClassObj.GetData("getCallBack @ProcessId = '" + Convert.ToString(Session["Pid"]) + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + EscapeSqlText(Session["Agent_Name"].ToString()) + "'");
                        if (CallBack_dt.Rows.Count==1)
                        {
                            string URL;
                            URL = getCustomURLFromCampaign("0");
                            if (!String.IsNullOrEmpty(URL))
                            {
                                Response.Redirect(URL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", ""));
                            }
                            else
                            {
                                Response.Redirect("CallTransfer.aspx");
                            }
                        }                     
                    }
                    // The counter grows on every idle tick and is not reset in this method, so
                    // after 60 ticks the getCallBack check repeats on each one.
                    CallbackCheckTime++;                       
                    btnAgentState.Text = "Break";
                    btnAgentState.BackColor = System.Drawing.Color.Red;
                    Label1.Text = "State : Waiting for Call ...";
                }
            }
        }
        // With CallbackPopupTime 15, the popup query looks for undialed mapping rows whose
        // Call_Again_Time lies between one day ago and 15 minutes from now. Session
        // CallBack_Condition is spliced in after Dialed = 0 as raw SQL text, so it must be empty
        // or a fragment that continues the WHERE clause.
        if (No_Callback_On_Manual.Text == "False")
        {           
            if (CallbackPopupTime != 0 && LastCallBackCount >= 10)
            {   
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + Convert.ToString(Session["Pid"]) + "_Master t1 JOIN Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping ON t1.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 " + Convert.ToString(Session["CallBack_Condition"]) + " AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= DATEADD(MI," + CallbackPopupTime + ",GETDATE())") > 0)
                {
                    // Resetting to 0 makes the next popup check wait another 10 ticks, and the
                    // return skips the increment below.
                    LastCallBackCount = 0;
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "fn_OpenPopUp('CallBackManagement.aspx','CallBackManagement')", true);
                    return;
                
                }
            }
        }
        // Caps the counter at 10. While no callback is due it stays at 10, so the popup query runs
        // on every tick.
        if (LastCallBackCount < 10)
        {
            LastCallBackCount += 1;
        }
    }

    /// <summary>
    /// Opens the current call or email. It relies on the Label1 text set by Timer1_Tick to know an
    /// email is shown, and on lblstr2 and ACD_Code from the last tick to find the campaign.
    /// </summary>
    protected void lnkShowDetail_Click(object sender, EventArgs e)
    {
        try
        {
            string CustomURL;
            CustomURL = getCustomURLFromCampaign("0");
            if (Label1.Text == "You have a new Email")
            {
                // Marks the ticket as checked, so the isChecked filter in Timer1_Tick no longer
                // picks it up.
                FunctionClassObj.ExecuteCommand("UPDATE Ticket_Master SET isChecked = 1,Checked_By = '" + EscapeSqlText(Session["Agent_Name"].ToString()) + "',Checked_On = GETDATE() WHERE Ticket_Id = " + FunctionClassObj.StringToInt(lblCaller_Id.Text));
            }
 
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                Session["Start_Time"] = DateTime.Now.ToString();
            }
            Session["Pick_Time"] = System.DateTime.Now.ToString();
            // Reads the extension row again without the Caller_Id filter. If the extension has no
            // row, Rows[0] throws and the message goes to the error panel.
            dtTemp = FunctionClassObj.GetData("SELECT Caller_Id,State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
            string In_Out_Call_Type = "In";
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) > 0)
            {
                In_Out_Call_Type = "Out";
            }
            UpdateCRMState("Incoming", FunctionClassObj.StringToInt(lblstr2.Text), In_Out_Call_Type);

            if (String.IsNullOrEmpty(dtTemp.Rows[0]["Client_Id"].ToString()))
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) == 0)
                {
                    // When several master records share the number, the browser goes to the custom
                    // URL in manualdialing mode or to the intermediate page, and the method
                    // returns.
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + StringToPhoneNo(lblCaller_Id.Text) + "'") > 1)
                    {
                        if (!String.IsNullOrEmpty(CustomURL))
                        {
                            Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=manualdialing");
                        }
                        else
                        {
                            Response.Redirect("CallTransferIntermediate.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim())));
                        }
                        return;
                    }
                }
                // The campaign id comes from getCampaignId using the ACD code saved on the last
                // tick.
                if (!String.IsNullOrEmpty(CustomURL))
                {
                    Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text.Trim()))) + "&callmode=incomingcall" + "&Campaign_Id=" + getCampaignId(ACD_Code.Text) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&MasterId=" + Master_Id.Text);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(CustomURL))
                {
                    Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text))) + "&callmode=incomingcall" + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx?callmode=incomingcall" + "&Caller_Id=" + FunctionClassObj.EncryptString(StringToPhoneNo(lblCaller_Id.Text)) + "&Campaign_Id=" + getCampaignId(ACD_Code.Text, Session["pid"].ToString()) + "&SrNo=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["SrNo"].ToString()) + "&ClientId=" + FunctionClassObj.StringToInt(dtTemp.Rows[0]["Client_Id"].ToString()));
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
    /// Dials a typed number only when no call is in progress, that is, when lblStartTime is empty.
    /// The timer is turned off first, and every rejection path turns it back on; the redirect paths
    /// leave it off.
    /// </summary>
    protected void btnDial_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(lblStartTime.Text))
            {
                Timer1.Enabled = false;
                string PhoneNo = string.Empty;
                // With hidden numbers the input is read as a master id and looked up in
                // Process_<pid>_Master; otherwise only its digits are kept.
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())) == true)
                {
                    PhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master WHERE Master_Id = '" + FunctionClassObj.StringToInt(txtCaller_Id.Text) + "'");
                }
                else
                {
                    PhoneNo = StringToPhoneNo(txtCaller_Id.Text);
                }
                // An unknown master id, or input with no digits, gives an empty or zero number and
                // is rejected with the invalid-number message.
                if(!string.IsNullOrEmpty(PhoneNo) && FunctionClassObj.StringToDecimal(PhoneNo) > 0)
                {
                    // Update SrNo to 0 while dialing manually
                    string Updatesql = FunctionClassObj.ExecuteScalarString("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                    // DND is checked before DNC, and each rejection shows its own message. The
                    // extension's SrNo has already been reset to 0 at this point.
                    if (FunctionClassObj.IsDNDNumber(PhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Phone No. could not be dialed as it is DND phone no.";
                        Timer1.Enabled = true;
                        return;
                    }
                    if (!string.IsNullOrEmpty(PhoneNo) && !FunctionClassObj.IsDNCNumber(PhoneNo, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        // When Call_From_Existing_Data is 1, the number must belong to a customer
                        // mapped to one of the campaigns in the session list.
                        if (FunctionClassObj.ExecuteScalar("SELECT Call_From_Existing_Data FROM Process WHERE Pid = " + Session["pid"].ToString())==1)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id WHERE Phone_No = '" + PhoneNo + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString()  + ")") == 0)
                            {
                                ShowError.Visible = true;
                                ErrorMessage.Text = "Phone No. does not exists in your campaign.You are allowed to dial phone nos which are in your campaign only.";
                                Timer1.Enabled = true;
                                return;
                            }
                          
                        }
                        string CustomURL;
                        CustomURL = getCustomURLFromCampaign("0");
                        if (!String.IsNullOrEmpty(CustomURL))
                        {
                            // A number shared by more than one master record goes to the
                            // intermediate page; otherwise the single master id is looked up and
                            // passed on.
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo));                                
                            }
                            else
                            {
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo); 
                                Response.Redirect(CustomURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(StringToPhoneNo(PhoneNo))) + "&callmode=manualdialing" + "&MasterId=" + Master_Id.Text.Trim());
                            }
                        }
                        else
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + Session["pid"].ToString() + "_Master WHERE Phone_No = '" + PhoneNo + "'") > 1)
                            {
                                Response.Redirect("CallTransferIntermediate.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo));

                            }
                            else
                            {
                                Master_Id.Text = FunctionClassObj.GetMasterId(Session["pid"].ToString(), PhoneNo); 
                                Response.Redirect("CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo) + "&MasterId=" + Master_Id.Text.Trim());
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
                else
                {
                    ShowError.Visible = true;
                    ErrorMessage.Text = "please check phone no./master id is invalid!!!";
                    Timer1.Enabled = true;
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
    }

    #endregion

    #region Other GridView Events

    /// <summary>
    /// The grid's rows are read from Session Callback, so e.RowIndex must match that table's row
    /// order. The customer is marked dialed, and its Call_Again_Time is cleared for the session
    /// campaign while the timer is off.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {        
        // To Remove perticular customer from Callback//
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping WITH (ROWLOCK) SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " and Campaign_Id =" + Session["CampaignId"].ToString());
        Timer1.Enabled = true;
    }

    /// <summary>
    /// Session Disposition is null whenever the placeholder is selected, matching the reset done on
    /// first load.
    /// </summary>
    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        //varify if he Change Disposition after call then again have to chance the disposition //
        if (ddlDisposition.SelectedValue != "--Select--")
            Session["Disposition"] = ddlDisposition.SelectedValue;
        else
            Session["Disposition"] = null;
    }

    #endregion

    #region CompanyDefine Functions

    /// <summary>
    /// The button text Ready means the agent is on break, so a click ends the break and sets the
    /// state to Idle. Any other text starts the break selected in ddlBreak.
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
                UpdateCRMState("Idle");
                lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Dialing FROM Process WHERE Pid = " + Session["Pid"].ToString()));
                btnManualDialOn.Visible = (lblPhoneNo.Visible && Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Manual_Mode_On FROM Campaign_Master WHERE Campaign_Id = " + Session["CampaignId"].ToString())) ? true : false );
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString())) == true)
                {
                    lblPhoneNo.Text = "Enter Master Id ";
                }
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible = lblbreak.Visible= Label2.Visible = true;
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
                Label1.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                int iBreakId;
                string sBreakName;
                iBreakId = FunctionClassObj.StringToInt(ddlBreak.SelectedValue);
                sBreakName = ddlBreak.SelectedItem.Text;
                // Break length is stored in seconds: a break_time of 15 gives 900, which
                // Timer1_Tick then counts down.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString("select break_time * 60 from Agent_Break_Master where break_id = " + iBreakId.ToString());
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                // The break is recorded with both its name and its id. The break list is then
                // hidden and reset to its first item.
                UpdateCRMState("Break", sBreakName, iBreakId);
                lblPhoneNo.Visible = txtCaller_Id.Visible = btnDial.Visible = lblbreak.Visible = false;
                lblSelectDisposition.Visible = ddlDisposition.Visible = ddlBreak.Visible =Label2.Visible = false;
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
    /// Keeps only the characters '0' to '9' (char codes 48 to 57), in their order, so "(022)
    /// 555-01" becomes "02255501". Input with no digits returns an empty string, and a null value
    /// throws when the loop starts.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string sString = String.Empty;
        char c;
        foreach (char c_loopVariable in Value)
        {
            c = c_loopVariable;
            if (c >= 48 && c <= 57)
            {
                sString += c.ToString();
            }
        }
        return sString;
    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a SQL string literal: it's becomes
    /// it''s. A null value is returned unchanged.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    #endregion

    protected void btnManualDialOn_Click(object sender, EventArgs e)
    {
        ManualDial(btnManualDialOn.Text);
    }

    /// <summary>
    /// Toggles manual mode based on the button's current text. Each switch writes an AMS_Log row,
    /// sets Manual_On on the extension, and updates No_Callback_On_Manual, which controls the
    /// callback checks in Timer1_Tick. Errors are shown in the error panel, and UpdatePanel2 is
    /// refreshed.
    /// </summary>
    protected void ManualDial(string ManualDialString)
    {
        try
        {
            if (ManualDialString == "Manual Dial On")
            {
                btnManualDialOn.Text = "Manual Dial Off";
                btnManualDialOn.BackColor = System.Drawing.Color.Red;              
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                No_Callback_On_Manual.Text = FunctionClassObj.ExecuteScalarString("SELECT No_Callback_On_Manual FROM Process WHERE Pid = " + Convert.ToString(Session["Pid"]));
            }
            else
            {
                btnManualDialOn.Text = "Manual Dial On";
                btnManualDialOn.BackColor = System.Drawing.Color.Green;
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]) + "','" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "','Manual Dial Off','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]) + "','" + Convert.ToString(Session["CampaignId"]) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 0 WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                No_Callback_On_Manual.Text = "False";
            }
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = Ex.Message;
            UpdatePanel2.Update();
        }
    }

    /// <summary>
    /// Resolves the ACD code to a campaign through getCampaignId and returns that campaign's
    /// Custom_URL. Callers treat an empty result as no custom URL and fall back to the CallTransfer
    /// pages; "0" is passed when there is no ACD code at hand.
    /// </summary>
    public string getCustomURLFromCampaign(string ACD_Code)
    {
        return FunctionClassObj.ExecuteScalarString("SELECT Custom_URL FROM Campaign_Master WHERE Campaign_Id = '" + getCampaignId(ACD_Code.Trim()) + "'");
    }
}
