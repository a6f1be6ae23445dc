public partial class SyroTroTemplateConfig
{
    protected global::System.Web.UI.WebControls.GridView gvSMSTemplateMaster;

    public new global::Administrator_MasterPage Master
    {
        get { return ((global::Administrator_MasterPage)(base.Master)); }
    }
}
