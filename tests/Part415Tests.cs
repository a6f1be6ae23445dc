using Xunit;

// 415_part: KIAcallwaiting.aspx, the agent's waiting screen that sets his CRM state from his extension's line state.
// It runs on the signed-in agent's session (Extention_No), which the expired licence keeps out of reach.
public class Part415Tests
{
    [Fact]
    public void WithoutAnAgentSessionTheScreenDoesNotOpen()
    {
        var html = new Site().Get("KIAcallwaiting.aspx");
        Assert.Contains("Object reference not set", html);
        Assert.Contains("KIAcallwaiting.Page_Load", html);
    }
}
