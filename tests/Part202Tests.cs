using Xunit;

// Update_Registration.aspx: the registration page (master password gate, software key check).
public class Part202Tests
{
    [Fact]
    public void WrongMasterPasswordIsSentAway()
    {
        var site = new Site();
        site.Get("Update_Registration.aspx");
        Assert.Matches("id=\"lblRegistrationNo\">[0-9A-F]{16}<", site.Html);
        site.PostBack(new() { ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        Assert.EndsWith("/unauthorize.aspx", site.Address.AbsolutePath);
        Assert.Contains("You are not authorized to open this page.", site.Html);
    }

    [Fact]
    public void KeyNotIssuedForThisMachineIsRefused()
    {
        var before = Convert.ToString(Site.Scalar("SELECT Software_Key FROM Company_Setup"));
        var site = new Site();
        site.Get("Update_Registration.aspx");
        site.PostBack(new() { ["Client_Name"] = "Acme", ["Max_Agent"] = "10", ["SW_Modules"] = "2", ["isDemo"] = "2", ["AMC_Upto"] = "12/31/2030",
            ["Software_Key"] = "ABCDEFGHIJK", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Contains("Invalid Software Key.", site.Html);
        Assert.Equal(before, Convert.ToString(Site.Scalar("SELECT Software_Key FROM Company_Setup")));
    }
}
