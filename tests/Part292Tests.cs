using Xunit;

// 292_part: Admin/LogOut.aspx ends the session and sends the browser to the login page.
public class Part292Tests
{
    [Fact]
    public void SignsOutToTheLoginPage()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/LogOut.aspx");
        Assert.EndsWith("/Login.aspx", site.Address.AbsolutePath);
        site.Get("Admin/IPPhoneLogReport.aspx");
        Assert.EndsWith("/Admin/LoginMessage.aspx", site.Address.AbsolutePath);
    }
}
