public partial class Admin_ProcessRuleMaster
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.GridView gvDetails;

    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
}
