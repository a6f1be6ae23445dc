using Xunit;

// 437_part: Evladex/phoneonsmsapi.aspx (Evladex_phoneonsmsapi): builds the SMS gateway's XML job for a phone number and
// template and posts it to the gateway (PhononSmsUrl, here the Outside listener).
[Collection("Outside")]
public class Part437Tests
{
    [Fact]
    public void TheTemplatesSmsJobIsPostedToTheGateway()
    {
        using var outside = new Outside("<Result>OK</Result>");
        var html = new Site().Get("Evladex/phoneonsmsapi.aspx?PhoneNo=9800000437&SMS=5&CDate=13-12-2026&CTime=10:00");
        Assert.StartsWith("SUCCESS", html);
        var body = Assert.Single(outside.Requests).Body;
        Assert.Contains("<PhoneNo>9800000437</PhoneNo>", body);
        Assert.Contains("<TemplateID>5</TemplateID>", body);
        Assert.Contains("<paraValue>13-12-2026</paraValue>", body);
    }

    [Fact]
    public void AGatewayErrorIsReportedAsFail()
    {
        using var outside = new Outside("<Result>Error</Result>", status: 500);
        Assert.StartsWith("FAIL", new Site().Get("Evladex/phoneonsmsapi.aspx?PhoneNo=9800000437&SMS=5&CDate=13-12-2026&CTime=10:00"));
    }
}
