public partial class ACDStatus
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.GridView GVACD_Status;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView gvcallana;
    protected global::System.Web.UI.WebControls.GridView gvTrunckStatus;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery1;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery2;
}
