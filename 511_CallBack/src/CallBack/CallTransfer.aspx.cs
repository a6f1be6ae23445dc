/*
 * Sets up the call-transfer agent page by declaring the server controls of its markup along with
 * working DataTables and flags. During Init it switches the client to SignalR and loads the
 * current process's auto-save and callback settings from the Process table, keyed by the session's
 * pid. Those settings go into hidden fields and check boxes that later page code and client script
 * can read. Typed Profile and ApplicationInstance accessors expose the request's context objects
 * under their concrete types. The settings fields get values only in Page_Init, so code that reads
 * them must run after the Init phase.
 */
namespace CallBack
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using Common;
    using Newtonsoft.Json;
    using System.Security.Cryptography;
    using AjaxControlToolkit;
    using DbManagerNameSpace;
    public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Server controls bound by ID to the .aspx markup; ASP.NET creates and assigns them before
        /// Page_Init fires, which is why Page_Init can already write into UsingSignalr,
        /// AutoSaveTimeInterval and the check boxes.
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
        protected PlaceHolder PlaceHolder_Master;
        protected LinkButton lnkAttachements;
        protected Label lblRecordingFileName;
        protected LinkButton lnkRefreshFileName;
        protected LinkButton lnkPlayRecording;
        protected HtmlGenericControl SoftwareBackColor2;
        protected PlaceHolder PlaceHolder_Master_Sub;
        protected Label lblSubMasterId;
        protected GridView gvmasterSub;
        protected HtmlGenericControl SoftwareBackColor5;
        protected Label Label3;
        protected CompareValidator CompareValidator1;
        protected ValidatorCalloutExtender ValidatorCalloutExtender1;
        protected DropDownList ddlCallStatus;
        protected DropDownList ddlSubDisposition;
        protected Label lblSANOtherPhoneNo;
        protected TextBox txtSANOther_Phone_No;
        protected DropDownList Call_Transfer_new;
        protected ImageButton btnSANOther_Phone_No_Dial;
        protected DropDownList Call_Conf;
        protected Label Label2;
        protected TextBox txtCallBackDate;
        protected CalendarExtender CalendarExtender1;
        protected CompareValidator CompareValidator3;
        protected ValidatorCalloutExtender ValidatorCalloutExtender3;
        protected DropDownList callbacktimeHr;
        protected DropDownList callbacktimeMm;
        protected Label Label10;
        protected TextBox Call_Again_PhoneNo;
        protected MaskedEditExtender MaskedEditExtender2;
        protected CheckBox IsDoNotCall;
        protected Label lblAgentTransfer;
        protected DropDownList Allow_Agent_Transfer;
        protected Label Label4;
        protected DropDownList ddlNewCampaign;
        protected PlaceHolder PlaceHolder_Log;
        protected HtmlGenericControl SoftwareBackColor3;
        protected GridView gvLogTable;
        protected HtmlGenericControl SoftwareBackColor4;
        protected Panel pnlLog;
        protected Button btnStop;
        protected Button btnAutoSave;
        /// <summary>
        /// Receives the process's Auto_Save_Time_Interval multiplied by 1000, or "0" when the pid
        /// matches no Process row.
        /// </summary>
        protected HiddenField AutoSaveTimeInterval;
        /// <summary>
        /// Set to "true" on every request in Page_Init, so client script can see that SignalR is in
        /// use.
        /// </summary>
        protected HiddenField UsingSignalr;
        protected HiddenField isPostBack;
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
        /// Mirrors the process's Save_next_On_auto_Save flag; it is set only when a Process row is
        /// found and otherwise keeps its markup default.
        /// </summary>
        protected CheckBox Save_next_On_auto_Save;
        /// <summary>
        /// Mirrors the process's Callback_FromAnyCampaign flag, loaded in Page_Init together with
        /// the other process settings.
        /// </summary>
        protected CheckBox CallbackFromAnyCampaign;
        protected Label lblCallConnected;
        protected Label lblEmailId;
        protected Label DIDTemplate_Id;
        protected Label IVRDigits;
        protected Label lblCall_Again_Type;
        protected HiddenField HidSubDisposition;
        protected HiddenField HidCallback;
        protected ValidatorCalloutExtender ValidatorCalloutExtender2;
        protected ModalPopupExtender ModalPopupExtender1;
        protected Label Master_Id;
        protected Label Phone_No_Lable;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected Label lblPhoneNoHide;
        protected DropDownList SAN_Prefix;
        protected TextBox Phone_No;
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
        protected ImageButton ImgBtnCallTransfer;
        protected DropDownList Call_Transfer;
        protected TextBox txtTransferNo;
        protected Button ImgBtnCallTransferConfirm;
        protected Button ImgBtnCallTransferCancel;
        protected Panel panelCallTransfer;
        protected CompareValidator CompareValidator4;
        protected ValidatorCalloutExtender CompareValidator4_ValidatorCalloutExtender;
        protected ImageButton ImgBtnSMS;
        protected ImageButton ImgBtnEMail;
        protected ImageButton imgBtnNext;
        protected ImageButton imgBtnNewLead;
        protected ImageButton ImgBtnSearch;
        protected ImageButton imgBtnNextCall;
        protected LinkButton LinkButton2;
        protected LinkButton LinkButton5;
        protected LinkButton LinkButton6;
        protected LinkButton btnFENSANORFlexi;
        protected DropDownList ddlBreak1;
        protected CheckBox ManualDialOn;
        protected ImageButton imgBtnSave;
        protected ImageButton imgBtnSaveNext;
        protected Label ErrorMessage;
        protected HtmlGenericControl ShowError;
        protected HtmlGenericControl tdSAN;
        protected AlwaysVisibleControlExtender AlwaysVisibleControlExtender1;
        protected UpdatePanel UpdatePanel1;
        protected ImageButton ImageButton1;
        protected PlaceHolder PlaceHolder1;
        protected Button btnSearch;
        protected GridView gvSearchResult;
        protected Panel Panel3;
        protected UpdatePanel Search;
        protected HtmlGenericControl AddNew;
        protected HtmlForm form1;
        /// <summary>
        /// Holds the result of Page_Init's Process query; it has zero rows when the session pid
        /// matches no process.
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
        public Label LabelSAN;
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
        /// Stays false unless Page_Init finds a Process row and copies its Auto_Save value here.
        /// </summary>
        public bool bIsAutoSave;
        /// <summary>
        /// Hides the inherited Profile member and returns the request's profile cast to
        /// DefaultProfile; the cast throws if Context.Profile is some other type.
        /// </summary>
        new protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)this.Context.Profile);
            }
        }
        /// <summary>
        /// Hides the base ApplicationInstance and exposes the running application as the compiled
        /// ASP.global_asax class, so its members can be used without a cast at each call site.
        /// </summary>
        protected ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        /// <summary>
        /// Runs in the Init phase, before view state and Load. It registers the SignalR scripts and
        /// then copies process-level settings into fields and controls, so later stages of the page
        /// see them already filled.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            // Flags SignalR use for the client side before any script runs.
            UsingSignalr.Value = "true";
            // Includes are emitted in the order they are registered. The SignalR library must load
            // first, then the generated hub proxy at signalr/hubs, then the page's own script that
            // uses both. Each key registers its include only once per page.
            this.Page.ClientScript.RegisterClientScriptInclude("siglnar", "Scripts/jquery.signalR-2.2.2.min.js");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "signalr/hubs");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHubCon", "Scripts/CalltransferSignalr.js");

            // Converts the session's pid to a string, passes it through StringToInt and embeds the
            // result in the WHERE clause. ISNULL maps a NULL Save_next_On_auto_Save to 0, so that
            // column always yields a value.
            dtProcess = FunctionClassObj.GetData("SELECT Auto_Save,Auto_Save_Time_Interval,Default_Disposition,Callback_FromAnyCampaign,ISNULL(Save_next_On_auto_Save,0) Save_next_On_auto_Save FROM Process WHERE Process.Pid = '" + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + "'");
            // When no Process row matches, bIsAutoSave keeps its default of false, the two check
            // boxes keep their markup state, and only the interval is set to "0".
            if (dtProcess.Rows.Count > 0)
            {
                // Only the first row is read, since Pid is the lookup key.
                bIsAutoSave = Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]);
                // Scales the stored interval by 1000 and stores it as text; for example, a stored
                // 30 becomes "30000" in the hidden field.
                AutoSaveTimeInterval.Value = Convert.ToString(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Auto_Save_Time_Interval"].ToString()) * 1000);
                // The value is passed as text to StringToBoolean rather than through
                // Convert.ToBoolean, as was done for Auto_Save.
                Save_next_On_auto_Save.Checked = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Save_next_On_auto_Save"].ToString());
                CallbackFromAnyCampaign.Checked = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString());
            }
            else
            {
                // Writes an explicit "0" so that client script reading the hidden field gets a
                // number even when no process settings exist.
                AutoSaveTimeInterval.Value = "0";
            }
        }
    }
}
