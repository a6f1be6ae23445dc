using System.Data.SqlClient;
using Xunit;

// 396_part: Admin/fbposts.aspx: the Facebook posts screen of a process's campaign, framed from the campaign's omni-channel agent URL.
public class Part396Tests
{
    [Fact]
    public void ChosenCampaignFramesItsPostsPage()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        Site.Query("INSERT INTO Omni_Setup (PID, CID, Agent_Url, IsActive) VALUES (@p, @c, 'http://127.0.0.1:8091/omni/agent.js', 1)", new SqlParameter("@p", pid), new SqlParameter("@c", campaign));

        site.Get("Admin/fbposts.aspx");
        Assert.Contains($"<option value=\"{pid}\">{name}</option>", site.Html);
        site.PostBack(new() { ["ddlProcess"] = pid }, "ddlProcess");
        Assert.Contains($"<option value=\"{campaign}\">C{name}</option>", site.Html);
        site.PostBack(new() { ["ddlProcess"] = pid, ["ddlCampaign"] = campaign }, "ddlCampaign");
        Assert.Matches("<iframe id=\"Iframefbposts\" src=\"http://127.0.0.1:8091/omni/fbposts.aspx\\?UserId=\\d+\"", site.Html);
    }
}
