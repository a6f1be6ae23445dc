public partial class ChangePasword
{
    protected global::System.Web.UI.WebControls.TextBox txtOldPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender5;
    protected global::AjaxControlToolkit.PasswordStrength PasswordStrength3;
    protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender;
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtenderss;
    protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender6;
    protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender7;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
}
