using Xunit;

// 578_part: PreviewRecReport.aspx, the agent report's call log with recordings (AgentReport.aspx opens it with
// ReportName=Call Log With Recording), whose ticked calls' recordings are asked for as a zip. The agent's sign-in
// stops at the expired licence, so no agent search reaches it and it finds nothing to show.
public class Part578Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceFindsNoRecords()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("PreviewRecReport.aspx?recordPerPageQ=0&ReportName=Call Log With Recording");

        Assert.Contains("id=\"lblMessage\">No record found<", site.Html);
    }
}
