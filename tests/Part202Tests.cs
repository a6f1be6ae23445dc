using Xunit;

// Update_Registration.aspx: the registration page; its Save lies behind the master password popup.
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
    }

    // The master-password popup covers the page: Save, posted without OK, is not raised and the popup stays.
    // (A key of other than 11 characters would skip the page's key check, so Save would register this AMC date.)
    [Fact]
    public void SaveIsNotReachedPastThePasswordPopup()
    {
        var before = Site.Query("SELECT Software_Key, AMC_Upto, isDemo FROM Company_Setup").Rows[0].ItemArray;
        try
        {
            var site = new Site();
            site.Get("Update_Registration.aspx");
            for (int i = 0; i < 2; i++)
            {
                site.PostBack(new() { ["Client_Name"] = "Acme", ["Max_Agent"] = "10", ["SW_Modules"] = "2", ["isDemo"] = "2", ["AMC_Upto"] = "31/12/2030",
                    ["Software_Key"] = "K202", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
                Assert.Contains("id=\"Admin_Password\"", site.Html);
                Assert.DoesNotContain("registered successfully", site.Html);
            }
            Assert.Equal(before, Site.Query("SELECT Software_Key, AMC_Upto, isDemo FROM Company_Setup").Rows[0].ItemArray);
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Software_Key = @k, AMC_Upto = @a, isDemo = @d", new("@k", before[0]), new("@a", before[1]), new("@d", before[2]));
        }
    }
}
