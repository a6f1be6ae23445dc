using Xunit;

// 580_part: CallWaiting1.aspx, the agent's waiting screen in the version with its own call controls (hang-up, hold,
// transfer, the IVR language redirects, saving a disposition). The agent's sign-in stops at the expired licence, so
// the screen sends the visitor back to sign in.
public class Part580Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("CallWaiting1.aspx");

        Assert.Equal("/login.aspx?Status=Logout", site.Address.PathAndQuery);
    }
}
