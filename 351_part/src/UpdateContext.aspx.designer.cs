public partial class UpdateContext
{
    public new Administrator_MasterPage Master => (Administrator_MasterPage)base.Master;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList Context_Name;
    protected global::System.Web.UI.WebControls.TextBox txtExtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtExtTo;
}
