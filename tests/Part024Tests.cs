using Xunit;

// 024_part: callbackmanagement_old.aspx, the agent's callbacks filtered as due, future or past, with a number's last
// calls on its link. Agent sign-in stops at the expired licence, so what runs here is what comes before it.
public class Part024Tests
{
    [Fact]
    public void WithoutASignedInAgentTheWindowCloses()
    {
        var html = new Site().Get("callbackmanagement_old.aspx");
        Assert.Contains("this.close();", html);
        Assert.DoesNotContain("lnkPhoneNo", html);
    }
}
