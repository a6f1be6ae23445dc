using Xunit;

// 484_part: CallBackManagement.aspx, the agent's pending callbacks. Agent sign-in stops at the expired licence (no
// registration in the seed), so what runs here is what comes before it: without an agent the window closes.
public class Part484Tests
{
    [Fact]
    public void WithoutASignedInAgentTheWindowCloses()
    {
        var site = new Site();
        site.Get("CallBackManagement.aspx");
        Assert.Contains("this.close();", site.Html);
        Assert.DoesNotContain("DialPhone_No", site.Html);
    }
}
