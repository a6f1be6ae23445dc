public partial class PRIStatus
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView GVPRI_Status;
    protected global::System.Web.UI.WebControls.CheckBox IsAutoRefresh;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.Label lblTime;
}
