public partial class CampaignLogStatus
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.Timer Timer1;

    protected global::System.Web.UI.WebControls.Label Label2;

    protected global::System.Web.UI.WebControls.GridView gvCampaign;

    protected global::System.Web.UI.WebControls.Label lblQuery;
}
