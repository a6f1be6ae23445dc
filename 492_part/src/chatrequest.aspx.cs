/*
 * A chat request form that, on Send, requires name, email and message, saves them as a
 * Chat_Request row, keeps the new row's id, name and message in session, and redirects to
 * Chat.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Chat_Default : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected TextBox Request_Name;
    protected TextBox Request_Email_Id;
    protected TextBox Request_Message;
    protected Label lblMessage;
    protected Button btnSend;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected HtmlForm form1;

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
        // Checks run in order name, email, message; the first empty field sets the label, takes
        // focus and stops the send; whitespace-only text passes because IsNullOrEmpty does not
        // trim.
        if (string.IsNullOrEmpty(Request_Name.Text))
        {
            lblMessage.Text = "Name required.";
            Request_Name.Focus();
            return;
        }
        if (string.IsNullOrEmpty(Request_Email_Id.Text))
        {
            lblMessage.Text = "Email Id required.";
            Request_Email_Id.Focus();
            return;
        }
        if (string.IsNullOrEmpty(Request_Message.Text))
        {
            lblMessage.Text = "Message required.";
            Request_Message.Focus();
            return;
        }
        // The batch ends with SELECT SCOPE_IDENTITY(), which yields the identity value just
        // inserted in this scope.
        Session["Request_Id"] = FunciotnClassObj.ExecuteScalar("INSERT INTO Chat_Request(Request_Name,Request_Email_Id,Request_Message,Request_Time) Values('" + Request_Name.Text.Replace("'", "").Trim() + "','" + Request_Email_Id.Text.Replace("'", "").Trim() + "','" + Request_Message.Text.Replace("'", "").Trim() + "',GETDATE());SELECT SCOPE_IDENTITY()");
        // Session keeps the same cleaned text that was inserted: apostrophes removed, then
        // trimmed, so " O'Neil " becomes "ONeil".
        Session["Request_Name"] = Request_Name.Text.Replace("'", "").Trim();
        Session["Request_Msg"] = Request_Message.Text.Replace("'", "").Trim();
        Response.Redirect("Chat.aspx");
    }
}
