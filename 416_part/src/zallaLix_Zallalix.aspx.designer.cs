public partial class zallaLix_Zallalix
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Label lblPhoneNo;

    protected global::System.Web.UI.WebControls.Label lblMasterId;

    protected global::System.Web.UI.Timer Timer1;
}
