using Xunit;

// 045_part: AgentTargetMaster.aspx, where a signed-in agent sets the day's target.
public class Part045Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheScreenSendsToLogin()
    {
        var site = new Site();
        site.Get("AgentTargetMaster.aspx");
        Assert.Equal("/Login.aspx", site.Address.AbsolutePath);
    }
}
