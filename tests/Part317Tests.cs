using Xunit;

// 317_part: External_API_Json.aspx, the dialer's JSON API (agent status, dial, breaks, dispositions, CRM opens) over
// the dialer database. It answers only for the live campaigns of the dialer user signed in to the session (Nin,
// SpecUserId, protection), which the dialer's own sign-in sets; without it every call is refused.
public class Part317Tests
{
    [Fact]
    public void WithoutADialerSessionTheCallIsRefused()
    {
        var site = new Site();
        var answer = site.PostJson("External_API_Json.aspx?fn_name=getdispositionlist", "{\"AuthKey\":\"k\",\"Cid\":\"1\"}");
        Assert.Contains("\"result\": \"FAILURE\"", answer);
    }
}
