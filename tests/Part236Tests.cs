using Xunit;

// 236_part: Evladex/knowlaritydialer.aspx (Evladex_knowlaritydialer): asks the dialer's click-to-call API
// (KnowlarityCallUrl, here the Outside listener) to join the agent's phone to the customer, and logs both sides.
[Collection("Outside")]
public class Part236Tests
{
    [Fact]
    public void TheCallRequestIsSentAndLogged()
    {
        using var dialer = new Outside("{\"success\":{\"call_id\":\"K236\"}}");
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var site = new Site();
        site.Get("Evladex/knowlaritydialer.aspx?PhoneNo=" + phone + "&AgentName=agent1");
        Assert.Equal("{\"success\":{\"call_id\":\"K236\"}}", site.Html);
        var sent = dialer.Requests.Single();
        Assert.Equal(("POST", "YOUR_API_KEY"), (sent.Method, sent.Headers["x-api-key"]));
        Assert.Contains("\"customer_number\":\"+91" + phone + "\"", sent.Body);
        Assert.Equal(site.Html, Site.Scalar("SELECT response FROM KnowlarityDialer_log WHERE Request = @r", new System.Data.SqlClient.SqlParameter("@r", sent.Body)));
    }
}
