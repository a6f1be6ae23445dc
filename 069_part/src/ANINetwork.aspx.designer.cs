public partial class ANINetwork
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl iframe1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.Timer Timer1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
