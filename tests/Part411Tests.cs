using Xunit;

// 411_part: PreviewReport.aspx, the agent's preview of the report that a search page left in his session. It runs on
// the signed-in agent's session (Pid, Agent_Name), which the expired licence keeps out of reach: without it the
// page stops at its first query, on the session's empty process id.
public class Part411Tests
{
    [Fact]
    public void WithoutAnAgentSessionThePreviewDoesNotOpen()
    {
        var html = new Site().Get("PreviewReport.aspx?recordPerPageQ=0");
        Assert.Contains("syntax error at end of input", html);
        Assert.Contains("PreviewReport.Page_Load", html);
    }
}
