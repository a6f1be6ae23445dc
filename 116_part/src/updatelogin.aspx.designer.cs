public partial class UpdateLogin
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.Timer Timer1;
}
