using System.Data.SqlClient;
using Xunit;

// 587_part: Update/CampaignMapping.aspx, behind the admin password, builds one process's Campaign_<pid>_Mapping with its
// indexes and its IPCapture<pid> view on the timer's tick, then moves on to the next pid.
public class Part587Tests
{
    static string Run(int pid)
    {
        var site = new Site();
        site.Get("Update/CampaignMapping.aspx?Pid=" + pid);
        site.PostBack(new() { ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        return site.PostBack(new(), "Timer1");
    }

    [Fact]
    public void BuildsTheMappingTableOfAProcess()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P587_" + Random.Shared.Next(100000, 999999))));
        try
        {
            Assert.Contains("Process_" + pid + "_Master table does not Exists.", Run(pid));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @t", new SqlParameter("@t", "Campaign_" + pid + "_Mapping"))));
        }
        finally
        {
            // A process without its tables (and this old-style mapping table) would trouble the process master.
            Site.Query("DELETE FROM Process WHERE Pid = @p", new SqlParameter("@p", pid));
            Site.Query("IF OBJECT_ID('Campaign_" + pid + "_Mapping') IS NOT NULL DROP TABLE Campaign_" + pid + "_Mapping");
        }
    }

    [Fact]
    public void BuildsTheCaptureViewOfAProcessWithItsTables()
    {
        var pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P587v_" + Random.Shared.Next(100000, 999999));
        Assert.Contains("Campaign_" + pid + "_Mapping Already Exists.", Run(pid));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME = @t", new SqlParameter("@t", "IPCapture" + pid))));
    }

    [Fact]
    public void AWrongPasswordBuildsNothing()
    {
        var site = new Site();
        site.Get("Update/CampaignMapping.aspx?Pid=1");
        Assert.Contains("Invalid Password.Unable to update software.", site.PostBack(new() { ["Admin_Password"] = "wrong", ["btnConfirmOk"] = "OK" }));
    }

    [Fact]
    public void ConfirmingWithoutAPidAsksForOneAndEndsTheRun()
    {
        var site = new Site();
        site.Get("Update/CampaignMapping.aspx");
        Assert.Contains("Default Process Id required.", site.PostBack(new() { ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" }));
        site.Get("Update/CampaignMapping.aspx");
        Assert.Contains("btnConfirmOk", site.Get("Update/CampaignMapping.aspx"));
    }
}
