using Xunit;

// 260_part: AgentStatusCampaignWise.aspx, the live status of the agents of the campaigns being monitored.
// The campaigns come from the session that an agent's sign-in sets, which the seed's missing licence stops.
public class Part260Tests
{
    [Fact]
    public void WithoutCampaignsInTheSessionThePageClosesItself()
    {
        Assert.Contains("this.close();", Part043Tests.SignedInAdmin().Get("AgentStatusCampaignWise.aspx?Process=P1"));
    }
}
