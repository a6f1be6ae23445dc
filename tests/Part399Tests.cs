using Xunit;

// 399_part: CallWaiting.aspx, the agent's waiting screen (dial, break, callbacks, search). Agent sign-in stops at the
// expired licence (no registration in the seed), so what runs here is what comes before it.
public class Part399Tests
{
    [Fact]
    public void WithoutASignedInAgentItSendsToTheSignIn()
    {
        var site = new Site();
        site.Get("CallWaiting.aspx");
        Assert.Equal("/login.aspx?Status=Logout", site.Address.PathAndQuery);
    }
}
