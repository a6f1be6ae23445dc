using Xunit;

// testdial.aspx: the developers' try page; it fetches the test URL (setting TestDialUrl), keeps the answer
// in temp/test123.html and shows it.
[Collection("Outside")]
public class Part128Tests
{
    [Fact]
    public void AnswerIsShownAndKept()
    {
        using var target = new Outside("{\"dial\":\"part128\"}");
        Assert.Equal("{\"dial\":\"part128\"}", new Site().Get("testdial.aspx"));
        Assert.Equal("/test1.aspx", Assert.Single(target.Requests).Path);
        Assert.Equal("{\"dial\":\"part128\"}", new Site().Get("temp/test123.html"));
    }
}
