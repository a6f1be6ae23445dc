using System.Data.SqlClient;
using Xunit;

// 160_part: TMS/UserViewTicket.aspx shows a ticket's conversation with its attachments.
public class Part160Tests
{
    [Fact]
    public void ATicketsConversationIsShown()
    {
        int ticket = new Random().Next(100000, 999999);
        int conv = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Conversation_Master (Conversation_Date, Conversation_Type, Ticket_Id, [Subject], [Conversation]) VALUES (GETDATE(), 'Email', @t, 'Broken fan', '&lt;b&gt;Please repair&lt;/b&gt;'); SELECT SCOPE_IDENTITY()", new SqlParameter("@t", ticket)));
        Site.Query("INSERT INTO TMS_Conversation_Attachements (Conversation_Id, Attachement_FilePath) VALUES (@c, '~\\TMS\\Files\\fan.jpg')", new SqlParameter("@c", conv));
        var html = new Site().Get("TMS/UserViewTicket.aspx?TicketId=" + ticket);
        Assert.Contains("Broken fan", html);
        Assert.Contains("<b>Please repair</b>", html);
        Assert.Contains("../TMS/Files/fan.jpg", html);
    }
}
