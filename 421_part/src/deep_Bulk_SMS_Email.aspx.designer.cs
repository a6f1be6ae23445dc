public partial class Deep_Bulk_SMS_Email
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.DropDownList ddlprocess;
    protected global::System.Web.UI.WebControls.DropDownList ddlFile;
    protected global::System.Web.UI.WebControls.DropDownList ddlTransactionType;
    protected global::System.Web.UI.WebControls.Button btnSend;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage;
}
