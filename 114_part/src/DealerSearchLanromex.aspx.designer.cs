public partial class DealerSearchLanromex
{
    protected global::System.Web.UI.WebControls.Label lblMasterId;
    protected global::System.Web.UI.WebControls.DropDownList ddlStateMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlCityMaster;
    protected global::System.Web.UI.WebControls.GridView gvData;
    protected global::System.Web.UI.WebControls.Label lblMessage;
}
