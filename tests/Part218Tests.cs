using Xunit;

// 218_part: TMS/Default.aspx, the ticketing home (ticket counts, assigning, bulk status).
public class Part218Tests
{
    [Fact]
    public void WithoutATicketingSignInTheHomeSendsToTheTicketingLogin()
    {
        var site = new Site();
        site.Get("TMS/Default.aspx");
        Assert.Equal("/TMS/TMSLogin.aspx", site.Address.AbsolutePath);
    }
}
