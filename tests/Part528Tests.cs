using Xunit;

// 528_part: agentconsoletype2.aspx, the agent console with the Ready/Break button (breaks from Agent_Break_Master).
// The agent's sign-in stops at the expired licence, so the console sends the visitor back to sign in.
public class Part528Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("agentconsoletype2.aspx");

        Assert.EndsWith("/login.aspx", site.Address.ToString());
    }
}
