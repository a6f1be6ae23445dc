public partial class Admin_LiveMonitoring
{
    protected global::System.Web.UI.WebControls.HiddenField EnableSignalr;
    protected global::System.Web.UI.WebControls.HiddenField CanLogout;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.ListBox Process_Name;
    protected global::System.Web.UI.WebControls.ListBox Campaign_Name;
}
