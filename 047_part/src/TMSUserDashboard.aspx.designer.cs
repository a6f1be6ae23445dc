public partial class TMS_TMSUserDashboard
{
    protected System.Web.UI.HtmlControls.HtmlHead Head;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Image Company_Logo;
    protected System.Web.UI.WebControls.LoginName LoginName1;
    protected System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected System.Web.UI.WebControls.HyperLink HyperLink2;
    protected System.Web.UI.WebControls.HyperLink HyperLink1;
    protected System.Web.UI.WebControls.LoginStatus LoginStatus2;
    protected System.Web.UI.WebControls.LinkButton LinkButton1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl InitialStatus;
    protected System.Web.UI.WebControls.LinkButton lnkinitialstatus;
    protected System.Web.UI.HtmlControls.HtmlGenericControl NonFinalStatus;
    protected System.Web.UI.WebControls.LinkButton lnknonfinalstatus;
    protected System.Web.UI.HtmlControls.HtmlGenericControl FinalStatus;
    protected System.Web.UI.WebControls.LinkButton lnkfinalstatus;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.WebControls.GridView gvSearchResult;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
