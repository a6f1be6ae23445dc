using Xunit;

// Login.aspx: the admin and agent sign-in forms.
public class LoginTests
{
    static Site Admin(string password)
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = password, ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void AdminSignsInAndLandsOnTheAdminHomeBehindTheLicenceCheck()
    {
        var logins = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Log WHERE Log_Desc = 'Login:admin'"));
        var site = Admin("admin");
        // No registration in the seed: the demo/AMC check sends the admin to About Us inside the admin frame.
        Assert.Equal("/Admin/Default.aspx", site.Address.AbsolutePath);
        Assert.Contains("PageName=AboutUs.aspx", site.Address.Query);
        Assert.Equal(logins + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Log WHERE Log_Desc = 'Login:admin'")));
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        var site = Admin("not-the-password");
        Assert.EndsWith("/Login.aspx", site.Address.AbsolutePath);
        Assert.Contains("Please check Wrong User Name or Password !!", site.Html);
    }

    [Fact]
    public void AgentSignInStopsAtTheExpiredLicence()
    {
        var site = new Site();
        site.Get("Login.aspx");
        // The user name posts back first (its TextChanged binds the agent's process and campaigns), as in a browser.
        site.PostBack(new() { ["txtUserName"] = "agent1" }, "txtUserName");
        site.PostBack(new() { ["txtUserName"] = "agent1", ["txtPassword"] = "agent1", ["ddlExtention"] = "101", ["ddlProcess"] = "1", ["ddlCampaign"] = "1", ["imgBtnLogin.x"] = "5", ["imgBtnLogin.y"] = "5" });
        Assert.Contains("Your software has already expired", site.Html);
    }

    // The code links and redirects to login.aspx: on Linux the host finds Login.aspx for it, as Windows does.
    [Fact]
    public void PageNamedInAnotherCaseIsFound()
    {
        Assert.Contains("AdminUserName", new Site().Get("login.aspx"));
    }
}
