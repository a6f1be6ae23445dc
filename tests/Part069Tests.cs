using Xunit;

// ANINetwork.aspx: the pop-up frame opens the IVR pop-up of the extension and number given.
public class Part069Tests
{
    [Fact]
    public void FrameOpensThePopUpOfTheExtensionAndNumber()
    {
        var site = new Site();
        site.Get("ANINetwork.aspx?PhoneNo=9876543210&ExtNo=101");
        Assert.Contains("src=\"http://aninetwork.in/corp/apicorp/YOUR_API_KEY/ivrpopupgenerate/101/9876543210\"", site.Html);
        Assert.Contains("Either ExtNo or PhoneNo Ot both are not Found", new Site().Get("ANINetwork.aspx?PhoneNo=9876543210"));
    }

    [Fact]
    public void TimerClosesThePopUp()
    {
        var site = new Site();
        site.Get("ANINetwork.aspx?PhoneNo=9876543210&ExtNo=101");
        site.PostBack(new() { ["ScriptManager1"] = "UpdatePanel1|Timer1", ["__ASYNCPOST"] = "true" }, "Timer1");
        Assert.Contains("scriptBlock|ScriptContentNoTags|this.close();", site.Html);
    }
}
