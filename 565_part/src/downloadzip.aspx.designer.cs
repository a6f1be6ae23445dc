public partial class Admin_DownloadZip
{
    protected global::System.Web.UI.ScriptManager ScriptManager;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl waitdiv;

    protected global::System.Web.UI.WebControls.HyperLink zipfile;

    protected global::System.Web.UI.Timer Timer1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
