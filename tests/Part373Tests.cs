using System.Data.SqlClient;
using Xunit;

// DIDMaster.aspx: the DID numbers' master: a DID's name, mobile, e-mail and the script/templates it uses (DID_Master).
public class Part373Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site Save(string did, Dictionary<string, string> fields, Site signedIn = null)
    {
        var site = signedIn ?? Part043Tests.SignedInAdmin();
        site.Get("DIDMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        fields[P + "DID_No"] = did; fields[P + "imgBtnSave.x"] = "2"; fields[P + "imgBtnSave.y"] = "2";
        site.PostBack(fields);
        return site;
    }

    [Fact]
    public void ADidIsSaved()
    {
        var did = Random.Shared.Next(10000000, 50000000).ToString();
        var site = Save(did, new() { [P + "DID_Name"] = "Sales", [P + "Mobile_No"] = "9800011111" });
        Assert.Contains("Record saved sucessfully", site.Html);
        Assert.Equal("Sales", Site.Scalar("SELECT DID_Name FROM DID_Master WHERE DID_No = @d", new SqlParameter("@d", did)));
    }

    [Fact]
    public void ACustomizedDidNeedsItsUrl()
    {
        var did = Random.Shared.Next(50000000, 99999999).ToString();
        var site = Save(did, new() { [P + "isCustomizeURL"] = "on" });
        Assert.Contains("DID customize Url required.", site.Html);
        Assert.Null(Site.Scalar("SELECT 1 FROM DID_Master WHERE DID_No = @d", new SqlParameter("@d", did)));
    }

    [Fact]
    public void AUserWhoMayAddButNotEditSavesANewDid()
    {
        Part043Tests.SignedInAdmin().Get("DIDMaster.aspx"); // lists the page among the forms
        var site = Part043Tests.SignedInWithRights("addonly373", "DIDMaster.aspx", true, false, false);
        var did = Random.Shared.Next(10000000, 99999999).ToString();
        Save(did, new() { [P + "DID_Name"] = "Support" }, site);
        Assert.Contains("Record saved sucessfully", site.Html);
        Assert.Equal("Support", Site.Scalar("SELECT DID_Name FROM DID_Master WHERE DID_No = @d", new SqlParameter("@d", did)));
    }
}
