public partial class EmailModule_Default
{
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.TextBox Master_Id;
    protected global::System.Web.UI.WebControls.TextBox Master_Id_To;
    protected global::System.Web.UI.WebControls.TextBox Conversation_Date;
    protected global::System.Web.UI.WebControls.TextBox Conversation_Date_to;
    protected global::System.Web.UI.WebControls.TextBox Ticket_Id;
    protected global::System.Web.UI.WebControls.TextBox Ticket_Id_To;
    protected global::System.Web.UI.WebControls.TextBox From;
    protected global::System.Web.UI.WebControls.TextBox Subject;
    protected global::System.Web.UI.WebControls.TextBox txtPhone_No;
    protected global::System.Web.UI.WebControls.TextBox Reminder_From;
    protected global::System.Web.UI.WebControls.TextBox Reminder_To;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoSubType;
    protected global::System.Web.UI.WebControls.DropDownList ddlList;
    protected global::System.Web.UI.WebControls.GridView gvOutboxEmail;
    protected global::System.Web.UI.WebControls.DropDownList ddlListOut;
    protected global::System.Web.UI.WebControls.GridView gvOutboxSentEmail;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
}
