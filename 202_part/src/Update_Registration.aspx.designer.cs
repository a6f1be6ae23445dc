public partial class Update_Registration
{
    protected global::System.Web.UI.WebControls.Panel ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Panel ShowMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblRegistrationNo;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::System.Web.UI.WebControls.TextBox Client_Name;
    protected global::System.Web.UI.WebControls.TextBox Max_Agent;
    protected global::System.Web.UI.WebControls.DropDownList SW_Modules;
    protected global::System.Web.UI.WebControls.DropDownList isDemo;
    protected global::System.Web.UI.WebControls.Label AmcUptoLabel;
    protected global::System.Web.UI.WebControls.TextBox AMC_Upto;
    protected global::System.Web.UI.WebControls.TextBox Start_Date;
    protected global::System.Web.UI.WebControls.TextBox Software_Key;
    protected global::System.Web.UI.WebControls.CheckBox IVRBlasting_On;
    protected global::System.Web.UI.WebControls.TextBox ivr_channel;
    protected global::System.Web.UI.WebControls.TextBox omni_licence;
    protected global::System.Web.UI.WebControls.CheckBox ESP;
    protected global::System.Web.UI.WebControls.CheckBox Enable_Encryption;
    protected global::System.Web.UI.WebControls.GridView gvFeatures;
    protected global::System.Web.UI.WebControls.GridView gvReports;
}
