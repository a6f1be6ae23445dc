public partial class AgentNotepad
{
    protected global::System.Web.UI.WebControls.TextBox txtNotepad;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Button btnSave;
}
