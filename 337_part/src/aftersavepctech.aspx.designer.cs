public partial class aftersavepctech
{
    protected global::System.Web.UI.WebControls.Label Client_Id;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label2;
}
