public partial class LogDetails
{
    protected global::System.Web.UI.WebControls.Label lblRowNo;
    protected global::System.Web.UI.WebControls.Label lblMasterId;
    protected global::System.Web.UI.WebControls.Label lblMaxLog;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;
    protected global::System.Web.UI.WebControls.GridView gvRecordings;
}
