public partial class TalriTo_LeadHistory
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
