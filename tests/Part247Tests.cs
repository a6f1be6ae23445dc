using Xunit;

// 247_part: ProgressiveDialing.aspx, the agent's filter for progressive calling. Agents sign in only past the licence
// check, which the seed does not pass, so the page is met without an agent's session.
public class Part247Tests
{
    [Fact]
    public void WithoutAnAgentSessionItSendsToLogin()
    {
        var site = new Site();
        site.Get("ProgressiveDialing.aspx");
        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString(), StringComparison.OrdinalIgnoreCase);
    }
}
