using Xunit;

// 505_part: PRIStatus.aspx, the PRI lines' present status, an alarm shown in red.
public class Part505Tests
{
    [Fact]
    public void ListsThePrisWithAnAlarmInRed()
    {
        int pri = Random.Shared.Next(500000, 599999);
        Site.Query($"INSERT INTO PRI_Status (PRI_No, Status) VALUES ({pri}, 'Alarm'), ({pri + 1}, 'No More Alarm')");
        try
        {
            var html = Part043Tests.SignedInAdmin().Get("PRIStatus.aspx");
            Assert.Matches($"<tr style=\"background-color:Red;color:White;\">\\s*<td>{pri}</td>", html);
            Assert.Matches($"<tr style=\"background-color:LightGreen;\">\\s*<td>{pri + 1}</td>", html);
        }
        finally { Site.Query($"DELETE FROM PRI_Status WHERE PRI_No IN ({pri}, {pri + 1})"); }
    }
}
