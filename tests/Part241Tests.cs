using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 241_part: Evladex/sbicpppolicycreation.aspx (Evladex_sbicpppolicycreation): builds the insurer's policy request from a
// lead, has it encrypted by the encryption service, posts it to the insurer's gateway, has the answer decrypted and logs
// both (SbicEncDecUrl and SbicInsuranceSRUrl, here the Outside listener).
[Collection("Outside")]
public class Part241Tests
{
    [Fact]
    public void TheLeadsPolicyRequestIsEncryptedSentAndLogged()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD URFNumber varchar(30), ProductName varchar(50), PremiumAmount varchar(20), EMIFlag varchar(5), Tenure varchar(5), PBlockConsent varchar(5)");
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, URFNumber, ProductName, PremiumAmount, EMIFlag, Tenure, PBlockConsent) VALUES ('9800000241', 'URF241', 'Card Protect', '999', 'N', '12', 'Y'); SELECT SCOPE_IDENTITY()"));

        var reply = "{\"checksum\":\"C241\",\"data\":\"ENC241\",\"EncryptedContent\":\"ENC241\"}";
        using var outside = new Outside(reply);
        new Site().Get($"Evladex/sbicpppolicycreation.aspx?MasterId={master}&PID={pid}");

        Assert.Equal(new[] { "/EncryptAndDecrypt/api/encrypt", "/REST/ManageInsurance/01/CreateInsuranceSR", "/EncryptAndDecrypt/api/dcrypt" }, outside.Requests.Select(r => r.Path.Split('?')[0]));
        Assert.Contains("URF241", Uri.UnescapeDataString(outside.Requests[0].Path));
        var sent = JObject.Parse(outside.Requests[1].Body);
        Assert.Equal(("C241", "ENC241", "20"), ((string)sent["checkSum"], (string)sent["encryptedContent"], (string)sent["functionId"]));
        var row = Site.Query("SELECT API_Response, api_request FROM zenbeza_FENSANOR_ZENBEZA_API_LOG WHERE Log_Id = @m AND API_Response LIKE @p", new SqlParameter("@m", master), new SqlParameter("@p", "PID:" + pid + " %")).Rows[0];
        Assert.Equal($"PID:{pid} Response: {reply}", row["API_Response"]);
        Assert.Equal("Card Protect", (string)JObject.Parse((string)row["api_request"])["CreateInsuranceSRRequest"]["ProductName"]);
    }
}
