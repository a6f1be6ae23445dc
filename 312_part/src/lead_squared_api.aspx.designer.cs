public partial class lead_squared_api
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Button btnTime;
    protected System.Web.UI.WebControls.Button btnIdle;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
