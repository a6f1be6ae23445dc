using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 036_part: AgentConsole.aspx. The seed has no licence, so no agent session can be had (the agent sign-in stops at
// the expired licence); without one the console sends the browser to Login.aspx. Its page method GetAgentStatus runs
// without the page and, with no agent in the session, totals today's states logged under no agent name.
public class Part036Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheConsoleSendsToLogin()
    {
        var site = new Site();
        site.Get("AgentConsole.aspx");
        Assert.EndsWith("/Login.aspx", site.Address.AbsolutePath);
    }

    [Fact]
    public void AgentStatusTotalsTodaysLoggedStates()
    {
        var state = "S036" + Random.Shared.Next(10000, 99999);
        const string Today = "CONVERT(datetime, CONVERT(date, GETDATE()))";
        foreach (var (from, to) in new[] { (10, 40), (100, 145) })
            Site.Query($"INSERT INTO AMS_Log (Log_Date, End_Time, Agent_Name, State) VALUES (DATEADD(ss, @f, {Today}), DATEADD(ss, @t, {Today}), '', @s)",
                new SqlParameter("@f", from), new SqlParameter("@t", to), new SqlParameter("@s", state));
        Site.Query("INSERT INTO AMS_Log (Log_Date, End_Time, Agent_Name, State) VALUES (DATEADD(dd, -1, GETDATE()), GETDATE(), '', @s)", new SqlParameter("@s", state));
        try
        {
            var answer = JObject.Parse(new Site().PostJson("AgentConsole.aspx/GetAgentStatus", "{}"));
            var row = JArray.Parse((string)answer["d"]).Single(r => (string)r["State"] == state);
            Assert.Equal(2, (int)row["Count"]);
            Assert.Equal("00:01:15", (string)row["Total_Time"]);
        }
        finally { Site.Query("DELETE FROM AMS_Log WHERE State = @s", new SqlParameter("@s", state)); }
    }
}
