using Xunit;

// Footer.aspx: the footer frame, which shows the copy's licence state.
public class Part204Tests
{
    [Fact]
    public void UnregisteredCopyIsShownAsDemo()
    {
        var site = new Site();
        site.Get("Footer.aspx");
        Assert.Contains("id=\"Demo_Copy\">Demo Copy<", site.Html);
        Assert.Contains("Software AMC", site.Html);
    }
}
