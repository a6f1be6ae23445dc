public partial class AgentACDStatus
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView GVACD_Status;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery1;
}
