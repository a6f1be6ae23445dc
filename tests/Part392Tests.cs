using System.Data.SqlClient;
using Xunit;

// 392_part: CRMStatus.aspx, opened from CampaignMonitoring.aspx: the count of agents in each CRM state of the chosen campaigns.
public class Part392Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ShowsTheStatesOfTheChosenCampaignsAgents()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, Type, Dial_Mode, ACD_Code) VALUES (@n, @p, 1, 'Outbound', 'Progressive', 392); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        var ext = (39200 + DateTime.Now.Ticks % 300).ToString();
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Extention_ACD WHERE Extention_No = @e;"
            + " INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State, State) VALUES (@e, 'agent392', 'Idle', 'Idle');"
            + " INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES (@e, @c, '392')", new SqlParameter("@e", ext), new SqlParameter("@c", campaign));

        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = campaign, [P + "Report_Type$2"] = "Agent Status", [P + "btnSubmit"] = "Submit" });
        var html = site.Get("CRMStatus.aspx?Process=" + name);
        Assert.Contains($"{name} - C{name}(392)", html);
        Assert.Contains("<td>Idle</td><td>1</td>", html);
        Assert.Contains("100%", html);
    }
}
