using Xunit;

// TeleCallerConsole.aspx: only a signed-in agent stays on the console.
public class Part033Tests
{
    [Fact]
    public void WithoutAnAgentSessionGoesToLogin()
    {
        var site = new Site();
        site.Get("TeleCallerConsole.aspx");
        Assert.Equal("/Login.aspx", site.Address.AbsolutePath);
    }
}
