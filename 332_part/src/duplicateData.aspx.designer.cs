public partial class duplicateData
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
