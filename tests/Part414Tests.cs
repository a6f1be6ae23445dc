using Xunit;

// 414_part: Admin/PRILogReport.aspx, the PRI lines' status log by date, PRI number range and status.
public class Part414Tests
{
    [Fact]
    public void ListsThePriLogOfTheChosenRangeAndStatus()
    {
        int pri = Random.Shared.Next(400000, 499999);
        Site.Query($"INSERT INTO PRI_Log (PRI_No, Log_Dt, Status) VALUES ({pri}, GETDATE(), 'UP'), ({pri}, GETDATE(), 'DOWN'), ({pri + 1}, GETDATE(), 'DOWN')");
        var site = new Site();
        site.Get("Admin/PRILogReport.aspx");
        var day = DateTime.Today.ToString("dd/MM/yyyy");
        site.PostBack(new() { ["Date_from"] = day, ["PRI_No_From"] = pri.ToString(), ["PRI_Status"] = "DOWN", ["btnSearch.x"] = "2", ["btnSearch.y"] = "2" });
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(site.Html, "<td>" + pri + "</td><td>[0-9/]{10} [0-9:]{8}</td><td>DOWN</td>"));
        Assert.DoesNotContain("<td>UP</td>", site.Html);
        Assert.Contains("id=\"printExcel\"", site.Html);
    }
}
