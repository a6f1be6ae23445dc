using System.Data.SqlClient;
using Xunit;

// 157_part: BelrimexAftersave.aspx sends a record's last call result and its recording to the customer's CRM.
[Collection("Outside")]
public class Part157Tests
{
    [Fact]
    public void TheLastCallIsSentToTheCrm()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        string uid = Guid.NewGuid().ToString("N")[..12];
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('9876543210', 'Ravi'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, CallStatus, Agent_Name, CRM_Unique_Id, Start_Time) VALUES (@m, 'Interested', 'agent1', @u, GETDATE())", new SqlParameter("@m", master), new SqlParameter("@u", uid));
        Site.Query("INSERT INTO CDR (cCrm_Unique_Id, DURN, Rec_File, Start_Time) VALUES (@u, 42, 'rec1.wav', GETDATE())", new SqlParameter("@u", uid));
        using var crm = new Outside("OK");
        var html = new Site().Get($"BelrimexAftersave.aspx?PId={pid}&MasterId={master}");
        var sent = Assert.Single(crm.Requests);
        Assert.Equal($"/crm/get.php?callResult=SUCCESS&dispositioncode=Interested&uniquecode={uid}&agentId=agent1&callduration=42.00&callrecordingurl=rec1.wav", sent.Path);
        Assert.Contains(" Resp:OK", html);
    }
}
