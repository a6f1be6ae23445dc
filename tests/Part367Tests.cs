using Xunit;

// 367_part: TMSStatusMaster.aspx, the ticket statuses of the TMS module. The module is granted by registration
// (Company_Setup.SW_Modules, set with a software key); the seed registers nothing, so the admin is sent away.
public class Part367Tests
{
    [Fact]
    public void WithoutTheTmsModuleTheAdminIsSentAway()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMSStatusMaster.aspx");
        Assert.Equal("/Admin/UnAuthorize.aspx", site.Address.AbsolutePath);
    }
}
