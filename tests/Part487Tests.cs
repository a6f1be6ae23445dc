using System.Text.RegularExpressions;
using Xunit;

// 487_part: SuperviorMonitor.aspx, the supervisor's view of the agents signed in to the campaigns chosen on
// CampaignMonitoring.aspx, from which an agent can be logged out.
public class Part487Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void ListsTheCampaignsAgentAndLogsHimOut()
    {
        Part011Tests.Process1Tables(); // with the admin's rights on process 1
        Site.Query(@"UPDATE Admin_Extention_Master SET Agent_Name = 'agent1', CRM_State = 'Idle', State_Time = GETDATE() WHERE Extention_No = '101'
            IF NOT EXISTS (SELECT 1 FROM Extention_ACD WHERE Extention_No = '101' AND Campaign_Id = 1) INSERT INTO Extention_ACD (Extention_No, Campaign_Id) VALUES ('101', 1)");
        var site = Part043Tests.SignedInAdmin();
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Campaign_Name"] = "1", [P + "Report_Type$15"] = "Supervisor Monitoring", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("window.open('SuperviorMonitor.aspx?Process=Process1'", site.Html);
        site.Get("SuperviorMonitor.aspx?Process=Process1");
        var logout = Regex.Match(site.Html, ">agent1</span>.*?name=\"(GVAgent\\$ctl\\d+\\$btnLogout)\"", RegexOptions.Singleline).Groups[1].Value;
        Assert.NotEqual("", logout);
        site.PostBack(new() { [logout] = "Logout" });
        Assert.Equal("AdminLogout", Site.Scalar("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '101'"));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Idle' WHERE Extention_No = '101'");
    }
}
