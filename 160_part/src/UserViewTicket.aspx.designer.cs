public partial class TMS_UserViewTicket
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.LoginName LoginName1;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    protected global::System.Web.UI.WebControls.LoginStatus LoginStatus2;
    protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    protected global::System.Web.UI.WebControls.DataList TicketDetails;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.View View1;
    protected global::System.Web.UI.WebControls.MultiView MultiView1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
