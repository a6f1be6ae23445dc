using System.Data.SqlClient;
using Xunit;

// 266_part: Admin/ChatShortCuts.aspx, the chat shortcut master: a shortcut code and its message per process and campaign
// (Chat_ShortCuts), one code once per campaign.
public class Part266Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    static void Save(Site site, string code)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "ddlProcessName"] = "1" }, T + "ddlProcessName");
        site.PostBack(new() { [T + "ddlProcessName"] = "1", [T + "ddlCampaignName"] = "1", [T + "txtShortCutCode"] = code, [T + "txtShortCutDescription"] = "Thank you for waiting",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
    }

    [Fact]
    public void AShortcutIsSavedForTheCampaign()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ChatShortCuts.aspx");
        var code = "/t" + Random.Shared.Next(10000, 99999);
        Save(site, code);
        Assert.Contains("Records saved successfully.", site.Html);
        var row = Site.Query("SELECT PID, CID, msg FROM Chat_ShortCuts WHERE ShortCuts = @c", new SqlParameter("@c", code)).Rows[0];
        Assert.Equal((1, 1, "Thank you for waiting"), (Convert.ToInt32(row[0]), Convert.ToInt32(row[1]), row[2]));
        Save(site, code);
        Assert.Contains("Chat Shortcut Code already Exists", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Chat_ShortCuts WHERE ShortCuts = @c", new SqlParameter("@c", code))));
    }

    // The shortcut shown is its own match on Save (only its message changed), and Delete removes it.
    [Fact]
    public void AShownShortcutIsEditedAndDeleted()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ChatShortCuts.aspx");
        var code = "/e" + Random.Shared.Next(10000, 99999);
        Save(site, code);
        site.PostBack(new() { [P + "imgBtnLast.x"] = "2", [P + "imgBtnLast.y"] = "2" });
        Assert.Contains("value=\"" + code + "\"", site.Html);
        site.PostBack(new() { [T + "ddlProcessName"] = "1", [T + "ddlCampaignName"] = "1", [T + "txtShortCutCode"] = code, [T + "txtShortCutDescription"] = "Please hold the line",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Records updated successfully.", site.Html);
        Assert.Equal("Please hold the line", Site.Scalar("SELECT msg FROM Chat_ShortCuts WHERE ShortCuts = @c", new SqlParameter("@c", code)));
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "2", [P + "imgBtnDelete.y"] = "2" });
        Assert.Contains("Record deleted sucessfully", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Chat_ShortCuts WHERE ShortCuts = @c", new SqlParameter("@c", code))));
    }
}
