public partial class GenerateReportSQL
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess_Name;
    protected global::System.Web.UI.WebControls.ListBox lstReport_Name;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
}
