public partial class PreviewReport
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblSQLQuery;
    protected global::System.Web.UI.WebControls.Label lblRecordPerPage;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
}
