using Xunit;

// 147_part: brisalioaftersave.aspx, the after-save hook that posts a trade's call result to the broker's API
// (BrisalioTradeUrl) and logs the request and the answer in Brisalio_log.
[Collection("Outside")]
public class Part147Tests
{
    [Fact]
    public void TheTradeResultIsPostedAndLogged()
    {
        using var api = new Outside("{\"status\":\"updated\"}");
        string client = "C" + Random.Shared.Next(100000, 999999);
        var site = new Site();
        site.Get($"brisalioaftersave.aspx?clientCode={client}&status=Done&tradeDate=2026-12-01&userId=u1&tradeCallerID=9800&HANGUPCAUSE=NORMAL");
        Assert.Equal("{\"status\":\"updated\"}", site.Html);
        var (method, path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("/posttrade/update", path);
        Assert.Contains("\"auth-key\"", headers["request-info"]);
        Assert.Equal("{\"payload\":[{\"userId\":\"u1\",\"tradeDate\":\"2026-12-01\",\"clientCode\":\"" + client + "\",\"status\":\"Done\",\"tradeCallerID\":\"9800\",\"HANGUPCAUSE\":\"NORMAL\"}]}", body);
        Assert.Equal("{\"status\":\"updated\"}", Site.Scalar("SELECT response FROM Brisalio_log WHERE Request LIKE @c", new System.Data.SqlClient.SqlParameter("@c", "%" + client + "%")));
    }
}
