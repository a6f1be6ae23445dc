public partial class extcrm
{
    protected global::System.Web.UI.WebControls.TextBox AgentName;

    protected global::System.Web.UI.WebControls.TextBox Phone_No;

    protected global::System.Web.UI.WebControls.Button btnDial;

    protected global::System.Web.UI.WebControls.Label lblmsg;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
