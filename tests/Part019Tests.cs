using Xunit;

// SoldaTo/dinstartsendsms.aspx: sends an SMS through the SMS gateway (DinstarSmsUrl, here Outside).
[Collection("Outside")]
public class Part019Tests
{
    [Fact]
    public void SendsTheNumberAndMessageToTheGatewayPorts()
    {
        using var gateway = new Outside("{\"error_code\":202}");
        var html = new Site().Get("SoldaTo/dinstartsendsms.aspx?PhoneNo=9876543210&PortNo=1,%202&msg=Hello%20%22you%22");
        Assert.Contains("{\"error_code\":202}", html);
        Assert.Equal("{\"text\":\"#param#\",\"port\":[1,2],\"param\":[{\"number\":\"9876543210\",\"text_param\":[\"Hello \\\"you\\\"\"],\"user_id\":1}]}", gateway.Requests.Single().Body);
    }

    [Fact]
    public void PortThatIsNoNumberSendsNothing()
    {
        var html = new Site().Get("SoldaTo/dinstartsendsms.aspx?PhoneNo=9876543210&PortNo=1;2&msg=Hi");
        Assert.DoesNotContain("error_code", html);
    }
}
