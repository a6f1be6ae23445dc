using System.Text.RegularExpressions;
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

    // After a sort by ticket, the unread mail's row is the bold one and the mail with a follow-up date the highlighted one.
    [Fact]
    public void SortedInboxMarksTheRightRows()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part504Tests.MailProcess(site);
        Site.Query($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject], rFlag, IsJunk, Follow_Up_Date) VALUES " +
            "(GETDATE(), 'In', 5101, 'asha@example.com', 'Unread 510', 0, 0, GETDATE())");
        Site.Query($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject], rFlag, IsJunk) VALUES " +
            "(GETDATE(), 'In', 5102, 'ravi@example.com', 'Read 510', 1, 0)");
        site.Get("EmailModule/Default.aspx");
        site.PostBack(new() { ["__EVENTARGUMENT"] = "Sort$Ticket_Id" }, "gvOutboxEmail");
        var rows = Regex.Matches(site.Html, @"<tr([^>]*)>((?:(?!</tr>).)*)</tr>", RegexOptions.Singleline);
        var unread = rows.Single(r => r.Groups[2].Value.Contains("Unread 510")).Groups[1].Value;
        var read = rows.Single(r => r.Groups[2].Value.Contains(">Read 510")).Groups[1].Value;
        Assert.Contains("font-weight:bold", unread);
        Assert.DoesNotContain("font-weight:bold", read);
        Assert.Contains("#F9F091", unread, StringComparison.OrdinalIgnoreCase);
        Assert.DoesNotContain("#F9F091", read, StringComparison.OrdinalIgnoreCase);
    }
}
