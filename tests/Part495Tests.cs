using Xunit;

// 495_part: ViewTicket.aspx, the agent's view of an e-mail ticket (update, reply, close). Agents sign in only past
// the licence check, which the seed does not pass, so the page is met without an agent's session.
public class Part495Tests
{
    [Fact]
    public void WithoutAnAgentSessionItSendsToLogin()
    {
        var site = new Site();
        site.Get("ViewTicket.aspx?TicketId=1");
        Assert.EndsWith("/login.aspx", site.Address.AbsolutePath, StringComparison.OrdinalIgnoreCase);
    }
}
