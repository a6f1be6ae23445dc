using Xunit;

// 284_part: Admin/TestAgentStatus.aspx, the live list of the signed-in agents of the session's campaigns
// (the campaign monitor that puts the campaigns in the session is not in the build yet).
public class Part284Tests
{
    [Fact]
    public void WithoutACampaignThePageCloses()
    {
        Assert.Contains("this.close();", new Site().Get("Admin/TestAgentStatus.aspx"));
    }
}
