using System.Data.SqlClient;
using Xunit;

// 365_part: TicketStatus.aspx (as CampaignMonitoring.aspx opens it; its ticketstatus.aspx.cs, the ticket page saved
// under the TicketStatus class name, whose 303 copy stands at Admin/TicketStatus.aspx as Admin_TicketStatus): the
// unlocked TMS tickets of the processes in ?ProcessId= (pids joined by '-'), each with the mail agents to assign.
public class Part365Tests
{
    [Fact]
    public void ListsTheUnlockedTicketsOfTheGivenProcesses()
    {
        var pids = Enumerable.Range(0, 3).Select(i => Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P365_" + i + "_" + Random.Shared.Next(100000, 999999))))).ToArray();
        var subject = "S365_" + Random.Shared.Next(100000, 999999);
        foreach (var (pid, locked, tag) in new[] { (pids[0], 0, "a"), (pids[1], -1, "b"), (pids[2], 0, "c"), (pids[0], 1, "d") })
            Site.Query("INSERT INTO TMS_Ticket_Master (Process_Id, Subject, [From], Start_Date, isChecked) VALUES (@p, @s, 'x@y.in', GETDATE(), CASE WHEN @l < 0 THEN NULL ELSE @l END)",
                new SqlParameter("@p", pid), new SqlParameter("@s", subject + tag), new SqlParameter("@l", locked));

        var site = new Site();
        var html = site.Get($"TicketStatus.aspx?ProcessId={pids[0]}-{pids[1]}&Process=Mail");
        Assert.Contains("Mail :Ticket Status", html);
        Assert.Contains(subject + "a", html);
        Assert.Contains(subject + "b", html);
        Assert.DoesNotContain(subject + "c", html);
        Assert.DoesNotContain(subject + "d", html);
        site.PostBack(new() { ["btnUpdate"] = "Update" });
        Assert.Contains("0 Record(s) update sucessfully", site.Html);
    }

    // A checked ticket of the list is removed from the ticket table that the list reads.
    [Fact]
    public void DeleteRemovesTheCheckedTicket()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P365_d_" + Random.Shared.Next(100000, 999999))));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Ticket_Master (Process_Id, Subject, [From], Start_Date) VALUES (@p, 'Refund', 'x@y.in', GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)));

        var site = new Site();
        site.Get($"TicketStatus.aspx?ProcessId={pid}&Process=Mail");
        site.PostBack(new() { ["GVEmailInbox$ctl02$select"] = "on", ["btnDelete"] = "Delete" });
        Assert.Contains("Currently no new email found in inbox.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Ticket_Master WHERE Ticket_Id = @t", new SqlParameter("@t", id))));
    }
}
