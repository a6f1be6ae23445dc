using Xunit;

// Admin/AboutUs.aspx: the licence details, and the online registration check (its server refuses: nothing changes).
public class Part184Tests
{
    [Fact]
    public void OnlineCheckWithoutRegistrationServerChangesNothing()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AboutUs.aspx");
        Assert.Contains("id=\"lblRegisteredTo\">" + Site.Scalar("SELECT Company_Name FROM Company_Setup") + "<", site.Html);
        var key = Site.Scalar("SELECT Software_Key FROM Company_Setup");
        site.PostBack(new() { ["Button1"] = "Check Online" });
        Assert.Contains("No Internet connection !!", site.Html);
        Assert.Equal(key, Site.Scalar("SELECT Software_Key FROM Company_Setup"));
    }
}
