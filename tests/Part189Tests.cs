using Xunit;

// 189_part: footer1.aspx, the agent's footer (extension, campaign, the day's AMS log hours, the logout timer). Agent
// sign-in stops at the expired licence, so what runs here is what comes before it: without an agent it sends to the login message.
public class Part189Tests
{
    [Fact]
    public void WithoutASignedInAgentItSendsToTheLoginMessage()
    {
        var site = new Site();
        site.Get("footer1.aspx");
        Assert.Equal("/LoginMessage.aspx", site.Address.AbsolutePath);
    }
}
