public partial class PelrotorStoreSearch
{
    protected global::System.Web.UI.WebControls.DropDownList ddlentity;
    protected global::System.Web.UI.WebControls.DropDownList ddl_State;
    protected global::System.Web.UI.WebControls.DropDownList ddl_City;
    protected global::System.Web.UI.WebControls.TextBox txt_PinCode;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
