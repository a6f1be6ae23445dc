using Xunit;

// Qa/PlayRecording.aspx: lists the recordings of a call (by the process's QA recording rule) for the QA auditor.
public class Part166Tests
{
    [Fact]
    public void TheCallsRecordingsAreListed()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        var uid = pid + "20261201-0001";
        int mid = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9811133333'); SELECT SCOPE_IDENTITY()"));
        int log = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, CRM_Unique_Id) VALUES ({mid}, 'agent1', '{uid}'); SELECT SCOPE_IDENTITY()"));
        int other = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, CRM_Unique_Id) VALUES ({mid}, 'agent1', '{uid}9'); SELECT SCOPE_IDENTITY()"));
        Assert.Contains("You Don't have Recording", new Site().Get($"Qa/PlayRecording.aspx?Log_id={log}&pid={pid}&type=1&Agent=agent1"));
        Site.Query($"INSERT INTO Process_{pid}_SubLog (crm_unique_id, rec_file, PBX_IP) VALUES ('{uid}', '/var/rec/first-call.wav', '127.0.0.1'), ('{uid}9', '/var/rec/second-call.wav', '127.0.0.1')");

        var html = new Site().Get($"Qa/PlayRecording.aspx?Log_id={log}&pid={pid}&type=1&Agent=agent1");
        Assert.Contains("first-call.wav", html);
        Assert.DoesNotContain("second-call.wav", html);
        Assert.Contains("second-call.wav", new Site().Get($"Qa/PlayRecording.aspx?Log_id={other}&pid={pid}&type=3&Agent=agent1"));
    }
}
