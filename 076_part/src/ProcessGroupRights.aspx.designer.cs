public partial class Admin_ProcessGroupRights
{
    public new global::Administrator_MasterPage Master { get { return (global::Administrator_MasterPage)base.Master; } }
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.TextBox txtUserId;
    protected global::System.Web.UI.WebControls.DropDownList ddlUserGroup;
    protected global::System.Web.UI.WebControls.DropDownList Default_Deshboard;
    protected global::System.Web.UI.WebControls.TextBox CallLogReport_Days;
    protected global::System.Web.UI.WebControls.CheckBox chk_Disable_field_Selection;
    protected global::System.Web.UI.WebControls.CheckBox Edit_Calllog;
    protected global::System.Web.UI.WebControls.CheckBox chkSelectAll;
    protected global::System.Web.UI.WebControls.GridView gvRights;
    protected global::System.Web.UI.WebControls.GridView gvDetails1;
}
