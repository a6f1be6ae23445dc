using Xunit;

// 562_ASP: TeleCallerDashBoard.aspx, the agent's dashboard. The seed has no licence, so no agent session can be had
// (the agent sign-in stops at the expired licence); without one the dashboard sends the browser to login.aspx.
public class Part562Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheDashboardSendsToLogin()
    {
        var site = new Site();
        site.Get("TeleCallerDashBoard.aspx");
        Assert.Equal("/login.aspx", site.Address.AbsolutePath);
        Assert.Contains("AdminUserName", site.Html);
    }
}
