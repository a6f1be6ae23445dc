using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using Xunit;

// 327_part: TalriTo/LeadHistory.aspx, a phone number's purchase history fetched from the lead partner's API.
// The token call is a POST with no body, which HttpListener (tests/Outside.cs) refuses (411): a plain socket answers here.
[Collection("Outside")]
public class Part327Tests
{
    [Fact]
    public void TheHistoryIsShownAndTheCallLogged()
    {
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var json = "{\"access_token\":\"tok-abcd1234\",\"success\":true,\"data\":[{\"policy_name\":\"Term Shield\",\"insurer\":\"Acme Life\",\"sum_assured\":500000}]}";
        var seen = new List<string>();
        var partner = new TcpListener(IPAddress.Loopback, 8091);
        partner.Start();
        var serve = Task.Run(() =>
        {
            for (int i = 0; i < 2; i++)
                using (var c = partner.AcceptTcpClient())
                {
                    var s = c.GetStream();
                    var buf = new byte[8192];
                    seen.Add(System.Text.Encoding.ASCII.GetString(buf, 0, s.Read(buf)));
                    s.Write(System.Text.Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {json.Length}\r\nConnection: close\r\n\r\n{json}"));
                }
        });
        string html;
        try
        {
            html = new Site().Get("TalriTo/LeadHistory.aspx?PhoneNo=" + phone);
            serve.Wait(5000);
        }
        finally { partner.Stop(); } // 8091 is Outside's for the tests after this one
        Assert.Contains("Term Shield", html);
        Assert.StartsWith($"GET /apis/outsourced/get-lead-purchase-history/agency/{phone}/term", seen[1]);
        Assert.Contains("Authorization: Bearer tok-abcd1234", seen[1]);
        var log = Site.Query("SELECT Request, TOKEN FROM TalriTo_Log WHERE Phone_No = @p", new SqlParameter("@p", phone));
        Assert.Equal("get-lead-purchase-history", log.Rows[0]["Request"]);
        Assert.Equal("********1234", log.Rows[0]["TOKEN"]);
    }
}
