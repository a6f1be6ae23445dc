public partial class Admin_Report
{
    protected global::System.Web.UI.WebControls.Label lblmsg;
    protected global::CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
}
