using Xunit;

// 548_part: Admin/LiveMonitoring.aspx (Admin_LiveMonitoring), the live monitor: choosing a process lists its
// campaigns; the page methods answer the script with the campaigns and the signed-in agents.
public class Part548Tests
{
    [Fact]
    public void ChoosingAProcessListsItsCampaigns()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1) INSERT INTO Process_Rights(Process_Id,User_Id) VALUES(1,1);"
            + "UPDATE Process_Rights SET View_Process = 'True' WHERE User_Id = 1 AND Process_Id = 1");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/LiveMonitoring.aspx");
        site.PostBack(new() { ["Process_Name"] = "" }, "Process_Name"); // the page opens with process 1 chosen
        Assert.DoesNotContain("Campaign1", site.Html);
        site.PostBack(new() { ["Process_Name"] = "1" }, "Process_Name");
        Assert.Contains("value=\"1\">Campaign1</option>", site.Html);
    }

    [Fact]
    public void PageMethodsAnswerCampaignsAndAgents()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/LiveMonitoring.aspx");
        site.PostJson("Admin/LiveMonitoring.aspx/GetCampaigns", "{\"ProcessName\":[\"1\"]}");
        Assert.Contains("Campaign1", site.Html);
        site.PostJson("Admin/LiveMonitoring.aspx/GetAgents", "{\"CampaignIds\":[\"1\"]}");
        Assert.StartsWith("{\"d\":\"[", site.Html);
    }
}
