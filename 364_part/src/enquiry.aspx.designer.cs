public partial class Escort_PELTETOEnquiry
{
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.DropDownList ddlDistt;
    protected global::System.Web.UI.WebControls.DropDownList ddlDealer;
    protected global::System.Web.UI.WebControls.DropDownList ddlActivityRef;
    protected global::System.Web.UI.WebControls.DropDownList ddlActivityDistt;
    protected global::System.Web.UI.WebControls.DropDownList ddlTehsil;
    protected global::System.Web.UI.WebControls.DropDownList ddlVillage;
    protected global::System.Web.UI.WebControls.DropDownList ddlActivity;
    protected global::System.Web.UI.WebControls.DropDownList ddlpurpose;
    protected global::System.Web.UI.WebControls.DropDownList ddlCompanyExecutive;
    protected global::System.Web.UI.WebControls.DropDownList ddlEventDoneBy;
    protected global::System.Web.UI.WebControls.DropDownList ddlELModel;
    protected global::System.Web.UI.WebControls.DropDownList ddlCompModel;
    protected global::System.Web.UI.WebControls.GridView gvRecords;
    protected global::System.Web.UI.WebControls.Label lblMsg;
}
