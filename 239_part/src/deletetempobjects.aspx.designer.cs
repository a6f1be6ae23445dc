public partial class DeleteTempObjects
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
}
