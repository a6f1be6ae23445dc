using System.Data.SqlClient;
using Xunit;

// 584_part: AfterSaveGalsalix.aspx sends a saved record's call (process 1) to the CRM's telephony agent pop-up API.
[Collection("Outside")]
public class Part584Tests
{
    [Fact]
    public void SendsTheCallToTheCrm()
    {
        Part011Tests.Process1Tables();
        var unique = "U584" + Random.Shared.Next(100000, 999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", "93" + Random.Shared.Next(10000000, 99999999))));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, Call_Connected, Unique_Id, Duration, Agent_Name, CallType) VALUES (@m, '2026-12-01 10:20:30', 1, @u, 42, 'agent1', 'Outbound')",
            new SqlParameter("@m", master), new SqlParameter("@u", unique));
        using var crm = new Outside("{\"Status\":\"Success\"}");
        var html = new Site().Get("AfterSaveGalsalix.aspx?MasterId=" + master);
        Assert.StartsWith("{\"Status\":\"Success\"}", html);
        var sent = crm.Requests.Single();
        Assert.Equal("/1/api/Telephony/AgentPopup/YOUR_API_KEY", sent.Path);
        foreach (var part in new[] { "\"Status\":\"Answered\"", "\"Direction\":\"Outbound\"", "\"CallSessionId\":\"" + unique + "\"", "\"StartTime\":\"2026-12-01 10:20:30\"", "\"AgentName\":\"agent1\"" })
            Assert.Contains(part, sent.Body);
    }

    [Fact]
    public void ARecordWithoutACallIsAnError()
    {
        Part011Tests.Process1Tables();
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", "93" + Random.Shared.Next(10000000, 99999999))));
        Assert.StartsWith("Error:", new Site().Get("AfterSaveGalsalix.aspx?MasterId=" + master));
    }
}
