public partial class ConferenceStatus
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.GridView GVAgent;
}
