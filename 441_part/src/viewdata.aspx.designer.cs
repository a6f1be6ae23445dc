public partial class Admin_viewdata
{
    protected global::System.Web.UI.WebControls.Button btnExport;
    protected global::System.Web.UI.WebControls.GridView gvReport;
}
