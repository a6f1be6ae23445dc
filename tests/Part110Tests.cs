using System.Data.SqlClient;
using Xunit;

// DIDIVRDetails.aspx: the IVR options of each DID (add, save, the duplicate DID + option check).
public class Part110Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddOption(string did, string option)
    {
        var site = Part011Tests.Admin();
        site.Get("DIDIVRDetails.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "DID_No"] = did, [P + "IVR_Options"] = option, [P + "IVR_Desc"] = "Sales", [P + "Remarks"] = "day", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        return site;
    }

    [Fact]
    public void AddedOptionIsStored()
    {
        var did = "D" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully!!", AddOption(did, "1").Html);
        var row = Site.Query("SELECT IVR_Options, IVR_Desc, DIDIVR_Remarks FROM DIDIVR_Details WHERE DID_No = @d", new SqlParameter("@d", did)).Rows[0];
        Assert.Equal(new object[] { "1", "Sales", "day" }, row.ItemArray);
    }

    [Fact]
    public void SameOptionOfTheDidAgainIsRefused()
    {
        var did = "D" + Guid.NewGuid().ToString("N")[..8];
        AddOption(did, "2");
        Assert.Contains("Record already Exists.", AddOption(did, "2").Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM DIDIVR_Details WHERE DID_No = @d", new SqlParameter("@d", did))));
    }
}
