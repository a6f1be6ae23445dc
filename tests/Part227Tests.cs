using System.Data.SqlClient;
using Xunit;

// 227_part: Admin/CampaignDashBoard.aspx, a campaign's month: its dispositions (pie), its agents' states, its calls by
// hour and the ACD totals (getACDReport) of the calls that came in on its ACD code.
public class Part227Tests
{
    [Fact]
    public void TheCampaignsMonthIsShown()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        int acd = Random.Shared.Next(100000, 400000);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, Acd_Code) VALUES ('C227', @p, 1, @a); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid), new SqlParameter("@a", acd)));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Disposition, Last_Call_Time) VALUES (@c, 1, 'Interested', GETDATE())", new SqlParameter("@c", cid));
        Site.Query(@"INSERT INTO CDR (start_time, acd_time, agent_time, end_time, out_in, acd_code, agent_name) VALUES (GETDATE(), DATEADD(ss, 5, GETDATE()), DATEADD(ss, 15, GETDATE()), DATEADD(ss, 75, GETDATE()), 'In', @a, 'agent1')
            INSERT INTO CDR (start_time, acd_time, out_in, acd_code) VALUES (GETDATE(), DATEADD(ss, 5, GETDATE()), 'In', @a)", new SqlParameter("@a", acd));

        var html = new Site().Get($"Admin/CampaignDashBoard.aspx?CampaignId={cid}&ProcessId={pid}");
        Assert.Contains("Interested (1)", html);
        Assert.Contains("<span id=\"lblCallOffered\">2</span>", html);
        Assert.Contains("<span id=\"lblCallAnswered\">1</span>", html);
        Assert.Contains("<span id=\"lblCallAbandan\">1</span>", html);
        Assert.Contains("<span id=\"lblAvgrageTalkTime\">00:01:00</span>", html);
    }
}
