using System.Data.SqlClient;
using Xunit;

// 358_part: SeltaVikGroup/SeltaVikGroup.aspx, which signs in to the CRM (SeltaVikTokenUrl) and posts the customer's
// newest call as a call log (SeltaVikCallLogUrl), both here Outside, and shows what the CRM made of it.
[Collection("Outside")]
public class Part358Tests
{
    [Fact]
    public void PostsTheNewestCallWithTheToken()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]); // a process of its own: process 1's tables take other tests' columns
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Merchant_ID varchar(50)");
        var master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Merchant_ID) VALUES ('9803580358', 'M358'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, Agent_Name, CallType, CallStatus, Duration) VALUES (@m, '2026-01-01 09:00:00', 'old one', 'dialed', 'Busy', 5);"
            + $" INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, Agent_Name, CallType, CallStatus, Duration, Remarks) VALUES (@m, '2026-01-02 10:00:00', 'Ravi Kumar', 'Received', 'Sale', 61, 'paid')", new SqlParameter("@m", master));
        using var crm = new Outside("{\"access_token\":\"tok358\",\"status\":\"Success\",\"message\":\"{\\\"Id\\\":\\\"a358\\\",\\\"Name\\\":\\\"CL-358\\\",\\\"Username\\\":\\\"RaviKumar\\\"}\"}");
        var page = new Site().Get($"SeltaVikGroup/SeltaVikGroup.aspx?Pid={pid}&Master_Id={master}&RecFileName=r358.wav");
        Assert.Contains("Status :Success", page);
        Assert.Contains("ID :a358", page);
        Assert.Equal(2, crm.Requests.Count);
        var log = crm.Requests[1];
        Assert.Equal("OAuth tok358", log.Headers["Authorization"]);
        Assert.Contains("\"UserName\":\"RaviKumar\"", log.Body);
        Assert.Contains("\"Type\":\"Inbound\"", log.Body);
        Assert.Contains("\"StartTime\":\"2026-01-02 10:00:00\"", log.Body);
        Assert.Contains("\"MerchantName\":\"M358\"", log.Body);
        Assert.Contains("\"AudioFile\":\"r358.wav\"", log.Body);
    }

    [Fact]
    public void AMasterIdIsRequired()
    {
        Assert.Contains("Master Id Required !!", new Site().Get("SeltaVikGroup/SeltaVikGroup.aspx?Pid=1"));
    }
}
