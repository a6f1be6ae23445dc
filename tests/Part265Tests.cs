using Xunit;

// 265_part: AgentReport.aspx, the agent's call-log report filter. It runs on the signed-in agent's session (pid,
// campaign), which the expired licence keeps out of reach: without it the page stops at its first look at Session.
public class Part265Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheReportDoesNotOpen()
    {
        var site = new Site();
        site.Get("AgentReport.aspx");
        Assert.Contains("Object reference not set", site.Html);
        Assert.Contains("AgentReport.Page_Load", site.Html);
    }
}
