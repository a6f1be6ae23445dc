using System.Data.SqlClient;
using Xunit;

// Admin/PBXMaster.aspx: the PBX master (add and save a PBX).
public class Part118Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AddedPbxIsStored()
    {
        var name = "Pbx" + Guid.NewGuid().ToString("N")[..8];
        var site = Part011Tests.Admin();
        site.Get("Admin/PBXMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "TxtPBXIP"] = "127.0." + new Random().Next(1, 250) + ".9", [P + "txtPBXName"] = name, [P + "txtCaptureAdd"] = "/rec", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("/rec", Site.Scalar("SELECT Capture_Address FROM PBX_Master WHERE PBX_Name = @n", new SqlParameter("@n", name)));
    }
}
