using System.Data.SqlClient;
using Xunit;

// Evladex/Taltatra/dolphinapi.aspx: signs in at the insurer (TaltatraDolphinTokenUrl), asks its proposal tracker
// (TaltatraDolphinApiUrl) about a phone number with an AES-encrypted payload, and logs both calls.
[Collection("Outside")]
public class Part388Tests
{
    [Fact]
    public void ProposalIsAskedForWithTheTokenAndLogged()
    {
        var proposal = "P" + Guid.NewGuid().ToString("N")[..8];
        // The stand-in answers both calls alike: a token, and so no encrypted payload for the tracker's answer.
        using var insurer = new Outside("{\"response\":{\"payload\":{\"accessToken\":\"tok1\"}}}");

        var reply = new Site().Get($"Evladex/Taltatra/dolphinapi.aspx?PhoneNo=9800012345&proposalNumber={proposal}");

        Assert.Equal("{\"status\":\"SANfailed\",\"data\":{\"errorMsg\":\"Error in Dolphin API\"}}", reply);
        Assert.Equal(2, insurer.Requests.Count);
        Assert.Equal("/is/security/oauth/token", insurer.Requests[0].Path);
        var ask = insurer.Requests[1];
        Assert.Equal("Bearer tok1", ask.Headers["Authorization"]);
        var sealedPayload = System.Text.Json.JsonDocument.Parse(ask.Body).RootElement.GetProperty("request").GetProperty("payload").GetString();
        var key = new byte[16];
        System.Text.Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY", 0, 16, key, 0);
        using var aes = System.Security.Cryptography.Aes.Create();
        aes.Key = key; aes.IV = key;
        var plain = System.Text.Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(sealedPayload), key));
        Assert.Contains($"\"proposalNumber\":\"{proposal}\",\"phoneNumber\":\"9800012345\"", plain);
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Taltatra_dolphin_API_LOG WHERE proposalNumber = @p", new SqlParameter("@p", proposal))));
    }
}
