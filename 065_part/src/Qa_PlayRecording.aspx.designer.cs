public partial class Qa_PlayRecording
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label WaveFileAddress;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    protected global::System.Web.UI.WebControls.Label lblItem;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton2;
    protected global::System.Web.UI.WebControls.GridView GridView3;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
