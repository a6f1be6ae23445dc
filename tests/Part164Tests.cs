using Xunit;

// NextIncAfterSave.aspx: posts the call to the telephony service (LeadSquaredTelephonyUrl) for the signed-in agent.
// Agents sign in only past the licence check, which the seed does not pass, so the hook is met without an
// agent's session and sends nothing.
[Collection("Outside")]
public class Part164Tests
{
    [Fact]
    public void WithoutAnAgentSessionNothingIsPosted()
    {
        using var telephony = new Outside("{\"Status\":\"Success\"}");
        new Site().Get("NextIncAfterSave.aspx?MasterId=1&SType=AFTERSAVE");
        Assert.Empty(telephony.Requests);
    }
}
