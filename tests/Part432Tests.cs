using System.Data.SqlClient;
using Xunit;

// TMS/TMSReport.aspx: the tickets started in a date range, with their status and queue.
public class Part432Tests
{
    [Fact]
    public void ListsTheTicketsStartedInTheRange()
    {
        var subject = "S" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO TMS_Ticket_Master (Ticket_Prefix, Ticket_Suffix, Subject, Phone_No, Start_Date, [From], Start_Mode) VALUES ('', 0, @s, '9811122233', '2025-03-14 10:30', 'mail', 'Email'), ('', 0, @s2, '9811122234', '2025-03-20 09:00', 'mail', 'Email')",
            new SqlParameter("@s", subject), new SqlParameter("@s2", subject + "late"));
        var site = new Site();
        site.Get("TMS/TMSReport.aspx");
        site.PostBack(new() { ["txtfromdate"] = "13/03/2025", ["txttodate"] = "15/03/2025", ["btnsearch"] = "Search" });
        Assert.Contains("<td>" + subject + "</td>", site.Html);
        Assert.Contains("<td>mail(Email)</td>", site.Html);
        Assert.DoesNotContain(subject + "late", site.Html);
    }
}
