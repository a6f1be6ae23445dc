using Xunit;

// 528_part: agentconsoletype2.aspx, the agent console with the Ready/Break button (breaks from Agent_Break_Master).
// The agent's sign-in stops at the expired licence, so the console sends the visitor back to sign in.
public class Part528Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["txtUserName"] = "agent1" }, "txtUserName");
        site.PostBack(new() { ["txtUserName"] = "agent1", ["txtPassword"] = "agent1", ["ddlExtention"] = "101", ["ddlProcess"] = "1", ["ddlCampaign"] = "1", ["imgBtnLogin.x"] = "5", ["imgBtnLogin.y"] = "5" });
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("agentconsoletype2.aspx");

        Assert.EndsWith("/login.aspx", site.Address.ToString());
    }
}
