public partial class Qa_Default2
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWeekWise;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liagentwise;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lidefectanalysis;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liftrstatus;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl litimewisescore;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lisalewise;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liperformers;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lidqr;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liqawise;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl litlwise;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liagentwisedetails;
}
