using System.Text.RegularExpressions;
using Xunit;

// Admin/UserLoginState.aspx: the users signed in where multiple sign-in is off; the admin signs one out.
public class Part130Tests
{
    static Site SignIn(string user)
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = user, ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void AdminSignsOutASignedInUser()
    {
        Site.Query("IF NOT EXISTS (SELECT User_Id FROM User_Master WHERE User_Name = 'part130') INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable) VALUES ('part130', '8C6976E5B5410415BDE908BD4DEE15', 0, 0, 0)");
        Site.Query("UPDATE Company_Setup SET User_Multi_Login = 0");
        try { SignIn("part130"); }
        finally { Site.Query("UPDATE Company_Setup SET User_Multi_Login = 1"); }

        var admin = SignIn("admin");
        admin.Get("Admin/UserLoginState.aspx");
        Assert.Contains("part130", admin.Html);
        var row = Regex.Matches(admin.Html, "<tr>.*?</tr>", RegexOptions.Singleline).First(m => m.Value.Contains("part130")).Value;
        var button = Regex.Match(row, "name=\"([^\"]*Logout)\"").Groups[1].Value;
        admin.PostBack(new() { [button] = "Logout" });
        Assert.DoesNotContain("part130", admin.Html);
    }
}
