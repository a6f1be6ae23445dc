using Xunit;

// silverskillapi.aspx: asks the partner for the caller's page by mobile number and sends the browser there.
[Collection("Outside")]
public class Part529Tests
{
    [Fact]
    public void RedirectsToThePartnersPage()
    {
        using var partner = new Outside("Login.aspx");
        var site = new Site();
        site.Get("silverskillapi.aspx?PhoneNo=98 529");
        Assert.Equal("/api/MeltetroCapital/MeltetroFetchURL?MobileNo=98%20529", partner.Requests.Single().Path);
        Assert.EndsWith("/Login.aspx", site.Address.AbsolutePath);
    }
}
