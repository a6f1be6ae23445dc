using System.Data.SqlClient;
using Xunit;

// 356_part: CRMStatusPieChart.aspx, opened from CampaignMonitoring.aspx: a chart per chosen campaign of its agents'
// CRM states (an agent in another ACD counts as Idle).
public class Part356Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ChartsTheStatesOfTheCampaignsAgents()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, ACD_Code) VALUES (@n, @p, 1, 5); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN ('98561','98562','98563'); DELETE FROM Extention_ACD WHERE Extention_No IN ('98561','98562','98563');"
            + " INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State, ACD_Code_Ext) VALUES ('98561', 'a1', 'Break', 5), ('98562', 'a2', 'Break', 5), ('98563', 'a3', 'Break', 7);"
            + " INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES ('98561', @c, 5), ('98562', @c, 5), ('98563', @c, 5)", new SqlParameter("@c", campaign));
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Report_Type$0"] = "Agent Status (Campaign Wise)" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = campaign, [P + "Report_Type$8"] = "CRM Status (Pie Chart)", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("window.open('CRMStatusPieChart.aspx", site.Html);
        site.Get("CRMStatusPieChart.aspx?Process=" + name);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN ('98561','98562','98563'); DELETE FROM Extention_ACD WHERE Extention_No IN ('98561','98562','98563')");
        Assert.Contains("<caption>C" + name + "</caption>", site.Html);
        Assert.Matches("<td>Break</td><td[^>]*>.*?YellowGreen\"></span> 66.67 %</td>", site.Html);
        Assert.Matches("<td>Idle</td><td[^>]*>.*?ForestGreen\"></span> 33.33 %</td>", site.Html);
    }
}
