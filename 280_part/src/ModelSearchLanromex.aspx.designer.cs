public partial class ModelSearchLanromex
{
    protected global::System.Web.UI.WebControls.Label lblMasterId;
    protected global::System.Web.UI.WebControls.DropDownList ddlModelMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlStateMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlCityMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlColorMaster;
    protected global::System.Web.UI.WebControls.GridView gvData;
}
