public partial class ShowError
{
    protected global::System.Web.UI.WebControls.TextBox MessageTextBox;
}
