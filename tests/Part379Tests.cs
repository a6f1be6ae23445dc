using System.Data.SqlClient;
using Xunit;

// 379_part: mlogin.aspx (its mlogin.aspx.cs, built as its own page beside 203's Login.aspx; class renamed mlogin): the
// agent sign-in that a portal opens by posting the agent's details (empid) in the request body; the agent's process
// and campaigns are filled in from the posted empid, and the sign-in then stops where the licence check stops it.
public class Part379Tests
{
    [Fact]
    public void PortalPostsTheAgentAndTheSignInStopsAtTheLicence()
    {
        var agent = "z" + Random.Shared.Next(100000, 999999);
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Pid, Disable) VALUES (@a, 1, 0)", new SqlParameter("@a", agent));
        Assert.Contains("please login in Zendetec portal", new Site().Get("mlogin.aspx"));

        var site = new Site();
        site.Post("mlogin.aspx", new StringContent("empid=" + agent + "&name=Agent+Z&center=PUNE", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
        Assert.DoesNotContain("please login in Zendetec portal", site.Html);
        Assert.Matches("value=\"" + agent + "\"[^>]*id=\"txtUserName\"", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"1\">", site.Html);
        site.PostBack(new() { ["txtUserName"] = agent, ["ddlProcess"] = "1", ["imgBtnLogin.x"] = "3", ["imgBtnLogin.y"] = "3" });
        Assert.Contains("Your software has already expired", site.Html);
    }
}
