public partial class cp_PLayWaveFile
{
    protected global::System.Web.UI.WebControls.GridView gvPlay;
}
