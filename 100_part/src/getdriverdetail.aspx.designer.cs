public partial class getdriverdetail
{
    protected global::System.Web.UI.WebControls.GridView gvDriver;
}
