/*
 * Sets up the call transfer page's server-side state as the page initialises. The protected fields
 * are the page's markup controls, and the public and private fields hold data tables and working
 * values for the page. Page_Init tells the browser to use SignalR by setting a hidden flag and
 * registering three scripts in load order. It then reads one Process row, chosen by the session's
 * pid, and copies its auto-save and callback settings into a field, a hidden field and two
 * checkboxes, so later code and client script can read them. When no row matches, auto-save stays
 * off and the interval is sent as "0".
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// ASP.NET fills each protected field with the markup control whose ID matches the field name
    /// when the page is built, so renaming a field without renaming its control leaves the field
    /// null.
    /// </summary>
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected PlaceHolder PlaceHolderIframe;
    protected UpdatePanel UpdatePanelIframe;
    protected Label Label1;
    protected Label lblProcessName;
    protected Label Label5;
    protected Label lblCampaignName;
    protected Label Label11;
    protected TextBox txtExtensionNo;
    protected Label Label7;
    protected Label lblagentName;
    protected Label Label12;
    protected DropDownList ddlExternalLink;
    protected LinkButton LinkButton3;
    protected Label Label9;
    protected Label lblTotalCalls;
    protected Label Label8;
    protected Label lblLoginHours;
    protected Label lblCRM_Unique_ID;
    protected Label lblScriptText;
    protected HtmlGenericControl SoftwareBackColor1;
    protected Panel PanelScript;
    protected Label lblRecordingFileName;
    protected PlaceHolder PlaceHolder_Master;
    protected LinkButton lnkAttachements;
    protected HtmlGenericControl lnkRefreshFileName;
    protected LinkButton lnkPlayRecording;
    protected HtmlGenericControl SoftwareBackColor2;
    protected PlaceHolder PlaceHolder_Master_Sub;
    protected Label lblSubMasterId;
    protected GridView gvmasterSub;
    protected HtmlGenericControl SoftwareBackColor5;
    protected Label Label3;
    protected CompareValidator CompareValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected DropDownList ddlCallStatus;
    protected DropDownList ddlSubDisposition;
    protected Label lblSANOtherPhoneNo;
    protected TextBox txtSANOther_Phone_No;
    protected DropDownList Call_Transfer_new;
    protected ImageButton btnSANOther_Phone_No_Dial;
    protected DropDownList Call_Conf;
    protected Label Label2;
    protected TextBox txtCallBackDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected CompareValidator CompareValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected DropDownList callbacktimeHr;
    protected DropDownList callbacktimeMm;
    protected HtmlGenericControl callbackdiv;
    protected Label Label10;
    protected TextBox Call_Again_PhoneNo;
    protected CheckBox IsDoNotCall;
    protected HtmlGenericControl callbackphonediv;
    protected Label lblAgentTransfer;
    protected DropDownList Allow_Agent_Transfer;
    protected Label Label4;
    protected DropDownList ddlNewCampaign;
    protected PlaceHolder PlaceHolder_Log;
    protected HtmlGenericControl SoftwareBackColor3;
    protected GridView gvLogTable;
    protected GridView gvsmsemailwa;
    protected HtmlGenericControl SoftwareBackColor4;
    protected Panel pnlLog;
    protected Button btnStop;
    protected Button btnAutoSave;
    /// <summary>
    /// Holds the auto-save interval as text for client script: the stored Auto_Save_Time_Interval
    /// times 1000, or "0" when the session's process has no row.
    /// </summary>
    protected HiddenField AutoSaveTimeInterval;
    /// <summary>
    /// Set to "true" on every request in Page_Init so client script can tell that the SignalR
    /// scripts are loaded.
    /// </summary>
    protected HiddenField UsingSignalr;
    protected HiddenField isPostBack;
    protected HiddenField WAAPI;
    protected HiddenField WAPhone;
    protected System.Web.UI.Timer Timer1;
    protected Label lblstartTime;
    protected Label lblPickTime;
    protected Label lblCallMode;
    protected Label lblUniqueId;
    protected Label lblCallCount;
    protected Label lblPhoneNo;
    protected Label lblSrNo;
    protected Label lblDialedPhone_No;
    protected Label lblDIDMobile_No;
    protected Label lblEmail_Id;
    protected Label lblAccount_Id;
    protected Label lblEmailTemplate_Id;
    protected Label did_no_out;
    protected Label lblprocessid;
    protected Label lblCampaignId;
    protected Label lblLogId;
    protected Label Save_Url;
    protected Label lblSubCallType;
    protected Label Call_Log_Attempt;
    protected CheckBox Hide_Phone_No;
    protected CheckBox Sub_Disposition_Required;
    protected CheckBox Map_To_Agent;
    protected CheckBox Attachment_Mandatory;
    protected CheckBox Mask_Email_Id;
    protected CheckBox Allow_Edit_Once_Only;
    /// <summary>
    /// Filled from Process.Save_next_On_auto_Save in Page_Init; the query's ISNULL makes a null
    /// column read as unchecked.
    /// </summary>
    protected CheckBox Save_next_On_auto_Save;
    /// <summary>
    /// Filled from Process.Callback_FromAnyCampaign in Page_Init.
    /// </summary>
    protected CheckBox CallbackFromAnyCampaign;
    protected Label lblCallConnected;
    protected Label lblEmailId;
    protected Label DIDTemplate_Id;
    protected Label IVRDigits;
    protected Label lblCall_Again_Type;
    protected HiddenField HidSubDisposition;
    protected HiddenField HidCallback;
    protected HiddenField SanIsChat;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected Label Master_Id;
    protected Label Phone_No_Lable;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected DropDownList SAN_Prefix;
    protected TextBox Phone_No;
    protected Label lblPhoneNoHide;
    protected ImageButton btnCheckPhoneNo;
    protected Label lblCallBackTime;
    protected Label lblCallBack;
    protected Label Label13;
    protected Label DID_No;
    protected Label lblDID_Desc;
    protected Label lblIVR_Desc;
    protected Label lblBranch;
    protected DropDownList SANBranch_Master;
    protected LinkButton lnkShowCenterDetails0;
    protected ImageButton DialPhone_No;
    protected ImageButton ImgBtnCallHangup;
    protected ImageButton ImgbtnHold;
    protected ImageButton ImgbtnConference;
    protected ImageButton ImgBtnSMS;
    protected ImageButton ImgBtnWhatsApp;
    protected ImageButton ImgBtnEMail;
    protected ImageButton imgBtnNext;
    protected ImageButton ImgBtnCallTransfer;
    protected DropDownList Call_Transfer;
    protected TextBox txtTransferNo;
    protected Button ImgBtnCallTransferConfirm;
    protected Button ImgBtnCallTransferCancel;
    protected Panel panelCallTransfer;
    protected CompareValidator CompareValidator4;
    protected AjaxControlToolkit.ValidatorCalloutExtender CompareValidator4_ValidatorCalloutExtender;
    protected ImageButton imgBtnNewLead;
    protected ImageButton ImgBtnSearch;
    protected ImageButton imgBtnNextCall;
    protected ImageButton LinkButton2;
    protected ImageButton LinkButton5;
    protected ImageButton ImgBtnATransfer;
    protected System.Web.UI.WebControls.Image btnWhatsAppChat;
    protected ImageButton LinkButton6;
    protected DropDownList ddlBreak1;
    protected CheckBox ManualDialOn;
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnSaveNext;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected HtmlGenericControl tdSAN;
    protected AjaxControlToolkit.AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
    protected UpdatePanel UpdatePanel1;
    protected ImageButton ImageButton1;
    protected PlaceHolder PlaceHolder1;
    protected Button btnSearch;
    protected GridView gvSearchResult;
    protected Panel Panel3;
    protected UpdatePanel Search;
    protected HtmlGenericControl AddNew;
    protected UpdateProgress UpdateProgress1;
    protected HtmlForm form1;

    /// <summary>
    /// Result of the Process query in Page_Init; only its first row is read there.
    /// </summary>
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtProcessLogTemp;
    public DataTable dtProgressivedialing;
    public DataTable dtProcessMasterUnique;
    public DataTable dtAlternateFields;
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public HtmlGenericControl LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    private HtmlGenericControl myFrame;
    private int Log_Id;
    private ImageButton ImageButtonDial;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    public LinkButton LinkButton1;
    private string sqlString;
    private bool Enable_Dial;
    /// <summary>
    /// True only when the first Process row has Auto_Save set; it stays false when no row is found,
    /// because the else branch never assigns it.
    /// </summary>
    public bool bIsAutoSave;
    private DataTable dtex;

    /// <summary>
    /// Runs early in the page life cycle on every request, postbacks included. On a postback, the
    /// posted values of the hidden field and checkboxes are loaded after Init, so they can replace
    /// what is set here.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e) {
            UsingSignalr.Value = "true";
            // The jQuery SignalR plugin must load first, because the generated "signalr/hubs"
            // proxy script builds on it, and CalltransferSignalr.js uses both. Includes are
            // rendered in the order they are registered, and each distinct key is emitted only
            // once.
            Page.ClientScript.RegisterClientScriptInclude("siglnar", "Scripts/jquery.signalR-2.2.2.min.js");
            Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "signalr/hubs");
            Page.ClientScript.RegisterClientScriptInclude("siglnarHubCon", "Scripts/CalltransferSignalr.js");
            // The session pid is converted with StringToInt before it is put into the WHERE
            // clause. ISNULL in the select list turns a null Save_next_On_auto_Save into 0, so the
            // string conversion below gets "0" rather than an empty value.
            dtProcess = FunctionClassObj.GetData("SELECT Auto_Save,Auto_Save_Time_Interval,Default_Disposition,Callback_FromAnyCampaign,ISNULL(Save_next_On_auto_Save,0) Save_next_On_auto_Save FROM Process WITH(NOLOCK) WHERE Process.Pid = '" + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + "'");
            // An unknown or missing pid yields no rows, and the else branch then sets a safe
            // interval value.
            if (dtProcess.Rows.Count > 0)
            {
                // Convert.ToBoolean reads the column as a bit, so a stored 1 gives true and 0
                // gives false.
                bIsAutoSave = Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]);
                // The stored interval is scaled by 1000 before it reaches the client, so a stored
                // 30 becomes the string "30000".
                AutoSaveTimeInterval.Value = Convert.ToString((FunctionClassObj.StringToInt(dtProcess.Rows[0]["Auto_Save_Time_Interval"].ToString()) * 1000));
                // The value goes through ToString and StringToBoolean, so the bit the query
                // returns is read from its text form, such as "True" or "False".
                Save_next_On_auto_Save.Checked = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Save_next_On_auto_Save"].ToString());
                // Callback_FromAnyCampaign has no ISNULL in the query, so a null value reaches
                // StringToBoolean as an empty string.
                CallbackFromAnyCampaign.Checked = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString());
        

            }
            else
            {
              

                // Sending "0" gives client script a numeric interval even when no process settings
                // exist. bIsAutoSave and both checkboxes keep their defaults in this branch.
                AutoSaveTimeInterval.Value = "0";
            }
    }

}
