public partial class GenerateProcessSQL
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label Label53;
    protected global::System.Web.UI.WebControls.ListBox lstProcess_Master;
    protected global::System.Web.UI.WebControls.Button btnSubmit;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton12;
    protected global::System.Web.UI.WebControls.Label Label22;
    protected global::System.Web.UI.WebControls.Label Label52;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected global::System.Web.UI.WebControls.Button btnConfirmOk;
    protected global::System.Web.UI.WebControls.Button btnConfirmCancel;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl confirm;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
