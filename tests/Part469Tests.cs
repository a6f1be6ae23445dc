using Xunit;

// avtest.aspx: an audio call asks the video-call service for a token; a reply without one is shown as it came.
[Collection("Outside")]
public class Part469Tests
{
    [Fact]
    public void AudioCallWithoutTokenShowsTheReply()
    {
        using var vcall = new Outside("{\"status\":\"busy\"}");
        var site = new Site();
        site.Get("avtest.aspx");
        site.PostBack(new() { ["txtphoneNo"] = "U469", ["btnaudioCall"] = "Audio Call" });
        Assert.Contains("busy", site.Html);
        var sent = Assert.Single(vcall.Requests);
        Assert.Equal("/Evladex/vcallapi.aspx", sent.Path);
        Assert.Contains("\"unique_id\":\"U469\"", sent.Body);
        Assert.Contains("\"CallType\":\"audio\"", sent.Body);
    }

    [Fact]
    public void AFailedCallShowsItsReply()
    {
        using var vcall = new Outside("Service Unavailable", status: 503);
        var site = new Site();
        site.Get("avtest.aspx");
        site.PostBack(new() { ["txtphoneNo"] = "U469", ["btnvideocall"] = "Video Call" });
        Assert.Contains("Service Unavailable", site.Html);
    }
}
