using System.Data.SqlClient;
using Xunit;

// 352_part: Evladex/Choice_Process/choiceaftersave.aspx, the after-save hook that takes a token from the CRM's sign-in
// (ChoiceTokenUrl) and sends the call's times and callback to its phone-call activity (ChoiceDataUrl), here Outside.
[Collection("Outside")]
public class Part352Tests
{
    [Fact]
    public void SendsTheCallToTheCrmWithTheToken()
    {
        Part011Tests.Process1Tables();
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9803520352'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, End_Time, Duration, Crm_unique_Id) VALUES (@m, '2026-01-02 10:00:00', '2026-01-02 10:01:30', 90, 'rec352'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        using var crm = new Outside("{\"access_token\":\"tok352\"}");
        new Site().Get("Evladex/Choice_Process/choiceaftersave.aspx?LogId=" + log);
        Assert.Equal(2, crm.Requests.Count);
        Assert.Contains("grant_type=client_credentials", crm.Requests[0].Body);
        var patch = crm.Requests[1];
        Assert.Equal("PATCH", patch.Method);
        Assert.Contains("ey_salesphonecalls(274f2e70-1179-ec11-8943-000d3af0fe51)", Uri.UnescapeDataString(patch.Path));
        Assert.Equal("Bearer tok352", patch.Headers["Authorization"]);
        Assert.Contains("\"actualend\":\"2026-01-02T10:01:30z\"", patch.Body);
        Assert.Contains("\"iscallback\":\"false\"", patch.Body);
        Assert.Contains("\"crm_unique_id\":\"rec352\"", patch.Body);
    }
}
