public partial class MaxWelcome
{
    protected global::System.Web.UI.WebControls.GridView gvData;
}
