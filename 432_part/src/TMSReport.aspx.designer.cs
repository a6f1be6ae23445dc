public partial class TMS_TMSReport
{
    protected global::System.Web.UI.WebControls.TextBox txtfromdate, txttodate;
    protected global::System.Web.UI.WebControls.Button btnsearch;
    protected global::System.Web.UI.WebControls.GridView gvSearchResult;
}
