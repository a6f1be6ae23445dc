using Xunit;

// 036_part: AgentConsole.aspx. The seed has no licence, so no agent session can be had (the agent sign-in stops at
// the expired licence); without one the console sends the browser to Login.aspx.
public class Part036Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheConsoleSendsToLogin()
    {
        var site = new Site();
        site.Get("AgentConsole.aspx");
        Assert.EndsWith("/Login.aspx", site.Address.AbsolutePath);
    }
}
