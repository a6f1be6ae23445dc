using Xunit;

// ShowError.aspx: logs the site's last unhandled error in Error_Log under the signed-in user.
public class Part190Tests
{
    [Fact]
    public void LastErrorIsLogged()
    {
        new Site().Get("BELSANIA/OPSModule.aspx");
        var site = Part043Tests.SignedInAdmin();
        var before = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Error_Log WHERE User_Name = 'admin' AND Error_Desc LIKE '%BELSANIA_OPSModule%'"));
        site.Get("ShowError.aspx");
        Assert.Equal(before + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Error_Log WHERE User_Name = 'admin' AND Error_Desc LIKE '%BELSANIA_OPSModule%'")));
    }
}
