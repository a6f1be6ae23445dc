public partial class Evladex_EvladexCustomUrl
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
