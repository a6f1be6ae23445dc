using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 445_part: Evladex/vcallapi.aspx (Evladex_vcallapi): a video/audio call portal asks, with Basic authorization, for the
// customer of process 53 with a policy (phone) number, and gets the customer's campaign details as an encrypted token.
public class Part445Tests
{
    static JObject Call(string json, string user = "YOUR_API_USER")
    {
        var body = new Site().Post("Evladex/vcallapi.aspx", new StringContent(json), "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(user + ":YOUR_API_PASSWORD")));
        return JObject.Parse(body.Substring(0, body.LastIndexOf('}') + 1));
    }

    [Fact]
    public void TheCustomerOfAPolicyNumberComesAsAToken()
    {
        Site.Table("Process_53_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20)");
        Site.Table("Campaign_53_Mapping", "SrNo int IDENTITY(1,1) PRIMARY KEY, Campaign_Id int, Customer_Id int");
        var phone = "97" + new Random().Next(10000000, 99999999);
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_53_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Campaign_53_Mapping (Campaign_Id, Customer_Id) VALUES (1, @m)", new SqlParameter("@m", master));

        var answer = Call("{\"unique_id\":\"" + phone + "\",\"CallType\":\"video\"}");
        Assert.Equal("200", (string)answer["status"]);
        // The token is AES under the SHA-256 of the Developed_By setting (none here: ""), its IV before it.
        var bytes = Convert.FromBase64String((string)answer["token"]);
        using var aes = System.Security.Cryptography.Aes.Create();
        aes.Key = System.Security.Cryptography.SHA256.HashData(Array.Empty<byte>());
        var token = JObject.Parse(System.Text.Encoding.UTF8.GetString(aes.DecryptCbc(bytes[16..], bytes[..16])));
        Assert.Equal((master.ToString(), "1", "53", phone, "video"), ((string)token["Customer_ID"], (string)token["Campaign_ID"], (string)token["Process_ID"], (string)token["Policy_No"], (string)token["callType"]));
        Assert.Equal("306", (string)Call("{\"unique_id\":\"0000000445\",\"CallType\":\"audio\"}")["status"]);
        Assert.Equal("305", (string)Call("{\"unique_id\":\"" + phone + "\",\"CallType\":\"chat\"}")["status"]);
        Assert.Equal("303", (string)Call("{\"unique_id\":\"" + phone + "\",\"CallType\":\"audio\"}", "someone")["status"]);
    }
}
