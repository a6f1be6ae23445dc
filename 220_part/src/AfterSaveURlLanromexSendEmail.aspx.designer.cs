public partial class AfterSaveURlLanromexSendEmail
{
    protected global::CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
