using System.Data.SqlClient;
using System.Security.Cryptography;
using Xunit;

// 521_part: dordevovymoapi.aspx, the lead app's other API: its fields come by code, AES-encrypted in __enc__data;
// each request is logged in DORDEVO_API_LOG and the known codes of the lead stored in dordevo_VYMO_api_data.
public class Part521Tests
{
    static string Post(string auth, string json)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/dordevovymoapi.aspx") { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };
        request.Headers.TryAddWithoutValidation("Authorization", auth);
        return new HttpClient().Send(request).Content.ReadAsStringAsync().Result;
    }

    // The app's encryption: AES-256-CBC with the key and IV texts' bytes, zero-filled to 32 and 16 bytes.
    static string Encrypt(string text)
    {
        using var aes = Aes.Create();
        var key = new byte[32]; var iv = new byte[16];
        var k = System.Text.Encoding.UTF8.GetBytes("<ENCRYPTION_KEY>"); var i = System.Text.Encoding.UTF8.GetBytes("<ENCRYPTION_IV>");
        Array.Copy(k, key, Math.Min(32, k.Length)); Array.Copy(i, iv, Math.Min(16, i.Length));
        aes.Key = key;
        return Convert.ToBase64String(aes.EncryptCbc(System.Text.Encoding.UTF8.GetBytes(text), iv));
    }

    [Fact]
    public void StoresTheLeadsKnownFields()
    {
        string id = "V" + Guid.NewGuid().ToString("N")[..10];
        string lead = "{\"fields\":[{\"code\":\"Vymo_Lead_ID\",\"value\":\"" + id + "\"},{\"code\":\"phone\",\"value\":\"9876500521\"},{\"code\":\"email\",\"value\":\"o'brien@mail.in\"},{\"code\":\"no_such_code\",\"value\":\"x\"}]}";
        string body = "{\"module\":\"leads\",\"lead_type\":\"new\",\"__enc__data\":\"" + Encrypt(lead) + "\"}";

        Assert.Equal("{\"statusDescription\":\"Authorization header not match\",\"statusCode\":\"202\"}", Post("wrong", body));
        Assert.Equal("{\"statusDescription\":\"success\",\"statusCode\":\"200\"}", Post("<AUTH_TOKEN>", body));

        var row = Site.Query("SELECT phone, email FROM dordevo_VYMO_api_data WHERE Vymo_Lead_ID = @i", new SqlParameter("@i", id)).Rows[0];
        Assert.Equal("9876500521|o'brien@mail.in", row[0] + "|" + row[1]);
        Assert.NotNull(Site.Scalar("SELECT Log_Id FROM DORDEVO_API_LOG WHERE API_name = 'DordeVoVYMO' AND jsonData = @j", new SqlParameter("@j", "VYMO:" + lead)));
    }
}
