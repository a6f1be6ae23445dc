public partial class CustomUrl
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
