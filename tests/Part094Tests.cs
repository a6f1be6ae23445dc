using Xunit;

// SearchRecords.aspx: the agent's search of the process master. Agents sign in only past the licence check,
// which the seed does not pass, so the page is met without an agent's session.
public class Part094Tests
{
    [Fact]
    public void WithoutAnAgentSessionItSendsToLogin()
    {
        var site = new Site();
        site.Get("SearchRecords.aspx?Caller_Id=9800011111");
        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString(), StringComparison.OrdinalIgnoreCase);
    }
}
