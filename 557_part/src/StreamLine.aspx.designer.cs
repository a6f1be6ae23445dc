public partial class StreamLine
{
    protected global::System.Web.UI.WebControls.Button btnToExcel;
    protected global::System.Web.UI.WebControls.GridView gvResult;
}
