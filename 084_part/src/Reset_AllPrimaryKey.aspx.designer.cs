public partial class ResetAllPrimaryKey
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected global::System.Web.UI.WebControls.Button btnConfirmOk;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl confirm;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
