public partial class CallOnIVR
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblQuery;
    protected global::System.Web.UI.WebControls.GridView GVTrunk_Status;
}
