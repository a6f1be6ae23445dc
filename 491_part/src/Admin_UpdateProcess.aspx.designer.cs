public partial class Admin_UpdateProcess
{
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.TextBox Calling_Order_By;
    protected global::System.Web.UI.WebControls.CheckBox Allow_Set_DNC;
    protected global::System.Web.UI.WebControls.ImageButton btnSave;

    public new Administrator_MasterPage Master
    {
        get { return ((Administrator_MasterPage)base.Master); }
    }
}
