using System.Data.SqlClient;
using Xunit;

// 048_part: brisalioaftersavecdr.aspx, the after-save hook that posts a process 2 call's CDR (by LogId) to the broker's
// IVR log (BrisalioIvrLogUrl) and logs the request and the answer in Brisalio_log.
[Collection("Outside")]
public class Part048Tests
{
    [Fact]
    public void TheCallsRecordIsPostedAndLogged()
    {
        Part092Tests.Process2Tables("ClientCode varchar(20)", "Hangup_Cause varchar(50)", "Last_Call_Time datetime");
        string client = "B" + Random.Shared.Next(100000, 999999);
        var master = Site.Scalar("INSERT INTO Process_2_Master (Phone_No, ClientCode) VALUES ('9800004801', @c); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", client));
        var srNo = Site.Scalar("INSERT INTO Campaign_2_Mapping (Campaign_Id, Customer_Id, Dialed, Last_Call_Time) VALUES (1, @m, 1, '2026-12-01 14:00:05'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master));
        var logId = Site.Scalar("INSERT INTO Process_2_Log (Master_Id, SrNo, Phone_No, Start_Time, Hangup_Cause) VALUES (@m, @s, '9800004801', '2026-12-01 14:01:00', 'NO ANSWER'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master), new SqlParameter("@s", srNo));

        using var api = new Outside("{\"status\":\"logged\"}");
        var html = new Site().Get("brisalioaftersavecdr.aspx?LogId=" + logId);
        Assert.Equal("{\"status\":\"logged\"}", html);
        var (method, path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("/posttrade/ivrlog", path);
        Assert.Contains("\"auth-key\"", headers["request-info"]);
        Assert.Contains("\"ClientCode\":\"" + client + "\",\"ClientNumber\":\"9800004801\",\"SourceChannel\":\"IVRBlaster\"", body);
        Assert.Contains("\"CallReason\":\"NO ANSWER\"", body);
        Assert.Contains("\"CallEndDateTime\":\"2026-12-01 14:01:00\"", body);
        Assert.Equal("", new Site().Get("brisalioaftersavecdr.aspx?Logid_missing=1"));
        Assert.Single(api.Requests);
        Assert.Equal("{\"status\":\"logged\"}", Site.Scalar("SELECT response FROM Brisalio_log WHERE Request LIKE @c", new SqlParameter("@c", "%" + client + "%")));
    }
}
