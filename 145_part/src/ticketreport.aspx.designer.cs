public partial class TicketReport
{
    protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.TextBox Ticket_Id;
    protected global::System.Web.UI.WebControls.TextBox Email_From;
    protected global::System.Web.UI.WebControls.DropDownList Agent_Name;
    protected global::System.Web.UI.WebControls.TextBox From_Date;
    protected global::System.Web.UI.WebControls.DropDownList ddlFromhh;
    protected global::System.Web.UI.WebControls.DropDownList ddlfrommm;
    protected global::System.Web.UI.WebControls.TextBox To_Date;
    protected global::System.Web.UI.WebControls.DropDownList ddltohh;
    protected global::System.Web.UI.WebControls.DropDownList ddlTomm;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoReportType;
    protected global::System.Web.UI.WebControls.Button btnSubmit;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label Label21;
}
