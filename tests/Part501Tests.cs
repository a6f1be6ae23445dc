using Xunit;

// 501_part: CWYLLOG.aspx, the signed-in agent's waiting leads (Get_CWYLRec) refreshed on a timer (AppStateLogTimer).
// Agents sign in only past the licence check, which the seed does not pass, so the page is met without an agent:
// it opens with its timer and no lead to call.
public class Part501Tests
{
    [Fact]
    public void OpensWithItsTimerAndNoLeadWithoutAnAgent()
    {
        var site = new Site();
        site.Get("CWYLLOG.aspx");
        Assert.Contains("\"interval\":30000,\"uniqueID\":\"Timer1\"", site.Html);
        Assert.DoesNotContain("value=\"Call\"", site.Html);
    }
}
