public partial class PreviewReportExcel
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl waitdiv;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.WebControls.HyperLink dwdexl;
    protected System.Web.UI.WebControls.Label lblmsg;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
