public partial class Admin_MergeMasterId
{
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.TextBox txtPhone_No_From;
    protected global::System.Web.UI.WebControls.TextBox txtPhone_No_To;
    protected global::System.Web.UI.WebControls.Label lblMasterIdfrom;
    protected global::System.Web.UI.WebControls.Label lblMasterIDTo;
    protected global::System.Web.UI.WebControls.GridView gvfrom;
    protected global::System.Web.UI.WebControls.GridView gvTo;
}
