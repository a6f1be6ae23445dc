using System.Data.SqlClient;
using Xunit;

// 326_part: CampaignMonitoring.aspx, where a supervisor picks processes, campaigns and monitors to open.
public class Part326Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SubmitOpensTheChosenMonitorForTheCampaign()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Report_Type$0"] = "Agent Status (Campaign Wise)" }, P + "Process_Name");
        Assert.Contains($"<option value=\"{campaign}\">C{name}</option>", site.Html);
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = campaign, [P + "Report_Type$2"] = "Agent Status", [P + "btnSubmit"] = "Submit" });
        Assert.Contains($"window.open('AgentStatus.aspx?Process={name}','AgentStatus{campaign}'", site.Html);
    }

    [Fact]
    public void AProcessNameWithAnApostropheOpensItsMonitor()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        Site.Query("UPDATE Process SET Process_Name = @n WHERE Pid = @p", new SqlParameter("@n", name + "'s"), new SqlParameter("@p", pid));
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        try
        {
            site.Get("CampaignMonitoring.aspx");
            site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Report_Type$0"] = "Agent Status (Campaign Wise)" }, P + "Process_Name");
            site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = campaign, [P + "Report_Type$2"] = "Agent Status", [P + "btnSubmit"] = "Submit" });
            Assert.Contains($"window.open('AgentStatus.aspx?Process={name}%27s','AgentStatus{campaign}'", site.Html);
        }
        finally
        {
            Site.Query("UPDATE Process SET Process_Name = @n WHERE Pid = @p", new SqlParameter("@n", name), new SqlParameter("@p", pid)); // other pages' tests list every process
        }
    }

    [Fact]
    public void AMonitorOfACampaignNeedsACampaign()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Report_Type$0"] = "Agent Status (Campaign Wise)", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("One or more campaign name required.", site.Html);
    }
}
