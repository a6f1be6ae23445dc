using System.Data.SqlClient;
using Xunit;

// SoldaTo/soldatoaftersave.aspx: after a save on an auto-save process, sends the call's last disposition to the
// customer's web service (SoldaToApiUrl, here Outside) and logs its reply in SoldaTo_Api_Log.
[Collection("Outside")]
public class Part279Tests
{
    [Fact]
    public void PushesTheLastDispositionAndLogsTheReply()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "S" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process SET auto_save = 1 WHERE Pid = @p", new SqlParameter("@p", pid));
        var master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, SAN_Unique_Id, SAN_Caller_Name) VALUES ('9808300279', 'APP279', 'C279'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Call_Again_Time) VALUES (1, @m, '2026-12-20 10:30:00')", new SqlParameter("@m", master));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, CallStatus, Agent_Name, Duration, Remarks) VALUES (@m, GETDATE(), 'Interested', 'agent1', 42, 'ok')", new SqlParameter("@m", master));
        using (var service = new Outside("done279"))
        {
            new Site().Get($"SoldaTo/soldatoaftersave.aspx?PID={pid}&masterId={master}");
            var sent = service.Requests.Single();
            Assert.StartsWith("/WebService.asmx/insertresponse?appid=APP279&id=C279&status=Interested&followupdate=", sent.Path);
            Assert.Contains("&folowuptime=10:30:00&remarks=ok&userid=agent1&callduration=42", sent.Path);
        }
        Assert.Equal("agent1", Site.Scalar("SELECT AgentName FROM SoldaTo_Api_Log WHERE Request = @r", new SqlParameter("@r", "MasterId :" + master + " done279")));
    }

    // Not auto-saved, dial-randomly process: a call transferred to the team leader is sent with its callback time.
    [Fact]
    public void TransferToTeamLeaderSendsTheCallStatus()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "S" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process SET auto_save = 0, Dial_Randomly = 1 WHERE Pid = @p", new SqlParameter("@p", pid));
        var master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('9808301279', 'Uma'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Call_Again_Time) VALUES (1, @m, '2026-12-21 11:00:00')", new SqlParameter("@m", master));
        var log = Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, CallStatus, Agent_Name) VALUES (@m, GETDATE(), 'Transfer To Team Leader', 'agent1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master));
        using var service = new Outside("ok");
        new Site().Get($"SoldaTo/soldatoaftersave.aspx?PID={pid}&masterId={master}");
        var sent = service.Requests.Single();
        Assert.StartsWith($"/WebService.asmx/insertcallstatus?logid={log}&userName=agent1&phoneNo=9808301279&callStatus=Transfer%20To%20Team%20Leader&callbackTime=", sent.Path);
        Assert.Contains($"11:00:00&PID={pid}&customerName=Uma&Remarks=", sent.Path);
    }
}
