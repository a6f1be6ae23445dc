using System.Data.SqlClient;
using Xunit;

// SOLNORIADashboard.aspx: the supervisor dashboard: processes the user may see, their campaigns, and the page
// methods that act on agents (pause).
public class Part020Tests
{
    static Site Admin()
    {
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1").Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process) VALUES(1,1,'True')");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("SOLNORIADashboard.aspx");
        return site;
    }

    [Fact]
    public void ChoosingAProcessListsItsCampaigns()
    {
        var site = Admin();
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["Process_Name"] = "1" }, "Process_Name");
        Assert.Contains("<option selected=\"selected\" value=\"1\">Campaign1</option>", site.Html);
    }

    [Fact]
    public void PauseExtentionPausesTheAgentsExtension()
    {
        var ext = new Random().Next(5000, 9999).ToString();
        Site.Query("INSERT INTO Admin_Extention_Master(Extention_No,Agent_Name,Pause_Ext) VALUES(@e,@a,0)", new SqlParameter("@e", ext), new SqlParameter("@a", "pause" + ext));
        Assert.Equal("{\"d\":\"U\"}", Admin().PostJson("SOLNORIADashboard.aspx/PauseExtention", "{\"AgentName\":\"pause" + ext + "\",\"sPause\":\"P\"}"));
        var paused = Site.Scalar("SELECT Pause_Ext FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Assert.Equal(true, paused);
    }
}
