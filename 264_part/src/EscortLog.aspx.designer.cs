public partial class FollowUp_EscortLog
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Label lblMsg;

    protected global::System.Web.UI.WebControls.GridView gvFollowupDetails;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
