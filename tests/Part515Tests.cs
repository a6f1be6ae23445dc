using Xunit;

// 515_part: previewdialing1.aspx, the agent's preview-dialing list in the version with ticked rows made a calling batch (APEX_Calling_Batch). The agent's sign-in stops at the expired licence, so
// the page sends the visitor back to sign in.
public class Part515Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = LoginTests.Agent();

        site.Get("previewdialing1.aspx");

        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString());
    }
}
