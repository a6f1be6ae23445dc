using System.Data.SqlClient;
using Xunit;

// 297_part: wawebhookChat.aspx, the WhatsApp webhook: a message from a number with no call on record is kept
// as an incoming SMS_LOG row of the process whose WhatsApp number it was sent to.
public class Part297Tests
{
    [Fact]
    public void AMessageWithNoCallIsLoggedAsIncoming()
    {
        var admin = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(admin, name);
        var to = "55" + new Random().Next(10_000_000, 99_999_999);
        Site.Query("UPDATE Process SET WhatsApp_API = @w WHERE Pid = @p", new SqlParameter("@w", to), new SqlParameter("@p", pid));
        var phone = "9" + new Random().Next(100_000_000, 999_999_999);

        var reply = new Site().PostJson("wawebhookChat.aspx", "{\"from\":\"91" + phone + "@c.us\",\"to\":\"" + to + "@c.us\",\"text\":\"hello\"}");

        Assert.Equal("{\"status\":\"success\"}", reply);
        var row = Site.Query("SELECT SMS_Message, Delivery_Status, PID, MsgType FROM SMS_LOG WHERE Phone_No = @n", new SqlParameter("@n", phone)).Rows[0];
        Assert.Equal(("hello", "incoming", pid.ToString(), "WhatsApp"), (row[0].ToString(), row[1].ToString(), row[2].ToString(), row[3].ToString()));
    }
}
