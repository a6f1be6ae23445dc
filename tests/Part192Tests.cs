using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// 192_part: Evladex/dordevoapi.aspx, which takes AES-encrypted leads, stores them decrypted and logs the ones it can't read.
public class Part192Tests
{
    static string Enc(string s)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
        aes.IV = Encoding.UTF8.GetBytes("YOUR_IV_KEY_16BY");
        var b = Encoding.UTF8.GetBytes(s);
        return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
    }

    static string Post(string auth, string body) => new Site().Post("Evladex/dordevoapi.aspx", new StringContent(body), auth);

    [Fact]
    public void LeadsAreStoredDecryptedAndBadOnesLogged()
    {
        Assert.Equal("{\"msg\":\"Authorization header not match\",\"result\":\"202\"}", Post("wrong", "[]"));
        var lead = "L" + Guid.NewGuid().ToString("N")[..8];
        var bad = lead + "x";
        var good = string.Join(",", new[] { "name", "city", "emailid", "mobileno", "campaignid", "leadid", "remark", "filler1" }
            .Select(f => $"\"{f}\":\"{Enc(f == "leadid" ? lead : f + "-v")}\""));
        Post("YOUR_AUTH_TOKEN", $"[{{{good}}},{{\"name\":\"plain\",\"leadid\":\"{bad}\"}}]");
        var row = Site.Query("SELECT name, mobileno, remark FROM dordevo_api_data WHERE leadid = @l", new SqlParameter("@l", lead)).Rows[0];
        Assert.Equal("name-v", row["name"]);
        Assert.Equal("mobileno-v", row["mobileno"]);
        Assert.Single(Site.Query("SELECT Error FROM DORDEVO_API_ERROR_LOG WHERE LeadId = @l", new SqlParameter("@l", bad)).Rows);
    }

    [Fact]
    public void ReplyListsTheOutcomeOfEveryLead()
    {
        var lead = "L" + Guid.NewGuid().ToString("N")[..8];
        var good = string.Join(",", new[] { "name", "city", "emailid", "mobileno", "campaignid", "leadid", "remark", "filler1" }
            .Select(f => $"\"{f}\":\"{Enc(f == "leadid" ? lead : f + "-v")}\""));
        var reply = Post("YOUR_AUTH_TOKEN", $"[{{{good}}},{{\"name\":\"plain\",\"leadid\":\"{lead}x\"}}]");
        Assert.Equal($"{{\"result\":[\"001-{Enc(lead)}\",\"002-{lead}x\"]}}", reply);
    }
}
