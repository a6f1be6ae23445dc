using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 548_part: Admin/LiveMonitoring.aspx (Admin_LiveMonitoring), the live monitor: choosing a process lists its
// campaigns; the page methods answer the script with the campaigns and the signed-in agents, and today's calls.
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

    [Fact]
    public void PauseExtentionWithoutASignedInUserPausesNothing()
    {
        var ext = Random.Shared.Next(548000, 549000).ToString();
        Site.Query("INSERT INTO Admin_Extention_Master(Extention_No,Agent_Name,Pause_Ext) VALUES(@e,@a,0)", new SqlParameter("@e", ext), new SqlParameter("@a", "pause" + ext));
        new Site().PostJson("Admin/LiveMonitoring.aspx/PauseExtention", "{\"AgentName\":\"pause" + ext + "\",\"sPause\":\"P\"}");
        var paused = Site.Scalar("SELECT Pause_Ext FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Assert.Equal(false, paused);
    }

    // GetCDRData answers today's calls of every ACD code (sp_GetCDRData_2); it first looks up the ACD code of the campaign
    // asked for (2) and fails without one, so campaign 2 has the test's code meanwhile.
    [Fact]
    public void CdrDataCountsTodaysCallsOfEachAcdCode()
    {
        var acd = Random.Shared.Next(400000, 700000).ToString();
        var had = Site.Query("SELECT ACD_Code FROM Campaign_Master WHERE Campaign_Id = 2");
        if (had.Rows.Count == 0)
            Site.Query("SET IDENTITY_INSERT Campaign_Master ON; INSERT INTO Campaign_Master (Campaign_Id, Campaign_Name, Process_Id, Status) VALUES (2, 'C548', 1, 1); SET IDENTITY_INSERT Campaign_Master OFF");
        Site.Query(@"UPDATE Campaign_Master SET ACD_Code = @a WHERE Campaign_Id = 2;
            INSERT INTO CDR (start_time, acd_time, agent_time, out_in, acd_code, call_type) VALUES (GETDATE(), GETDATE(), GETDATE(), 'In', @a, 1);
            INSERT INTO CDR (start_time, acd_time, out_in, acd_code, call_type) VALUES (GETDATE(), GETDATE(), 'In', @b, 0);
            INSERT INTO CDR (start_time, out_in, acd_code, call_type) VALUES (GETDATE(), 'Out', @b, 1);
            INSERT INTO CDR (start_time, out_in, acd_code, call_type) VALUES (DATEADD(dd, -1, GETDATE()), 'Out', @b, 1)", new SqlParameter("@a", acd), new SqlParameter("@b", acd + "9"));
        try
        {
            var rows = JArray.Parse((string)JObject.Parse(new Site().PostJson("Admin/LiveMonitoring.aspx/GetCDRData", "{\"CampaignIds\":[\"2\"]}"))["d"]);
            string Figures(string code) => string.Join(",", new[] { "Call_Offred", "Call_Ansd", "Call_Abnd", "CallDialed", "OutCall" }.Select(c => rows.Single(r => (string)r["ACD_Code"] == code)[c]));
            Assert.Equal("1,1,0,0,0", Figures(acd));
            Assert.Equal("1,0,1,1,1", Figures(acd + "9"));
        }
        finally
        {
            Site.Query("DELETE FROM CDR WHERE acd_code IN (@a, @b)", new SqlParameter("@a", acd), new SqlParameter("@b", acd + "9"));
            if (had.Rows.Count == 0) Site.Query("DELETE FROM Campaign_Master WHERE Campaign_Id = 2");
            else Site.Query("UPDATE Campaign_Master SET ACD_Code = @o WHERE Campaign_Id = 2", new SqlParameter("@o", had.Rows[0][0]));
        }
    }

    [Fact]
    public void AVisitorWhoIsNotSignedInIsSentToTheLoginMessage()
    {
        var site = new Site();
        site.Get("Admin/LiveMonitoring.aspx");
        Assert.EndsWith("/Admin/LoginMessage.aspx", site.Address.AbsolutePath);
    }

    [Fact]
    public void ANotificationToAllGoesToTheAgentsOfTheChosenCampaigns()
    {
        var ext = Random.Shared.Next(5480000, 5490000).ToString();
        Site.Query("INSERT INTO Admin_Extention_Master(Extention_No,Agent_Name,Campaign_Id) VALUES(@e,@a,@e)", new SqlParameter("@e", ext), new SqlParameter("@a", "note" + ext));
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.PostJson("Admin/LiveMonitoring.aspx/SendNotification", "{\"AgentName\":\"All\",\"notification\":\"Meeting at five\",\"CampaignIds\":[\"" + ext + "\"]}");
            Assert.Equal("Meeting at five", Site.Scalar("SELECT Admin_notification FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)));
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        }
    }
}
