public partial class Admin_QuickLinks
{
    protected global::System.Web.UI.WebControls.GridView gvdbStatus;
    protected global::System.Web.UI.WebControls.GridView gvtablewise;
    protected global::System.Web.UI.WebControls.GridView gvindexstatus;
    protected global::System.Web.UI.WebControls.GridView gvTrunkTodayDayCalling;
}
