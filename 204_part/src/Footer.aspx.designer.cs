public partial class Footer
{
    protected global::System.Web.UI.WebControls.HiddenField Admin_Multi_Login;
    protected global::System.Web.UI.WebControls.HiddenField User_Multi_Login;
    protected global::System.Web.UI.WebControls.LoginName LoginName1;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    protected global::System.Web.UI.WebControls.HyperLink ChangePassowrd;
    protected global::System.Web.UI.WebControls.HyperLink Logout;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.WebControls.Label lblHKey;
    protected global::System.Web.UI.WebControls.Label Demo_Copy;
    protected global::System.Web.UI.WebControls.Label lblRemainingDays;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.Timer timer1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
