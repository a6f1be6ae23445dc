using Xunit;

// PreviewDialing.aspx: the agent's preview-dialing list. The agent's sign-in stops at the expired licence, so
// the page sends the visitor back to sign in.
public class Part105Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = LoginTests.Agent();

        site.Get("PreviewDialing.aspx");

        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString());
    }
}
