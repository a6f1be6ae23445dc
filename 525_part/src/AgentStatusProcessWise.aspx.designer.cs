using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Admin_AgentStatusProcessWise
{
    protected GridView GVAgent;
    protected Timer Timer1;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected HtmlInputHidden ipExtn, sqlQuery, agentname, btnPausetext;
    protected CheckBoxList GridViewColumns;
}
