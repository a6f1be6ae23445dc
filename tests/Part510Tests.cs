using Xunit;

// 510_part: EmailModule/Default.aspx, the mail box of the chosen process: searches its mails, junk left out.
public class Part510Tests
{
    [Fact]
    public void SearchesTheProcessMails()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part504Tests.MailProcess(site);
        Site.Query($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject], rFlag, IsJunk) VALUES " +
            "(GETDATE(), 'In', 510, 'asha@example.com', 'Invoice 510 due', 0, 0), (GETDATE(), 'In', 511, 'spam@example.com', 'Invoice 510 prize', 0, 1), " +
            "(GETDATE(), 'In', 512, 'ravi@example.com', 'Hello', 0, NULL)");
        site.Get("EmailModule/Default.aspx");
        Assert.Contains("Total 2 email(s) found.", site.Html);
        site.PostBack(new() { ["Subject"] = "Invoice 510", ["btnSearch"] = "Search" });
        Assert.Contains("Total 1 email(s) found.", site.Html);
        Assert.Contains("Invoice 510 due", site.Html);
        Assert.DoesNotContain("prize", site.Html);
    }
}
