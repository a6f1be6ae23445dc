using Xunit;

// 307_part: CustomUrl.aspx points its form at the CRM's URL filled from the agent's session and the lead.
public class Part307Tests
{
    [Fact]
    public void NeedsAMasterIdAndASignedInAgent()
    {
        Assert.StartsWith("MasterId Required", new Site().Get("CustomUrl.aspx"));
        // No agent session (agents stop at the licence check): the error is shown and the form stays on the page.
        var html = new Site().Get("CustomUrl.aspx?MasterId=1");
        Assert.StartsWith("Object reference not set", html);
        Assert.Contains("action=\"CustomUrl.aspx?MasterId=1\"", html);
    }
}
