using Xunit;

// 438_part: AgentNotepad.aspx (AgentNotepad), the signed-in agent's notepad. The seed has no licence, so an agent's
// sign-in stops at the licence check and never reaches the notepad: without an agent the page sends back to login.
public class Part438Tests
{
    [Fact]
    public void WithoutASignedInAgentTheNotepadSendsToLogin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["txtUserName"] = "agent1" }, "txtUserName");
        site.PostBack(new() { ["txtUserName"] = "agent1", ["txtPassword"] = "agent1", ["ddlExtention"] = "101", ["ddlProcess"] = "1", ["ddlCampaign"] = "1", ["imgBtnLogin.x"] = "5", ["imgBtnLogin.y"] = "5" });
        site.Get("AgentNotepad.aspx");
        Assert.Equal("/login.aspx", site.Address.AbsolutePath.ToLower());
        Assert.Equal("Status=Logout", site.Address.Query.TrimStart('?'));
    }
}
