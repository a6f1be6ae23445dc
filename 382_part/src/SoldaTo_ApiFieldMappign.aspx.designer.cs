public partial class SoldaTo_ApiFieldMappign
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.GridView gvApiMappign;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
