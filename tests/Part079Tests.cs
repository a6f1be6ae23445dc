using System.Data.SqlClient;
using Xunit;

// 079_part: TalriTo/GetUpdateLead1.aspx takes a token from the partner (TalriToAuthUrl) and sends the lead's urls, built
// from the query string's fields and the signed-in agent, to the partner's send-urls API (TalriToApiUrl). Agent sign-in
// stops at the expired licence, so what runs here is what comes before it: the token, and the log of the send that
// wants an agent.
[Collection("Outside")]
public class Part079Tests
{
    [Fact]
    public void TakesATokenAndLogsTheSendThatWantsAnAgent()
    {
        Part583Tests.Process35Tables();
        var phone = "93" + Random.Shared.Next(10000000, 99999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_35_Master (Phone_No, product) VALUES (@p, 'term'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        using var partner = new Outside("{\"access_token\":\"T079\",\"status\":\"ok\"}");
        new Site().Get($"TalriTo/GetUpdateLead1.aspx?MasterId={master}&Phone_No={phone}&email=a@x.in&alt_email_1=&alt_mobile_1=&Url=http://q/1&product=term&process=sales");
        Assert.StartsWith("/apis/auth/talrito/token/?grant_type=client_credentials", partner.Requests[0].Path);
        Assert.DoesNotContain(partner.Requests, r => r.Path == "/apis/outsourced/send-urls/teldatec/" && r.Body != "");
        Assert.Equal("Object reference not set to an instance of an object", Site.Scalar("SELECT Response FROM TalriTo_Log WHERE Phone_No = @p AND RequestFor = 'update-lead-data'", new SqlParameter("@p", phone)));
        Assert.Equal("", new Site().Get("TalriTo/GetUpdateLead1.aspx?Phone_No=" + phone));
    }
}
