using Xunit;

// 290_part: ACDStatus.aspx, the agents of each ACD of the monitored campaigns by state (Part284Tests sets the campaign
// on the campaign monitor); a state with no agent is left blank.
public class Part290Tests
{
    [Fact]
    public void CountsTheAgentsOfTheACDByState()
    {
        var site = Part284Tests.MonitoringCampaignWithAgents("29001", "29002");
        site.Get("ACDStatus.aspx?Process=P290");
        Part284Tests.SignOut("29001", "29002");
        Assert.Matches("<tr>\\s*<td>A29001</td><td>CT[0-9a-f]+</td><td>2</td><td>1</td><td></td><td></td><td>1</td><td></td><td></td><td></td><td></td>\\s*</tr>", site.Html);
    }
}
