using Xunit;

// 371_part: Evladex/netcoreapi.aspx, which adds a contact of the shape its ReqType names to the marketing list
// (NetcoreApiUrl, here Outside), the contact's JSON in the query string.
[Collection("Outside")]
public class Part371Tests
{
    [Fact]
    public void AddsTheContactOfTheRequestedShape()
    {
        using var netcore = new Outside("{\"status\":\"success\"}");
        new Site().Get("Evladex/netcoreapi.aspx?ReqType=Equote");
        var sent = netcore.Requests.Single();
        Assert.Equal("POST", sent.Method);
        var query = Uri.UnescapeDataString(sent.Path);
        Assert.StartsWith("/apiv2?type=contact&activity=Addsync&listid=121", query);
        Assert.Contains("\"EQUOTENUMBER\":\"\"", query);
        Assert.DoesNotContain("CAMPAIGN_LINK", query);
    }

    [Fact]
    public void CallsAfterAnswersLeftOpenStillReachTheService()
    {
        // The page leaves each answer open; the site's connection limit (web.config connectionManagement) lets later calls through.
        using var netcore = new Outside("{\"status\":\"success\"}");
        for (int i = 0; i < 3; i++) new Site().Get("Evladex/netcoreapi.aspx?ReqType=Equote");
        Assert.Equal(3, netcore.Requests.Count);
    }
}
