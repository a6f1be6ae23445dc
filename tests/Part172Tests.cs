using Xunit;

// synwaysmsapi.aspx: sends an SMS through the GSM gateway's SendSMS API (the gateway address from web.config).
[Collection("Outside")]
public class Part172Tests
{
    [Fact]
    public void SmsIsSentToTheGateway()
    {
        using var gateway = new Outside("{\"result\":\"ok\"}");
        var reply = new Site().Get("synwaysmsapi.aspx?PhoneNo=9876543210&msg=Hello&SIM_NO=2");
        Assert.Equal("{\"result\":\"ok\"}", reply);
        var sent = Assert.Single(gateway.Requests);
        Assert.Equal("/API/SendSMS", sent.Path);
        Assert.Equal("Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("smsuser:smspwd")), sent.Headers["Authorization"]);
        Assert.Contains("\"phone\":\"9876543210\"", sent.Body);
        Assert.Contains("\"msg\":\"Hello\"", sent.Body);
        Assert.Contains("\"sms_sim_no\":\"2\"", sent.Body);
    }
}
