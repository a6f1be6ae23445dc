public partial class AgentStatus
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.CheckBoxList GridViewColumns;
    protected global::System.Web.UI.WebControls.HiddenField sqlQuery;
    protected global::System.Web.UI.WebControls.GridView GVAgent;
}
