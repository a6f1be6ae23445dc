using System.Data.SqlClient;
using Xunit;

// 313_part: what its copy of Admin/LiveMonitoring.aspx adds, moved into the built page (548_part's
// Admin_LiveMonitoring.StatsAndNotification.aspx.cs): the server's CPU and RAM, and each agent's connected/not connected calls of today
// in the chosen processes.
public class Part313Tests
{
    [Fact]
    public void GivesTheServersCpuAndRam()
    {
        var site = Part043Tests.SignedInAdmin();
        var json = site.PostJson("Admin/LiveMonitoring.aspx/GetCpuAndRam", "{}");
        // cpu: what Mono's "% Processor Time" counter gives, which can come back -1 between two close samples
        var m = System.Text.RegularExpressions.Regex.Match(json, "ramAv\\\\\":(\\d+),\\\\\"cpu\\\\\":(-?\\d+),\\\\\"TotalRam\\\\\":(\\d+),\\\\\"RamUsed\\\\\":(\\d+),\\\\\"RamUsedper\\\\\":(\\d+)");
        Assert.True(m.Success, json);
        int available = int.Parse(m.Groups[1].Value), total = int.Parse(m.Groups[3].Value);
        Assert.True(total > 0 && available <= total);
        Assert.Equal(total - available, int.Parse(m.Groups[4].Value));
    }

    [Fact]
    public void CountsTodaysConnectedCallsPerAgentOverProcesses()
    {
        var pids = Enumerable.Range(0, 2).Select(i => Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P313_" + i + "_" + Random.Shared.Next(100000, 999999))))).ToArray();
        foreach (var pid in pids)
            Site.Query($"CREATE TABLE Process_{pid}_Log (Log_Id int IDENTITY(1,1) PRIMARY KEY, Agent_Name varchar(50), CallStatus varchar(50), Start_Time datetime)");
        Site.Query($"INSERT INTO Process_{pids[0]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ana', 'Connected', GETDATE()); INSERT INTO Process_{pids[0]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ana', 'Connected', GETDATE());"
            + $"INSERT INTO Process_{pids[0]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ana', 'Not Connected', GETDATE()); INSERT INTO Process_{pids[0]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ana', 'Connected', DATEADD(dd, -3, GETDATE()));"
            + $"INSERT INTO Process_{pids[1]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ben', 'Not Connected', GETDATE()); INSERT INTO Process_{pids[1]}_Log (Agent_Name, CallStatus, Start_Time) VALUES ('ben', 'Busy', GETDATE())");
        var site = Part043Tests.SignedInAdmin();
        Assert.Equal("{\"d\":\"[{\\\"Connected\\\":2,\\\"NotConnected\\\":1,\\\"Agent_Name\\\":\\\"ana\\\"},{\\\"Connected\\\":0,\\\"NotConnected\\\":1,\\\"Agent_Name\\\":\\\"ben\\\"}]\"}",
            site.PostJson("Admin/LiveMonitoring.aspx/GetDispositionStatusPest", "{\"ProcessName\":[\"" + pids[0] + "\",\"" + pids[1] + "\"],\"CampaignIds\":[\"1\"]}"));
        Assert.Equal("{\"d\":\"\"}", site.PostJson("Admin/LiveMonitoring.aspx/GetDispositionStatusPest", "{\"ProcessName\":null,\"CampaignIds\":[\"1\"]}"));
    }
}
