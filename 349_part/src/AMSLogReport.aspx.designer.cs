// Controls of web/Admin/AMSLogReport.aspx that the page uses and 267_part's designer file doesn't declare.
public partial class Admin_AMSLogReport
{
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.RadioButtonList ReportTo;
    protected global::System.Web.UI.WebControls.RadioButtonList rbBreakTime;
}
