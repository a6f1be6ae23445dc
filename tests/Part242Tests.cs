using Xunit;

// 242_part: AdminInbox.aspx (AdminInbox): the admin's e-mail outbox (Email_Log) in a tab, with print and export.
public class Part242Tests
{
    [Fact]
    public void TheOutboxListsTheSentMail()
    {
        var subject = "S242 " + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Email_Log (Log_Date, From_Email, To_EMail, Subject, EMail_Message, Status) VALUES (GETDATE(), 'crm@example.com', 'c242@example.com', @s, 'Hi', 'Sent')", new System.Data.SqlClient.SqlParameter("@s", subject));
        var site = Part043Tests.SignedInAdmin();
        site.Get("AdminInbox.aspx");
        Assert.Contains(subject, site.Html);
    }
}
