using Xunit;

// 500_part: Bihartms.aspx frames the ticketing site for the signed-in user (the browser loads the frame, not the site).
public class Part500Tests
{
    [Fact]
    public void FramesTheTicketingSiteForTheUser()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Bihartms.aspx");
        Assert.Contains("/Home.aspx?iframeopen=iframe&amp;username=admin\"", site.Html);
    }
}
