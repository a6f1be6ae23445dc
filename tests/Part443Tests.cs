using Xunit;

// 443_part: JalraBex/OldRecording.aspx (JalraBex_OldRecording) lists the signed-in agent's old recordings. An agent's
// sign-in stops at the licence check (the seed has none), so no agent is ever signed in: the list is empty.
public class Part443Tests
{
    [Fact]
    public void WithoutASignedInAgentNoAgentsRecordingsAreListed()
    {
        Site.Query("INSERT INTO JALRABEX_AGENT_OLD_RECORDING (AGENTNAME, RecordingName) VALUES ('agent1', 'old443.wav')");
        var site = new Site();
        var html = site.Get("JalraBex/OldRecording.aspx");
        Assert.Contains("name=\"Refresh\"", html);
        Assert.DoesNotContain("old443.wav", html);
        Assert.DoesNotContain("old443.wav", site.PostBack(new() { ["Refresh"] = "Refresh" }));
    }
}
