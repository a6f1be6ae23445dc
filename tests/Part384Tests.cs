using Xunit;

// GALSALIXCallWaiting.aspx: tells the telephony service (LeadSquaredTelephonyUrl) that the signed-in agent answered.
// Agents sign in only past the licence check, which the seed does not pass, so the page is met without an agent's
// session and sends nothing.
[Collection("Outside")]
public class Part384Tests
{
    [Fact]
    public void WithoutAnAgentSessionNothingIsPosted()
    {
        using var telephony = new Outside("{\"Status\":\"Success\"}");
        new Site().Get("GALSALIXCallWaiting.aspx?MasterId=1");
        Assert.Empty(telephony.Requests);
    }
}
