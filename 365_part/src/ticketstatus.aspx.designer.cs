public partial class TicketStatus
{
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.WebControls.GridView GVEmailInbox;
}
