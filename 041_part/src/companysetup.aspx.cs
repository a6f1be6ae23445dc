#pragma warning disable 1591

using System;
using System.IO;
using System.Web;
using System.Web.UI;

/// <summary>
/// cp_CompanySetup class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public class cp_CompanySetup : global::MyDataPage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Master property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    public new global::Administrator_MasterPage Master {
        get {
            return ((global::Administrator_MasterPage)(base.Master));
        }
    }
    
    /// <summary>
    /// imgBtnSave control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    
    /// <summary>
    /// imgBtnCancel control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    
    /// <summary>
    /// txtCompanyName control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtCompanyName;
    
    /// <summary>
    /// RequiredFieldValidator2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    
    /// <summary>
    /// CompanyLogo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Image CompanyLogo;
    
    /// <summary>
    /// FileUploadLogo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.FileUpload FileUploadLogo;
    
    /// <summary>
    /// Software_BackColor control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Software_BackColor;
    
    /// <summary>
    /// Button1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Button Button1;
    
    /// <summary>
    /// ColorPickerExtender2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ColorPickerExtender ColorPickerExtender2;
    
    /// <summary>
    /// Default_Deshboard control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList Default_Deshboard;
    
    /// <summary>
    /// Max_PhoneNo_Length control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Max_PhoneNo_Length;
    
    /// <summary>
    /// Instant_SMS control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Instant_SMS;
    
    /// <summary>
    /// apply_changes_capture control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox apply_changes_capture;
    
    /// <summary>
    /// Instant_Email control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Instant_Email;
    
    /// <summary>
    /// Admin_Multi_Login control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Admin_Multi_Login;
    
    /// <summary>
    /// User_Multi_Login control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox User_Multi_Login;
    
    /// <summary>
    /// DND_Table_Name control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox DND_Table_Name;
    
    /// <summary>
    /// DND_Phone_No_Field_Name control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox DND_Phone_No_Field_Name;
    
    /// <summary>
    /// Show_Sql_Statement control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Show_Sql_Statement;
    
    /// <summary>
    /// Encode_SMS_String control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Encode_SMS_String;
    
    /// <summary>
    /// Home_Page_Logo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Image Home_Page_Logo;
    
    /// <summary>
    /// FileHomePageLogo control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.FileUpload FileHomePageLogo;
    
    /// <summary>
    /// PreviewReportExcel_Text control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox PreviewReportExcel_Text;
    
    /// <summary>
    /// lblCompanyId control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblCompanyId;
    
    /// <summary>
    /// SoftwareBackColor2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SoftwareBackColor2;
    
    /// <summary>
    /// TabPanel1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel1;
    
    /// <summary>
    /// txtIpAddress control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtIpAddress;
    
    /// <summary>
    /// PBX_Public_IP control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox PBX_Public_IP;
    
    /// <summary>
    /// txtWaveFileAddress control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtWaveFileAddress;
    
    /// <summary>
    /// Recording_Backup_Path control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Recording_Backup_Path;
    
    /// <summary>
    /// TMS_IP control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox TMS_IP;
    
    /// <summary>
    /// Softphone_Url control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Softphone_Url;
    
    /// <summary>
    /// textboxspu control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox textboxspu;
    
    /// <summary>
    /// textboxspup control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox textboxspup;
    
    /// <summary>
    /// Max_Call_InQueue control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Max_Call_InQueue;
    
    /// <summary>
    /// CompareValidator1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
    
    /// <summary>
    /// ValidatorCalloutExtender1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    
    /// <summary>
    /// Video_Call_API control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Video_Call_API;
    
    /// <summary>
    /// Fieldset1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset1;
    
    /// <summary>
    /// lblCurrentPosition control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    
    /// <summary>
    /// lblRowId control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblRowId;
    
    /// <summary>
    /// lblMode control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblMode;
    
    /// <summary>
    /// lblAddRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    
    /// <summary>
    /// lblEditRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    
    /// <summary>
    /// lblDelRight control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    
    /// <summary>
    /// TabPanel3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel3;
    
    /// <summary>
    /// SAN_DND_API control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox SAN_DND_API;
    
    /// <summary>
    /// SAN_API_KEY control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox SAN_API_KEY;
    
    /// <summary>
    /// SAN_API_EMAIL_ID control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox SAN_API_EMAIL_ID;
    
    /// <summary>
    /// Fieldset3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset3;
    
    /// <summary>
    /// Label1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label1;
    
    /// <summary>
    /// Label2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label2;
    
    /// <summary>
    /// Label3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label3;
    
    /// <summary>
    /// Label4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label4;
    
    /// <summary>
    /// Label5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label5;
    
    /// <summary>
    /// Label6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label6;
    
    /// <summary>
    /// TabPanel2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel2;
    
    /// <summary>
    /// Auth_Key control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Auth_Key;
    
    /// <summary>
    /// Sender_Id control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Sender_Id;
    
    /// <summary>
    /// Recording_Ip control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Recording_Ip;
    
    /// <summary>
    /// App_Auto_logout control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox App_Auto_logout;
    
    /// <summary>
    /// Fieldset4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset4;
    
    /// <summary>
    /// TabPanel4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel4;
    
    /// <summary>
    /// Authenticate_with_active_directory control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Authenticate_with_active_directory;
    
    /// <summary>
    /// Domain_Controller_Name control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Domain_Controller_Name;
    
    /// <summary>
    /// Domain_Server_IP control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Domain_Server_IP;
    
    /// <summary>
    /// Domain_Server_uname control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Domain_Server_uname;
    
    /// <summary>
    /// Domain_Server_UP control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Domain_Server_UP;
    
    /// <summary>
    /// Fieldset5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset5;
    
    /// <summary>
    /// TabPanel7 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel7;
    
    /// <summary>
    /// Admin_Change_Pwd control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Admin_Change_Pwd;
    
    /// <summary>
    /// Admin_Reset_Pwd control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Admin_Reset_Pwd;
    
    /// <summary>
    /// Admin_Reset_Pwd_Days control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Admin_Reset_Pwd_Days;
    
    /// <summary>
    /// Is_Previous_Pwd_Admin control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Is_Previous_Pwd_Admin;
    
    /// <summary>
    /// Enable_Otp_Admin_Login control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Enable_Otp_Admin_Login;
    
    /// <summary>
    /// Agent_Change_Pwd control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Agent_Change_Pwd;
    
    /// <summary>
    /// Agent_Reset_Pwd control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Agent_Reset_Pwd;
    
    /// <summary>
    /// Agent_Reset_Pwd_Days control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Agent_Reset_Pwd_Days;
    
    /// <summary>
    /// Is_Previous_Pwd_Agent control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Is_Previous_Pwd_Agent;
    
    /// <summary>
    /// Enable_Otp_Agent_Login control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Enable_Otp_Agent_Login;
    
    /// <summary>
    /// Otp_Attempt_Count control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Otp_Attempt_Count;
    
    /// <summary>
    /// Authentication_String control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Authentication_String;
    
    /// <summary>
    /// Fieldset2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset2;
    
    /// <summary>
    /// TabPanel6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel6;
    
    /// <summary>
    /// txtEmail control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    
    /// <summary>
    /// txtEmailPassword control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox txtEmailPassword;
    
    /// <summary>
    /// Email_SMTP_Server control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Email_SMTP_Server;
    
    /// <summary>
    /// SMTP_Port control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox SMTP_Port;
    
    /// <summary>
    /// Enable_ssl control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.CheckBox Enable_ssl;
    
    /// <summary>
    /// btnTestEmail control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Button btnTestEmail;
    
    /// <summary>
    /// Default_Email_Ids control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox Default_Email_Ids;
    
    /// <summary>
    /// Fieldset6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Fieldset6;
    
    /// <summary>
    /// UpdatePanel11 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel11;
    
    /// <summary>
    /// TabPanel5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabPanel TabPanel5;
    
    /// <summary>
    /// TabContainer1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AjaxControlToolkit.TabContainer TabContainer1;

    protected void Page_Load(object sender, EventArgs e) {
        try {
            if (!IsPostBack) {
                string pagePath = HttpContext.Current.Request.Url.AbsolutePath;
                IsAuthenticatedUser(Path.GetFileName(pagePath), Path.GetFileNameWithoutExtension(pagePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                FunctionClassObj.BindDropDown(ref Default_Deshboard, "SELECT Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
                DisplayCompanyData();
            }
            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        }
        catch (Exception ex) {
            Master.DisplayError(ex.Message);
        }
        Master.registerpostback(imgBtnSave);
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e) {
        try {
            if (!SaveCheck()) {
                return;
            }

            string updateSql = "UPDATE Company_Setup Set Company_Name = '" + txtCompanyName.Text.Trim().Replace("'", "")
                + "',Ip_Address = '" + txtIpAddress.Text.Trim().Replace("'", "")
                + "',Wave_Address = '" + txtWaveFileAddress.Text.Trim().Replace("'", "")
                + "',Software_BackColor = '" + Software_BackColor.Text.Replace("'", "''")
                + "',Admin_Change_Pwd = '" + Admin_Change_Pwd.Checked
                + "',Admin_Reset_Pwd = '" + Admin_Reset_Pwd.Checked
                + "',Is_Previous_Pwd_Admin = '" + Is_Previous_Pwd_Admin.Checked
                + "',Agent_Change_Pwd = '" + Agent_Change_Pwd.Checked
                + "', Agent_Reset_Pwd = '" + Agent_Reset_Pwd.Checked
                + "',Is_Previous_Pwd_Agent = '" + Is_Previous_Pwd_Agent.Checked
                + "',Max_Call_In_Queue ='" + Max_Call_InQueue.Text.Trim().Replace("'", "''")
                + "',DND_Table_Name = '" + DND_Table_Name.Text.Replace("'", "").Trim()
                + "',DND_Phone_No_Field_Name = '" + DND_Phone_No_Field_Name.Text.Replace("'", "").Trim()
                + "',Admin_Reset_Pwd_Days = " + FunctionClassObj.StringToInt(Admin_Reset_Pwd_Days.Text)
                + ",Agent_Reset_Pwd_Days = " + FunctionClassObj.StringToInt(Agent_Reset_Pwd_Days.Text)
                + ",Max_PhoneNo_Length = " + FunctionClassObj.StringToInt(Max_PhoneNo_Length.Text)
                + ",Show_Sql_Statement = '" + Show_Sql_Statement.Checked
                + "',PreviewReportExcel_Text = '" + PreviewReportExcel_Text.Text.Replace("'", "''")
                + "',Instant_Email = '" + Instant_Email.Checked
                + "',Instant_SMS = '" + Instant_SMS.Checked
                + "',Recording_Backup_Path='" + Recording_Backup_Path.Text.Trim().Replace("'", "")
                + "',Encode_SMS_String='" + Encode_SMS_String.Checked
                + "',SAN_API_EMAIL_ID='" + SAN_API_EMAIL_ID.Text.Trim().Replace("'", "")
                + "',SAN_API_KEY='" + SAN_API_KEY.Text.Trim().Replace("'", "")
                + "',SAN_DND_API='" + SAN_DND_API.Text.Trim().Replace("'", "")
                + "',Auth_Key='" + Auth_Key.Text.Trim().Replace("'", "")
                + "',Sender_Id='" + Sender_Id.Text.Trim().Replace("'", "")
                + "',Recording_Ip='" + Recording_Ip.Text.Trim().Replace("'", "")
                + "',PBX_Public_IP='" + PBX_Public_IP.Text.Trim().Replace("'", "")
                + "',TMS_IP='" + TMS_IP.Text.Trim().Replace("'", "")
                + "',apply_changes_capture='" + apply_changes_capture.Checked
                + "',Authenticate_with_active_directory='" + Authenticate_with_active_directory.Checked
                + "',Domain_Server_IP='" + Domain_Server_IP.Text.Replace("'", "")
                + "',Domain_Controller_Name='" + Domain_Controller_Name.Text.Replace("'", "")
                + "',Domain_Server_User_Name='" + Domain_Server_uname.Text.Replace("'", "")
                + "',Domain_Server_User_Password='" + Domain_Server_UP.Text.Replace("'", "")
                + "',Admin_Multi_Login='" + Admin_Multi_Login.Checked
                + "',User_Multi_Login='" + User_Multi_Login.Checked
                + "',App_Auto_logout=" + FunctionClassObj.StringToInt(App_Auto_logout.Text)
                + ",Softphone_Url='" + Softphone_Url.Text.Replace("'", "''")
                + "',Softphone_UserId='" + textboxspu.Text.Replace("'", "''")
                + "',Softphone_UserPwd=COALESCE(NULLIF('" + textboxspup.Text.Replace("'", "''") + "',''),Softphone_UserPwd)"
                + ",Company_EMailId='" + txtEmail.Text.Replace("'", "''")
                + "',EMail_Password=COALESCE(NULLIF('" + txtEmailPassword.Text.Replace("'", "''") + "',''),EMail_Password)"
                + ",EMail_Server='" + Email_SMTP_Server.Text.Replace("'", "''")
                + "',SMTP_Port='" + SMTP_Port.Text.Replace("'", "''")
                + "',Enable_ssl='" + Enable_ssl.Checked
                + "',Default_Email_Ids='" + Default_Email_Ids.Text.Replace("'", "''")
                + "',Authentication_String='" + Authentication_String.Text.Replace("'", "''")
                + "',Enable_Otp_Admin_Login='" + Enable_Otp_Admin_Login.Checked
                + "',Enable_Otp_Agent_Login='" + Enable_Otp_Agent_Login.Checked
                + "',Otp_Attempt_Count='" + FunctionClassObj.StringToInt(Otp_Attempt_Count.Text)
                + "',Video_Call_API='" + Video_Call_API.Text.Replace("'", "")
                + "' WHERE Company_Id =" + lblCompanyId.Text;

            FunctionClassObj.ExecuteCommand(updateSql + ";UPDATE User_Master SET Dashboard_Id = '" + FunctionClassObj.StringToInt(Default_Deshboard.SelectedValue) + "' WHERE User_Id = 1");
            Master.DisplayMessage("Record Updated Sucessfully.");

            if (FileUploadLogo.HasFile) {
                string logoFileName = "Company_Logo" + Path.GetExtension(FileUploadLogo.PostedFile.FileName);
                FileUploadLogo.SaveAs(Server.MapPath("~\\images\\" + logoFileName));
                FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Company_Logo = '~\\images\\" + logoFileName.Replace("'", "''") + "'");
            }
            if (FileHomePageLogo.HasFile) {
                string homeLogoFileName = "Home_Page_Logo" + Path.GetExtension(FileHomePageLogo.PostedFile.FileName);
                FileHomePageLogo.SaveAs(Server.MapPath("~\\images\\" + homeLogoFileName));
                FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Home_Page_Logo = '~\\images\\" + homeLogoFileName.Replace("'", "''") + "'");
            }

            switch (TabContainer1.ActiveTabIndex) {
                case 0:
                    AddUserLog("Company Setup : Company Information Changed");
                    break;
                case 1:
                    AddUserLog("Company Setup : IP PBX Setting Changed");
                    break;
                case 2:
                    AddUserLog("Company Setup : Email Account Setting Changed");
                    break;
                case 3:
                    AddUserLog("Company Setup : SMS API Setting Changed");
                    break;
            }
            DisplayCompanyData();
        }
        catch (Exception ex) {
            Master.DisplayError(ex.Message);
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e) {
        DisplayCompanyData();
    }

    public void DisplayCompanyData() {
        dtTemp = FunctionClassObj.GetData("SELECT * FROM Company_Setup");
        if (dtTemp.Rows.Count <= 0) {
            return;
        }

        System.Data.DataRow row = dtTemp.Rows[0];
        lblCompanyId.Text = row["Company_Id"].ToString();
        txtCompanyName.Text = row["Company_Name"].ToString();
        txtIpAddress.Text = row["Ip_Address"].ToString();
        txtWaveFileAddress.Text = row["Wave_Address"].ToString();
        Software_BackColor.Text = row["Software_BackColor"].ToString();
        Button1.BackColor = FunctionClassObj.HexToColor("#" + Software_BackColor.Text);
        CompanyLogo.ImageUrl = row["Company_Logo"].ToString();
        Home_Page_Logo.ImageUrl = row["Home_Page_Logo"].ToString();
        Max_Call_InQueue.Text = row["Max_Call_In_Queue"].ToString();
        DND_Table_Name.Text = row["DND_Table_Name"].ToString();
        DND_Phone_No_Field_Name.Text = row["DND_Phone_No_Field_Name"].ToString();
        Max_PhoneNo_Length.Text = row["Max_PhoneNo_Length"].ToString();
        FunctionClassObj.SelectValue(ref Show_Sql_Statement, row["Show_Sql_Statement"].ToString());
        FunctionClassObj.SelectValue(ref Admin_Change_Pwd, row["Admin_Change_Pwd"].ToString());
        FunctionClassObj.SelectValue(ref Admin_Reset_Pwd, row["Admin_Reset_Pwd"].ToString());
        Admin_Reset_Pwd_Days.Text = FunctionClassObj.StringToInt(row["Admin_Reset_Pwd_Days"].ToString()).ToString();
        FunctionClassObj.SelectValue(ref Is_Previous_Pwd_Admin, row["Is_Previous_Pwd_Admin"].ToString());
        FunctionClassObj.SelectValue(ref Agent_Reset_Pwd, row["Agent_Reset_Pwd"].ToString());
        FunctionClassObj.SelectValue(ref Instant_SMS, row["Instant_SMS"].ToString());
        FunctionClassObj.SelectValue(ref Instant_Email, row["Instant_Email"].ToString());
        Agent_Reset_Pwd_Days.Text = FunctionClassObj.StringToInt(row["Agent_Reset_Pwd_Days"].ToString()).ToString();
        FunctionClassObj.SelectValue(ref Agent_Change_Pwd, row["Agent_Change_Pwd"].ToString());
        FunctionClassObj.SelectValue(ref Default_Deshboard, FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Id FROM User_Master WHERE User_Id = 1"));
        Admin_Reset_Pwd_Days.Enabled = Admin_Reset_Pwd.Checked;
        Agent_Reset_Pwd_Days.Enabled = Agent_Reset_Pwd.Checked;
        FunctionClassObj.SelectValue(ref Is_Previous_Pwd_Agent, row["Is_Previous_Pwd_Agent"].ToString());
        PreviewReportExcel_Text.Text = row["PreviewReportExcel_Text"].ToString();
        Recording_Backup_Path.Text = row["Recording_Backup_Path"].ToString();
        SAN_API_EMAIL_ID.Text = row["SAN_API_EMAIL_ID"].ToString();
        SAN_API_KEY.Text = row["SAN_API_KEY"].ToString();
        SAN_DND_API.Text = row["SAN_DND_API"].ToString();
        Auth_Key.Text = row["Auth_Key"].ToString();
        Sender_Id.Text = row["Sender_Id"].ToString();
        Recording_Ip.Text = row["Recording_Ip"].ToString();
        PBX_Public_IP.Text = row["PBX_Public_IP"].ToString();
        TMS_IP.Text = row["TMS_IP"].ToString();
        FunctionClassObj.SelectValue(ref apply_changes_capture, row["apply_changes_capture"].ToString());
        FunctionClassObj.SelectValue(ref Encode_SMS_String, row["Encode_SMS_String"].ToString());
        FunctionClassObj.SelectValue(ref Authenticate_with_active_directory, row["Authenticate_with_active_directory"].ToString());
        Domain_Controller_Name.Text = row["Domain_Controller_Name"].ToString();
        Domain_Server_IP.Text = row["Domain_Server_IP"].ToString();
        Domain_Server_uname.Text = row["Domain_Server_User_Name"].ToString();
        Domain_Server_UP.Text = row["Domain_Server_User_Password"].ToString();
        Admin_Multi_Login.Checked = FunctionClassObj.StringToBoolean(row["Admin_Multi_Login"].ToString());
        User_Multi_Login.Checked = FunctionClassObj.StringToBoolean(row["User_Multi_Login"].ToString());
        App_Auto_logout.Text = row["App_Auto_logout"].ToString();
        Softphone_Url.Text = row["Softphone_Url"].ToString();
        textboxspu.Text = row["Softphone_UserId"].ToString();
        textboxspup.Attributes.Remove("value");
        txtEmail.Text = row["Company_EMailId"].ToString();
        txtEmailPassword.Attributes.Remove("value");
        Email_SMTP_Server.Text = row["EMail_Server"].ToString();
        SMTP_Port.Text = row["SMTP_Port"].ToString();
        Enable_ssl.Checked = FunctionClassObj.StringToBoolean(row["Enable_Ssl"].ToString());
        Default_Email_Ids.Text = row["Default_Email_Ids"].ToString();
        Authentication_String.Text = row["Authentication_String"].ToString();
        Enable_Otp_Admin_Login.Checked = FunctionClassObj.StringToBoolean(row["Enable_Otp_Admin_Login"].ToString());
        Enable_Otp_Agent_Login.Checked = FunctionClassObj.StringToBoolean(row["Enable_Otp_Agent_Login"].ToString());
        Otp_Attempt_Count.Text = row["Otp_Attempt_Count"].ToString();
        Video_Call_API.Text = row["Video_Call_API"].ToString();
    }

    public bool SaveCheck() {
        if (string.IsNullOrEmpty(Software_BackColor.Text)) {
            Software_BackColor.Text = "EAE766";
        }

        string waveAddress = txtWaveFileAddress.Text.Trim();
        if (!string.IsNullOrEmpty(waveAddress) && !waveAddress.EndsWith("\\")) {
            txtWaveFileAddress.Text = waveAddress + "\\";
        }

        if (FileUploadLogo.HasFile) {
            string contentType = FileUploadLogo.PostedFile.ContentType;
            bool isImage = contentType == "image/pjpeg" || contentType == "image/gif" || contentType == "image/jpeg" || contentType == "image/png";
            if (!isImage || !IsImageFileExtension(FileUploadLogo.PostedFile.FileName)) {
                Master.DisplayError("Only GIF or JPEG files are allowed for Company Logo.");
                return false;
            }

            System.Drawing.Image logoImage = System.Drawing.Image.FromStream(FileUploadLogo.PostedFile.InputStream);
            if (logoImage.Height > 70 && logoImage.Width > 260) {
                Master.DisplayError("Maximum size height and width of the uploaded logo must be : x = 55,y = 200 ");
                return false;
            }
        }

        if (FileHomePageLogo.HasFile && !IsImageFileExtension(FileHomePageLogo.PostedFile.FileName)) {
            Master.DisplayError("Only GIF, JPEG or PNG files are allowed for Home Page Logo.");
            return false;
        }

        if ((Enable_Otp_Admin_Login.Checked || Enable_Otp_Agent_Login.Checked) && string.IsNullOrEmpty(Authentication_String.Text)) {
            Master.DisplayError("Please enter SMS API for sending OTP.");
            Authentication_String.Focus();
            return false;
        }

        if (!string.IsNullOrEmpty(Authentication_String.Text) && string.IsNullOrEmpty(Otp_Attempt_Count.Text)) {
            Master.DisplayError("Please enter OTP attempt count.");
            Otp_Attempt_Count.Focus();
            return false;
        }
        return true;
    }

    private static bool IsImageFileExtension(string fileName) {
        string extension = (Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant();
        return extension == ".gif" || extension == ".jpg" || extension == ".jpeg" || extension == ".png";
    }

    protected void Admin_Reset_Pwd_CheckedChanged(object sender, EventArgs e) {
        Admin_Reset_Pwd_Days.Enabled = Admin_Reset_Pwd.Checked;
    }

    protected void Agent_Reset_Pwd_CheckedChanged(object sender, EventArgs e) {
        Agent_Reset_Pwd_Days.Enabled = Agent_Reset_Pwd.Checked;
    }

    protected void btnTestEmail_Click(object sender, EventArgs e) {
        if (txtEmail.Text == "") {
            return;
        }

        string emailAddress = txtEmail.Text.Replace("'", "").Trim();
        string emailPassword = txtEmailPassword.Text.Replace("'", "").Trim();
        if (emailPassword == "") {
            emailPassword = Convert.ToString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 EMail_Password FROM Company_Setup")).Replace("'", "").Trim();
        }
        string result = FunctionClassObj.SendMail(
            emailAddress,
            emailAddress,
            emailAddress,
            txtCompanyName.Text + " WEB CRM Test Email",
            "This is a Test Email from " + txtCompanyName.Text + " WEB CRM.",
            Email_SMTP_Server.Text.Replace("'", "").Trim(),
            true,
            emailAddress,
            emailPassword,
            SMTP_Port.Text.Trim(),
            Enable_ssl.Checked);
        DisplayMessage(result);
    }
}
