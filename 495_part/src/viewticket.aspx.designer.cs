public partial class ViewTicket
{
    protected global::System.Web.UI.WebControls.Label lblProcessId;
    protected global::System.Web.UI.WebControls.Label Ticket_Id;
    protected global::System.Web.UI.WebControls.Label Reply_To;
    protected global::System.Web.UI.WebControls.DropDownList Agent_Name;
    protected global::System.Web.UI.WebControls.Label OldAgent_Name;
    protected global::System.Web.UI.WebControls.DropDownList Ticket_Status;
    protected global::System.Web.UI.WebControls.Label OldTicket_Status;
    protected global::System.Web.UI.WebControls.Label Start_Date;
    protected global::System.Web.UI.WebControls.Label Last_Updated_On;
    protected global::System.Web.UI.WebControls.Label Subject;
    protected global::System.Web.UI.WebControls.Label Message;
    protected global::System.Web.UI.WebControls.GridView Ticket_Attachements;
    protected global::System.Web.UI.WebControls.GridView TicketDetails;
    protected global::AjaxControlToolkit.HTMLEditor.Editor Reply_Message;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Button btnReply;
    protected global::System.Web.UI.WebControls.Button btnClose;
}
