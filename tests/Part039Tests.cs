using System.Data.SqlClient;
using Xunit;

// 039_part: leadmanagement.aspx, how many leads each agent of a campaign gets (Lead_Management).
public class Part039Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void SavesEachAgentsLeadCountAndWantsAProcess()
    {
        var name = "P039" + Guid.NewGuid().ToString("N")[..6];
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name, Process_Status) VALUES (@n, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        var cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name), new SqlParameter("@p", pid)));
        Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 0);" +
            " INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Pid, Disable) VALUES (@a1, 'x', @p, 0), (@a2, 'x', @p, 0);" +
            " INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES (@a1, @c), (@a2, @c)",
            new SqlParameter("@p", pid), new SqlParameter("@c", cid), new SqlParameter("@a1", name + "a"), new SqlParameter("@a2", name + "b"));

        var site = Part043Tests.SignedInAdmin();
        site.Get("leadmanagement.aspx");
        site.PostBack(new() { [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Please Select Process Name !!", site.Html);
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = cid.ToString(), [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("title=\"" + name + "b\"", site.Html);
        var rows = System.Text.RegularExpressions.Regex.Matches(site.Html, "name=\"(" + System.Text.RegularExpressions.Regex.Escape(P) + "gvAgent\\$ctl0\\d\\$No_Of_Lead)\"[^>]*title=\"([^\"]*)\"");
        var form = new Dictionary<string, string> { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = cid.ToString(), [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" };
        foreach (System.Text.RegularExpressions.Match m in rows) form[m.Groups[1].Value] = m.Groups[2].Value.EndsWith("a") ? "5" : "7";
        site.PostBack(form);
        Assert.Contains("Record Saved.", site.Html);
        var saved = Site.Query("SELECT Agent_Name, No_Of_Lead FROM Lead_Management WHERE Pid = @p AND Campaign_Id = @c ORDER BY Agent_Name", new SqlParameter("@p", pid), new SqlParameter("@c", cid));
        Assert.Equal(name + "a:5," + name + "b:7", string.Join(",", saved.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + r[1])));
    }
}
