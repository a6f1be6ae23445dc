using Xunit;

// testmail.aspx: sends a test mail through the server of the TestMailServer setting (127.0.0.1, port 465, SSL) and
// writes the outcome; no mail server listens there, so the outcome is the send error.
public class Part523Tests
{
    [Fact]
    public void WritesTheSendOutcome()
    {
        Assert.StartsWith("Error sending email : ", new Site().Get("testmail.aspx"));
    }
}
