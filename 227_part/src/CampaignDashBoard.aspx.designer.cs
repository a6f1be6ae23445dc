public partial class Admin_CampaignDashBoard
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.HiddenField SQLQueryDispositionStatus;
    protected global::System.Web.UI.WebControls.HiddenField SQLQueryAgentStatus;
    protected global::System.Web.UI.WebControls.HiddenField SQLQueryPerformance;
    protected global::System.Web.UI.WebControls.HiddenField SQLQueryQueue;
    protected global::System.Web.UI.DataVisualization.Charting.Chart chartDispositionStatus;
    protected global::System.Web.UI.DataVisualization.Charting.Chart chartAgentStatus;
    protected global::System.Web.UI.DataVisualization.Charting.Chart chartPerformanceReport;
    protected global::System.Web.UI.WebControls.Label lblCallOffered;
    protected global::System.Web.UI.WebControls.Label lblOutgoing;
    protected global::System.Web.UI.WebControls.Label lblCallAnswered;
    protected global::System.Web.UI.WebControls.Label lblCallAbandan;
    protected global::System.Web.UI.WebControls.Label lblRingTime;
    protected global::System.Web.UI.WebControls.Label lblWaitBeroreRing;
    protected global::System.Web.UI.WebControls.Label lblWaitBeforeAnswer;
    protected global::System.Web.UI.WebControls.Label lblAvgrageTalkTime;
    protected global::System.Web.UI.WebControls.Label lblAvgNoOfAgents;
    protected global::System.Web.UI.WebControls.Label lblQueue;
    protected global::System.Web.UI.WebControls.Label lblQueueValue;
    protected global::System.Web.UI.WebControls.Label lblQueueTime;
    protected global::System.Web.UI.WebControls.Label lblQueueTimeValue;
}
