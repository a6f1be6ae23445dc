public partial class Admin_CustomReportSearch
{
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList Custom_Report;
    protected global::System.Web.UI.WebControls.RadioButtonList ReportTo;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_DashBoard;
}
