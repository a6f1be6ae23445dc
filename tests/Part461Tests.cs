using System.Data.SqlClient;
using Xunit;

// 461_part: PBXStatus.aspx: the queue chart of the campaigns that the monitoring screen left in the session.
public class Part461Tests
{
    [Fact]
    public void ChartsTheQueuedCallsOfTheSessionsCampaigns()
    {
        var acd = "Q" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Site.Query("INSERT INTO Trunk_Status (Trunk_No, ACD_Code, Campaign_Id, queue) VALUES ('SIP/461', @a, 1, 1)", new SqlParameter("@a", acd));
        try
        {
            var site = Part457Tests.Submitted();
            var html = site.Get("PBXStatus.aspx?Process=Process1");
            Assert.Contains("Process1 : Queue Status", html);
            Assert.Contains("<th>Campaign</th><th title=\"\">queue</th></tr><tr><td>Campaign1</td>", html);
            Assert.Contains("id=\"lblMessage\"></span>", html);
        }
        finally { Site.Query("DELETE FROM Trunk_Status WHERE ACD_Code = @a", new SqlParameter("@a", acd)); }
    }
}
