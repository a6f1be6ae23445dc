using Xunit;

// JalraBex/jalrabexapi.aspx: on a missed call, asks the client's OTP service to send the caller an OTP.
[Collection("Outside")]
public class Part129Tests
{
    static string Field(string body, string name) =>
        System.Text.RegularExpressions.Regex.Match(body, "name=\"?" + name + "\"?\\r\\n(?:[^\\r\\n]+\\r\\n)*\\r\\n([^\\r\\n]*)").Groups[1].Value;

    [Fact]
    public void IndianCallerGetsAnOtp()
    {
        using var otp = new Outside("{\"status\":\"sent\"}");
        var html = new Site().Get("JalraBex/jalrabexapi.aspx?PhoneNo=09876543210");
        Assert.StartsWith("PhoneNo:9876543210,CountryCode:91", html);
        Assert.Contains("sent", html);
        var sent = Assert.Single(otp.Requests);
        Assert.Equal("/wservce/users/OTPverification/", sent.Path);
        Assert.Equal("9876543210", Field(sent.Body, "mobile_num"));
        Assert.Equal("91", Field(sent.Body, "user_mobile_country_code"));
        Assert.Equal("OTPGen", Field(sent.Body, "flag"));
    }

    [Fact]
    public void ForeignCallerIsSentWithItsCountryCode()
    {
        using var otp = new Outside("{}");
        Assert.StartsWith("PhoneNo:4155550100,CountryCode:1", new Site().Get("JalraBex/jalrabexapi.aspx?PhoneNo=0014155550100"));
        var sent = Assert.Single(otp.Requests);
        Assert.Equal("14155550100", Field(sent.Body, "mobile_num"));
        Assert.Equal("", Field(sent.Body, "user_country"));
    }
}
