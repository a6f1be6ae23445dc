public partial class footer1
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.Button btnTime;
    protected global::System.Web.UI.WebControls.Label lblLoinId;
    protected global::System.Web.UI.WebControls.Label lblExtentionNo;
    protected global::System.Web.UI.WebControls.Label lblCampaign;
    protected global::System.Web.UI.WebControls.Label lblTerminal;
    protected global::System.Web.UI.WebControls.Label lblBreakTime;
    protected global::System.Web.UI.WebControls.Label lblLoginTime;
    protected global::System.Web.UI.WebControls.Label lblwrap;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
