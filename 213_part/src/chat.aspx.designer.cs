public partial class Chat_Chat
{
    protected global::System.Web.UI.WebControls.HiddenField lblId;
}
