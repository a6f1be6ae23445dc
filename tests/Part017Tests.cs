using Xunit;

// Admin/QuickLinks.aspx: the admin home's frame page; without a licence the admin is sent to About Us.
public class Part017Tests
{
    [Fact]
    public void AdminWithoutLicenceIsSentToAboutUs()
    {
        var site = Part011Tests.Admin();
        site.Get("Admin/QuickLinks.aspx");
        Assert.Equal("/Admin/AboutUs.aspx", site.Address.AbsolutePath);
    }
}
