public partial class ChatHistory
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.TextBox txtFromDate;
    protected global::System.Web.UI.WebControls.TextBox txtToDate;
    protected global::System.Web.UI.WebControls.TextBox email_id;
    protected global::System.Web.UI.WebControls.TextBox phone_no;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnToExcel;
    protected global::System.Web.UI.WebControls.Repeater rptmain;
}
