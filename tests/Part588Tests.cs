using System.Data.SqlClient;
using Xunit;

// 588_part: TalriTo/GetUpdateLead.aspx takes a token from the partner, posts the lead's last disposition in process 35
// to the partner's dispose-lead API and logs the answer.
[Collection("Outside")]
public class Part588Tests
{
    [Fact]
    public void PostsTheDispositionWithTheToken()
    {
        Part583Tests.Process35Tables();
        var phone = "94" + Random.Shared.Next(10000000, 99999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_35_Master (Phone_No, product, equote_number, Agent_Name) VALUES (@p, 'term', 'Q588', 'a@x.in'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_35_Log (Master_Id, Start_Time, CallStatus, SAN_Sub_Disposition) VALUES (@m, GETDATE(), 'Interested', 'Hot')", new SqlParameter("@m", master));
        using var partner = new Outside("{\"access_token\":\"T588\",\"status\":\"ok\"}");
        new Site().Get("TalriTo/GetUpdateLead.aspx?MasterId=" + master);
        var sent = partner.Requests.Single(r => r.Path == "/apis/outsourced/dispose-lead/vendor/");
        Assert.Equal("Bearer T588", sent.Headers["Authorization"]);
        foreach (var part in new[] { "\"mobile\":\"" + phone + "\"", "\"disposition\":\"Interested\"", "\"sub_disposition\":\"Hot\"", "\"equote_number\":\"Q588\"", "\"process\":\"sales\"" })
            Assert.Contains(part, sent.Body);
        Assert.Equal("{\"access_token\":\"T588\",\"status\":\"ok\"}", Site.Scalar("SELECT Response FROM TalriTo_Log WHERE Phone_No = @p AND RequestFor = 'dispose-lead'", new SqlParameter("@p", phone)));
    }
}
