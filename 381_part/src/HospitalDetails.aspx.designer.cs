public partial class HospitalDetails
{
    protected global::System.Web.UI.WebControls.DropDownList ddlState_Name;
    protected global::System.Web.UI.WebControls.DropDownList ddlCity_Name;
    protected global::System.Web.UI.WebControls.DropDownList ddlHospital_Name;
    protected global::System.Web.UI.WebControls.TextBox txtAddress;
}
