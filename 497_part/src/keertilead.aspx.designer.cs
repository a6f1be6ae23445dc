public partial class EvvatraLead
{
    protected global::System.Web.UI.WebControls.Repeater rowRepeater;
    protected global::System.Web.UI.WebControls.GridView gvData;
}
