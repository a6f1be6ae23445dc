public partial class SuperviorMonitor
{
    protected global::System.Web.UI.WebControls.GridView GVAgent;
    protected global::System.Web.UI.WebControls.Label lblCampaign_Id;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.ListBox LoggedIn_Agents;
    protected global::System.Web.UI.WebControls.ListBox Available_Campaign;
    protected global::System.Web.UI.Timer Timer1;
}
