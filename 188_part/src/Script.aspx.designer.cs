public partial class Script
{
    protected global::System.Web.UI.WebControls.Literal LiteralScript;
}
