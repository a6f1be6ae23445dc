using Xunit;

// 299_part: CallTransferIntermediate.aspx, the agent's pick among records sharing a phone number. The agent's
// sign-in stops at the expired licence, so the page sends the visitor back to sign in.
public class Part299Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = LoginTests.Agent();

        site.Get("CallTransferIntermediate.aspx?Caller_Id=9800012345");

        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString());
    }
}
