using System.Data.SqlClient;
using Xunit;

// 312_part: lead_squared_api.aspx, the CRM's call popup and, with AfterSave, its call-complete post.
[Collection("Outside")]
public class Part312Tests
{
    [Fact]
    public void AfterSavePostsTheCompletedCall()
    {
        Part011Tests.Process1Tables("", "did_no");
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float, rec_file");
        var crm = Guid.NewGuid().ToString("N");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9831200312'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, End_Time, CallType, Call_Connected, Crm_unique_Id, did_no, Agent_Name) VALUES (@m, '2026-01-05 10:00:00', '2026-01-05 10:02:05', 'Manual', 1, @c, '1800312', 'agent1');" +
            "INSERT INTO Process_1_SubLog (Crm_Unique_Id, rec_file) VALUES (@c, 'r312.wav')", new SqlParameter("@m", master), new SqlParameter("@c", crm));
        using var crmApi = new Outside("{\"Status\":\"Success\"}");
        var html = new Site().Get($"lead_squared_api.aspx?MasterId={master}&AfterSave=1&logId={master}");
        Assert.StartsWith("{\"Status\":\"Success\"}", html);
        var sent = crmApi.Requests.Single();
        Assert.Equal("/leadsquared/LogCallComplete", sent.Path);
        Assert.Contains("\"DestinationNumber\":\"9831200312\",\"DisplayNumber\":\"1800312\"", sent.Body);
        Assert.Contains("\"CallDuration\":\"125\",\"Status\":\"Answered\"", sent.Body);
        Assert.Contains("\"ResourceURL\":\"http://203.0.113.10/monitor/r312.wav\",\"Direction\":\"Outbound\"", sent.Body);
    }

    [Fact]
    public void AfterSaveSendsTheCallsOwnSessionId()
    {
        Part011Tests.Process1Tables("", "did_no");
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float, rec_file");
        var crm = Guid.NewGuid().ToString("N");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9831200312'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, End_Time, CallType, Call_Connected, Crm_unique_Id, Agent_Name) VALUES (@m, GETDATE(), GETDATE(), 'Received', 1, @c, 'agent1')",
            new SqlParameter("@m", master), new SqlParameter("@c", crm));
        using var crmApi = new Outside("{\"Status\":\"Success\"}");
        new Site().Get($"lead_squared_api.aspx?MasterId={master}&AfterSave=1&logId={master}");
        Assert.Contains($"\"CallSessionId\":\"{crm}\"", crmApi.Requests.Single().Body);
    }

    [Fact]
    public void WithoutAMasterIdNothingIsSent()
    {
        using var crmApi = new Outside("{}");
        Assert.StartsWith("MasterId Required", new Site().Get("lead_squared_api.aspx"));
        Assert.Empty(crmApi.Requests);
    }
}
