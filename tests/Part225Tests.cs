using System.Data.SqlClient;
using Xunit;

// 225_part: Lorsanex/BrocodeApi.aspx, posts a call's disposition (the process's master and log row) to the broker's
// API (BrocodeApiUrl, here Outside) with basic authentication, and shows what it sent and the answer.
[Collection("Outside")]
public class Part225Tests
{
    [Fact]
    public void TheDispositionIsPosted()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD RGIC_Lead_Id varchar(100), auto_e_no varchar(100), Policy_Number varchar(100)");
        var master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, RGIC_Lead_Id, auto_e_no) VALUES ('9808322500', 'R225', 'AE9'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, CallStatus, SAN_Sub_Disposition, Remarks) VALUES (@m, GETDATE(), 'Interested', 'Hot', 'call me'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        Site.Query("INSERT INTO CallStatus (Pid, Call_Status) VALUES (@p, 'Interested')", new SqlParameter("@p", pid));

        using var broker = new Outside("{\"status\":\"ok\"}");
        var html = new Site().Get($"Lorsanex/BrocodeApi.aspx?LogId={log}&PID={pid}");
        var sent = broker.Requests.Single();
        Assert.Equal("/BroCode/rest/CallDisposition/DispositionData", sent.Path);
        Assert.StartsWith("{\"client_Lead_Id\":\"R225\",\"disposition\":\"Interested\",\"sub_Disposition\":\"Hot\",\"ae_Code\":\"AE9\",\"disposition_Remarks\":\"call me\",\"policyNumber\":\"\"", sent.Body);
        Assert.StartsWith("Basic ", sent.Headers["Authorization"]);
        Assert.EndsWith("{\"status\":\"ok\"}", html);
    }
}
