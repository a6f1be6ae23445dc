using Xunit;

// 261_part: Admin/ListLogStatus.aspx, the dialing status of each data file of the monitored campaigns.
// The campaigns come from the session that an agent's sign-in sets, which the seed's missing licence stops.
public class Part261Tests
{
    [Fact]
    public void WithoutCampaignsInTheSessionThePageClosesItself()
    {
        Assert.Contains("this.close();", Part043Tests.SignedInAdmin().Get("Admin/ListLogStatus.aspx?ProcessId=1&Process=P1"));
    }
}
