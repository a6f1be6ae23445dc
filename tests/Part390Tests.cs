using System.Data.SqlClient;
using Xunit;

// 390_part: ACDMaster.aspx, the ACD codes (saved to ACD_Master and copied to the dialer's ACD_Group), with the duplicate code check.
public class Part390Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddAcd(string code, string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ACDMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$ACD_Code"] = code, [P + "TabContainer1$TabPanel1$ACD_Name"] = name, [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        return site;
    }

    [Fact]
    public void AddedAcdIsStoredAndCopiedToTheDialer()
    {
        var code = "A" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully!!", AddAcd(code, "Sales Queue").Html);
        Assert.Equal("Sales Queue", Site.Scalar("SELECT ACD_Name FROM ACD_Master WHERE ACD_Code = @c", new SqlParameter("@c", code)));
        Assert.Equal("Sales Queue", Site.Scalar("SELECT ACD_Name FROM ACD_Group WHERE ACD_Code = @c", new SqlParameter("@c", code)));
    }

    [Fact]
    public void SameCodeAgainIsRefused()
    {
        var code = "A" + Guid.NewGuid().ToString("N")[..8];
        AddAcd(code, "First");
        Assert.Contains("ACD Code already Exists", AddAcd(code, "Second").Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM ACD_Master WHERE ACD_Code = @c", new SqlParameter("@c", code))));
    }

    [Fact]
    public void DeletedAcdIsRemovedFromTheDialerToo()
    {
        var code = "A" + Guid.NewGuid().ToString("N")[..8];
        var site = AddAcd(code, "Old Queue");
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Record deleted sucessfully!!", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM ACD_Group WHERE ACD_Code = @c", new SqlParameter("@c", code))));
    }
}
