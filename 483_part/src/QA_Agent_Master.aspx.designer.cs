public partial class QA_Agent_Master
{
    public new Administrator_MasterPage Master => (Administrator_MasterPage)base.Master;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.Label hdnqaagentid;
    protected global::System.Web.UI.WebControls.DropDownList ddlqaAgent;
    protected global::System.Web.UI.WebControls.GridView Gridview1;
    protected global::System.Web.UI.WebControls.DataGrid gvmasterdata;
}
