using System.Data.SqlClient;
using Xunit;

// Admin/AgentStatusProcessWise.aspx: the signed-in agents of the campaigns picked on CampaignMonitoring.aspx, grouped by
// process; a row's pause button pauses that agent's extension.
public class Part525Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ListsTheAgentAndPausesIt()
    {
        var ext = "5" + new Random().Next(10000, 99999);
        var agent = "ag" + ext;
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE Process_Id = 1 AND User_Id = 1) INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (1, 1, 1);"
            + " INSERT INTO Admin_Extention_Master (Extention_No, Pid, Agent_Name, Campaign_Id, State, State_Time, Pause_Ext) VALUES (@e, 1, @a, 1, 'Idle', GETDATE(), 0)",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("CampaignMonitoring.aspx");
            site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
            site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Campaign_Name"] = "1", [P + "Report_Type$1"] = "Agent Status (Process Wise)", [P + "btnSubmit"] = "Submit" });
            Assert.Contains("window.open('AgentStatusProcessWise.aspx?Process=", site.Html);
            var html = site.Get("Admin/AgentStatusProcessWise.aspx");
            var row = System.Text.RegularExpressions.Regex.Match(html, "name=\"(GVAgent\\$ctl\\d+\\$btnPause)\"[^>]*>(?=(?:(?!<tr).)*" + agent + ")|" + agent + "(?:(?!</tr>).)*name=\"(GVAgent\\$ctl\\d+\\$btnPause)\"", System.Text.RegularExpressions.RegexOptions.Singleline);
            Assert.True(row.Success, html);
            // A browser posts the ticked column boxes (all but Logout) with the button.
            var form = Enumerable.Range(0, 18).ToDictionary(i => "GridViewColumns$" + i, i => "on");
            form[row.Groups[1].Success ? row.Groups[1].Value : row.Groups[2].Value] = "P";
            site.PostBack(form);
            Assert.True(Convert.ToBoolean(Site.Scalar("SELECT Pause_Ext FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext))));
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        }
    }
}
