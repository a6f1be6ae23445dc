using System.Data.SqlClient;
using Xunit;

// 035_part: Evladex/DORDEVO/dordevosmsapi.aspx sends PhoneNo and msg to the SMS gateway (setting DORDEVOSMSAPI,
// a listener here on 127.0.0.1:8099) and logs request and answer in DORDEVO_SMS_API_LOG.
[Collection("Outside")]
public class Part035Tests
{
    static string Send(string phone, int status, string answer, out string received)
    {
        using var gateway = new Outside(answer, "http://127.0.0.1:8099/sms/2/text/advanced/", status);
        var reply = new Site().Get("Evladex/DORDEVO/dordevosmsapi.aspx?PhoneNo=" + phone + "&msg=" + Uri.EscapeDataString("Hi O'Neil"));
        lock (gateway.Requests) received = gateway.Requests.LastOrDefault().Body; // each request, a reload's too
        return reply;
    }

    static string Logged(string phone) =>
        // the last request's, a reload's where Mono's leftover abort stopped the first
        (string)Site.Scalar("SELECT TOP 1 Resp FROM DORDEVO_SMS_API_LOG WHERE PhoneNo = @p ORDER BY LogDate DESC", new SqlParameter("@p", phone));

    [Fact]
    public void SendsTheMessageAndLogsTheGatewaysAnswer()
    {
        var phone = "9" + DateTime.Now.ToString("HHmmssfff");
        var reply = Send(phone, 200, "{\"messages\":[{\"to\":\"" + phone + "\"}]}", out var received);
        Assert.Contains("\"to\":\"" + phone + "\"", received);
        Assert.Contains("\"text\":\"Hi O'Neil\"", received);
        Assert.Equal("{\"messages\":[{\"to\":\"" + phone + "\"}]}", reply);
        Assert.Equal(reply, Logged(phone));
    }

    [Fact]
    public void AGatewayRefusalIsLoggedWithItsBody()
    {
        var phone = "8" + DateTime.Now.ToString("HHmmssfff");
        var reply = Send(phone, 401, "{\"requestError\":\"UNAUTHORIZED\"}", out _);
        Assert.Equal("{\"requestError\":\"UNAUTHORIZED\"}", reply);
        Assert.Equal(reply, Logged(phone));
    }
}
