using Xunit;

// TMS/TMSAddressBookAgent.aspx: the ticketing address book; it opens only for a TMS sign-in.
public class Part062Tests
{
    [Fact]
    public void WithoutTmsSignInGoesToTmsLogin()
    {
        var site = new Site();
        site.Get("TMS/TMSAddressBookAgent.aspx");
        Assert.Equal("/TMS/TMSLogin.aspx", site.Address.AbsolutePath);
    }
}
