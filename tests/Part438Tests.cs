using Xunit;

// 438_part: AgentNotepad.aspx (AgentNotepad), the signed-in agent's notepad. The seed has no licence, so an agent's
// sign-in stops at the licence check and never reaches the notepad: without an agent the page sends back to login.
public class Part438Tests
{
    [Fact]
    public void WithoutASignedInAgentTheNotepadSendsToLogin()
    {
        var site = LoginTests.Agent();
        site.Get("AgentNotepad.aspx");
        Assert.Equal("/login.aspx", site.Address.AbsolutePath.ToLower());
        Assert.Equal("Status=Logout", site.Address.Query.TrimStart('?'));
    }
}
