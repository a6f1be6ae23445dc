public partial class Updates2013
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.Label lblUpdatedOn;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.Label lblUpdatedBy;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lblUpdate;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.Button btnOk;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl export;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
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
