using System.Data.SqlClient;
using Xunit;

// 284_part: Admin/TestAgentStatus.aspx, the live list of the signed-in agents of the session's campaigns, which the
// campaign monitor (CampaignMonitoring.aspx) puts in the session.
public class Part284Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void WithoutACampaignThePageCloses()
    {
        Assert.Contains("this.close();", new Site().Get("Admin/TestAgentStatus.aspx"));
    }

    // An admin who chose the campaign on the campaign monitor, with an idle agent and one on an incoming call in it
    // (extensions ext1, ext2; the first has its softphone's computer, the second none).
    internal static Site MonitoringCampaignWithAgents(string ext1, string ext2)
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN (@e1, @e2); DELETE FROM Extention_ACD WHERE Extention_No IN (@e1, @e2);"
            + "INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, Campaign_Id, CRM_State, State, State_Time, Computer_Name) VALUES (@e1, 'ag' + @e1, @c, 'IDLE', 'Idle', GETDATE(), 'pc' + @e1), (@e2, 'ag' + @e2, @c, 'Busy', 'INCOMING', GETDATE(), '');"
            + "INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES (@e1, @c, 'A' + @e1), (@e2, @c, 'A' + @e1)",
            new SqlParameter("@e1", ext1), new SqlParameter("@e2", ext2), new SqlParameter("@c", campaign));
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = campaign, [P + "Report_Type$12"] = "ACD Status", [P + "btnSubmit"] = "Submit" });
        return site;
    }

    internal static void SignOut(string ext1, string ext2) =>
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN (@e1, @e2); DELETE FROM Extention_ACD WHERE Extention_No IN (@e1, @e2)", new SqlParameter("@e1", ext1), new SqlParameter("@e2", ext2));

    [Fact]
    public void ListsTheAgentsNumberedWithTheirSoftphoneState()
    {
        var site = MonitoringCampaignWithAgents("28401", "28402");
        site.Get("Admin/TestAgentStatus.aspx");
        SignOut("28401", "28402");
        Assert.Matches("id=\"GVAgent_ctl02_Label1\">1</span></td><td style=\"background-color:White;\"><span id=\"GVAgent_ctl02_lblXlite\" style=\"color:Green;\"></span></td><td>T[0-9a-f]+</td><td>ag28401</td>", site.Html);
        Assert.Matches("id=\"GVAgent_ctl03_Label1\">2</span></td><td style=\"background-color:White;\"><span id=\"GVAgent_ctl03_lblXlite\" style=\"color:Red;\"></span></td><td>T[0-9a-f]+</td><td>ag28402</td>", site.Html);
    }
}
