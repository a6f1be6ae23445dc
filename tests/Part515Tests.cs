using Xunit;

// 515_part: previewdialing1.aspx, the agent's preview-dialing list in the version with ticked rows made a calling batch (APEX_Calling_Batch). The agent's sign-in stops at the expired licence, so
// the page sends the visitor back to sign in.
public class Part515Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceIsSentBackToSignIn()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["txtUserName"] = "agent1" }, "txtUserName");
        site.PostBack(new() { ["txtUserName"] = "agent1", ["txtPassword"] = "agent1", ["ddlExtention"] = "101", ["ddlProcess"] = "1", ["ddlCampaign"] = "1", ["imgBtnLogin.x"] = "5", ["imgBtnLogin.y"] = "5" });

        site.Get("previewdialing1.aspx");

        Assert.EndsWith("/login.aspx?Status=Logout", site.Address.ToString());
    }
}
