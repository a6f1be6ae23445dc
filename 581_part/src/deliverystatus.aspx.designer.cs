public partial class DeliveryStatus
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.TextBox txtPhoneNo;
    protected global::System.Web.UI.WebControls.TextBox txtPolicyNo;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
}
