public partial class MasterPage
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.LoginName LoginName1;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
    protected global::System.Web.UI.WebControls.HyperLink Report;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink5;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
    protected global::System.Web.UI.WebControls.HyperLink Logout;
    protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
