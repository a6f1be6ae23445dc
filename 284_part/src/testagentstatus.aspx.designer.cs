public partial class Admin_TestAgentStatus
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.GridView GVAgent;
    protected System.Web.UI.WebControls.HiddenField sqlQuery;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
