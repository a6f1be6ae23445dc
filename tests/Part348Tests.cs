using Xunit;

// 348_part: loginmessage.aspx, the page that sends a visitor back to sign in.
public class Part348Tests
{
    [Fact]
    public void PageLinksBackToLogin()
    {
        Assert.Contains("href=\"Login.aspx\"", new Site().Get("loginmessage.aspx"));
    }
}
