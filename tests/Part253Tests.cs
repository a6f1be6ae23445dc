using Xunit;

// 253_part: FENSANORDetails.aspx, the SFTP and mail settings of the lead upload.
public class Part253Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void SavingStoresTheSettings()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("FENSANORDetails.aspx");
        string host = "sftp" + System.Guid.NewGuid().ToString("N")[..6];
        site.PostBack(new() { [P + "SFTPhost"] = host, [P + "SFTPport"] = "2222", [P + "SMTP_Port"] = "587", [P + "SMTP_isSSL"] = "on", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("saved", site.Html);
        var row = Site.Query("SELECT SFTPhost, SFTPport, SMTP_Port, SMTP_isSSL FROM FENSANOR_DETAILS").Rows[0];
        Assert.Equal(host, row["SFTPhost"]);
        Assert.Equal(2222, row["SFTPport"]);
        Assert.Equal(true, row["SMTP_isSSL"]);
    }
}
