public partial class LoginMessage
{
    protected global::System.Web.UI.WebControls.Label ErrorMessage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
