using Xunit;

// calnevia.aspx: the loyalty recharge of an agent's campaign; it runs in the agent's session, which the
// licence check keeps closed here, so no recharge is asked for or logged.
public class Part013Tests
{
    [Fact]
    public void WithoutAnAgentSessionNoRechargeIsMade()
    {
        var site = new Site();
        site.Get("calnevia.aspx?MasterId=1");
        Assert.Contains("Object reference not set", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Obvoza_My_India_Recharge")));
    }
}
