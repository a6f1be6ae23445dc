public partial class mlogin
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Image imgsanccs;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.Label lblExtention;
    protected global::System.Web.UI.WebControls.DropDownList ddlExtention;
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorExtension;
    protected global::System.Web.UI.WebControls.Label lblExtentionNo;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.Label lblProcessName;
    protected global::System.Web.UI.WebControls.ListBox ddlCampaign;
    protected global::System.Web.UI.WebControls.Label lblComputerName;
    protected global::System.Web.UI.WebControls.TextBox AdminUserName;
    protected global::System.Web.UI.WebControls.TextBox AdminPassword;
    protected global::System.Web.UI.WebControls.Label DevelopedBy;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.TextBox txtOldPassword;
    protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
}
