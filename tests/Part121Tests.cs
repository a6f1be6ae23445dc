using Xunit;

// Admin/ConferenceStatus.aspx: the live conference rooms; it serves a signed-in agent's campaign session
// (which the licence check holds back here), and closes itself without one.
public class Part121Tests
{
    [Fact]
    public void WithoutACampaignSessionTheWindowClosesItself()
    {
        Site.Query("DELETE FROM MeetMe WHERE Room_No = '8121'");
        Site.Query("INSERT INTO MeetMe (Room_No, Position, caller_id, channel, start_time) VALUES ('8121', 1, '9876543210', 'SIP/101-1', GETDATE())");
        var html = new Site().Get("Admin/ConferenceStatus.aspx");
        Site.Query("DELETE FROM MeetMe WHERE Room_No = '8121'");
        Assert.Contains("this.close();", html);
        Assert.DoesNotContain("RoomNo - 8121", html);
    }
}
