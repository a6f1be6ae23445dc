using Xunit;

// imcaftersave.aspx: hands the call's voice tag to the dialer's API (settings VoiceTagHost/VoiceTagPort) through
// Chilkat's HTTP class. Its UnlockComponent is refused, so the request fails and the page shows why.
[Collection("Outside")]
public class Part442Tests
{
    [Fact]
    public void StopsAtTheRefusedUnlock()
    {
        using var target = new Outside("{}");
        var site = new Site();
        // The page reads the agent's extension from the session; EvvatraLead.aspx (497_part) puts one there.
        site.Get("EvvatraLead.aspx");
        Assert.Contains("UnlockComponent was refused", site.Get("imcaftersave.aspx?Phone_No=9811100442&Rec_File_Name=r442.wav"));
        Assert.Empty(target.Requests);
    }
}
