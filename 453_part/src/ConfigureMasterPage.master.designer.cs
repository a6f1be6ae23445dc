public partial class Configure_ConfigureMasterPage
{
    protected global::System.Web.UI.HtmlControls.HtmlLink Link1;

    protected global::System.Web.UI.HtmlControls.HtmlLink Link2;

    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Image Company_Logo;

    protected global::System.Web.UI.WebControls.Label ErrorMessage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form2;
}
