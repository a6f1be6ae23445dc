public partial class LanromexEmailTemplateConfig
{
    protected global::System.Web.UI.WebControls.GridView gvEmailTemplateMaster;
}
