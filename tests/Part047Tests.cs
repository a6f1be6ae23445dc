using Xunit;

// 047_part: TMS/TMSUserDashboard.aspx, a ticketing user's dashboard.
public class Part047Tests
{
    [Fact]
    public void WithoutATicketingSignInTheDashboardSendsToTheTicketingLogin()
    {
        var site = new Site();
        site.Get("TMS/TMSUserDashboard.aspx");
        Assert.Equal("/TMS/TMSLogin.aspx", site.Address.AbsolutePath);
    }
}
