using Xunit;

// 362_part: LogOut.aspx, the agent console's sign-out (frees the agent's extension, tells the TMS, ends the session).
// An agent's session can't be had past the licence check, so the test covers what a visit without one does.
public class Part362Tests
{
    [Fact]
    public void SignOutAlwaysEndsOnTheLoginPage()
    {
        var site = new Site();
        site.Get("LogOut.aspx?reqfrom=agent");
        Assert.Equal("/Login.aspx", site.Address.AbsolutePath);
        Assert.Contains("AdminUserName", site.Html);
    }

    [Fact]
    public void SignOutWithoutAnAgentNameStillEndsTheSession()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("LogOut.aspx?reqfrom=agent");
        site.Get("Admin/IPPhoneLogReport.aspx");
        Assert.EndsWith("/Admin/LoginMessage.aspx", site.Address.AbsolutePath);
    }
}
