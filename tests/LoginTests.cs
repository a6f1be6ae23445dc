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

    // agent1's sign-in, the user name posted back first (its TextChanged binds the agent's process and campaigns), as in a browser.
    internal static Site Agent()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["txtUserName"] = "agent1" }, "txtUserName");
        site.PostBack(new() { ["txtUserName"] = "agent1", ["txtPassword"] = "agent1", ["ddlExtention"] = "101", ["ddlProcess"] = "1", ["ddlCampaign"] = "1", ["imgBtnLogin.x"] = "5", ["imgBtnLogin.y"] = "5" });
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
        var site = Agent();
        Assert.Contains("Your software has already expired", site.Html);
    }

    // A full copy's key made by the rule GetHash(registration number + agents + modules + AMC date) is refused like
    // any other stored key: the copy stays a demo copy, and its AMC date has passed.
    [Fact]
    public void KeyOfTheHashRuleLeavesADemoCopy()
    {
        var before = Site.Query("SELECT Software_Key, Max_Agent, SW_Modules, AMC_Upto, isDemo FROM Company_Setup").Rows[0].ItemArray;
        Func<string, string> coded = s => new string(s.Select(c => char.IsDigit(c) ? (char)('9' - c + '0') : char.IsLower(c) ? (char)('z' - c + 'a') : char.IsUpper(c) ? (char)('Z' - c + 'A') : c).ToArray());
        try
        {
            var number = System.Text.RegularExpressions.Regex.Match(new Site().Get("Update_Registration.aspx"), "id=\"lblRegistrationNo\">([0-9A-F]{16})<").Groups[1].Value;
            var key = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(number + "0010" + "0002" + "15032020")))[..30];
            Site.Query("UPDATE Company_Setup SET Software_Key = @k, Max_Agent = @m, SW_Modules = @s, AMC_Upto = @a, isDemo = @d",
                new("@k", coded(key)), new("@m", coded("10")), new("@s", coded("2")), new("@a", coded("03/15/2020")), new("@d", coded("2")));
            var site = Agent();
            Assert.Contains("Your software has already expired", site.Html);
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Software_Key = @k, Max_Agent = @m, SW_Modules = @s, AMC_Upto = @a, isDemo = @d",
                new("@k", before[0]), new("@m", before[1]), new("@s", before[2]), new("@a", before[3]), new("@d", before[4]));
        }
    }

    // The code links and redirects to login.aspx: on Linux the host finds Login.aspx for it, as Windows does.
    [Fact]
    public void PageNamedInAnotherCaseIsFound()
    {
        Assert.Contains("AdminUserName", new Site().Get("login.aspx"));
    }
}
