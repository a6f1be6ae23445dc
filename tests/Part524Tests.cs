using System.Data.SqlClient;
using Xunit;

// AfterSaveBelriRix.aspx: after a call is saved, process 1's latest log row and the customer's phone go to the
// partner's calling-data URL (BelriRixCallingDataUrl), whose answer the page writes.
[Collection("Outside")]
public class Part524Tests
{
    [Fact]
    public void LatestCallIsSentToThePartner()
    {
        Part011Tests.Process1Tables();
        var phone = "96" + DateTime.Now.Ticks % 100000000;
        int id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Agent_Name, CallType, Duration, Start_Time) VALUES (@m, 'old', 'Inbound', 1, GETDATE()); INSERT INTO Process_1_Log (Master_Id, Agent_Name, CallType, Duration, Start_Time) VALUES (@m, 'agent1', 'Outbound', 42.5, GETDATE())", new SqlParameter("@m", id));
        using var outside = new Outside("{\"ok\":1}");
        var html = new Site().Get("AfterSaveBelriRix.aspx?MasterId=" + id);
        Assert.StartsWith("{\"ok\":1}", html);
        var path = outside.Requests.Single().Path;
        Assert.StartsWith("/calling_data?datetime=", path);
        Assert.EndsWith("&agent_name=agent1&call_type=Outbound&duration=42.50&number=" + phone, path);
    }
}
