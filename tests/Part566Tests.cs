using Xunit;

// 566_part: MINOTIA.aspx, posts the agent's call (on call / hangup of process 34) to the CRM's webhook (web.config
// MinotiaWebhookUrl). It reads the signed-in agent from the session, which the seed's missing licence keeps from
// being had here: without one nothing is posted and the page answers the error.
[Collection("Outside")]
public class Part566Tests
{
    [Fact]
    public void WithoutAnAgentSessionNothingIsPosted()
    {
        using var crm = new Outside("{\"ok\":true}");
        Assert.StartsWith("Error:", new Site().Get("MINOTIA.aspx?MasterId=1"));
        Assert.Empty(crm.Requests);
    }
}
