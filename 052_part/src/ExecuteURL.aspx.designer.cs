public partial class Magic_Bricks_ExecuteURL
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
