using Xunit;

// 340_part: brisalio.aspx, which posts a trade's status to the broker's API (BrisalioTradeUrl) and shows its answer.
[Collection("Outside")]
public class Part340Tests
{
    [Fact]
    public void TheTradeStatusIsPosted()
    {
        using var api = new Outside("{\"status\":\"ok\"}");
        var site = new Site();
        site.Get("brisalio.aspx?userId=u1&tradeDate=2026-12-01&clientCode=C77&status=Done");
        Assert.Equal("{\"status\":\"ok\"}", site.Html);
        var (method, path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("/posttrade/update", path);
        Assert.Equal("{\"type\":[{\"userid\":\"u1\",\"trade_date\":\"2026-12-01\",\"client_code\":\"C77\",\"status\":\"Done\"}]}", body);
    }
}
