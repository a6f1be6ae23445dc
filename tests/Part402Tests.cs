using System.Data.SqlClient;
using Xunit;

// 402_part: cp/ComputerMaster.aspx, the computers and the extension each one uses (add, save, the duplicate checks).
public class Part402Tests
{
    const string P = "ctl00$ContentPlaceHolder1$TabContainer1$TabPanel1$";

    static Site AddComputer(string name, string desc)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/ComputerMaster.aspx");
        site.PostBack(new() { ["ctl00$ContentPlaceHolder1$imgBtnAdd.x"] = "3", ["ctl00$ContentPlaceHolder1$imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "txtComputerName"] = name, [P + "txtDesc"] = desc, ["ctl00$ContentPlaceHolder1$imgBtnSave.x"] = "3", ["ctl00$ContentPlaceHolder1$imgBtnSave.y"] = "3" });
        return site;
    }

    [Fact]
    public void AddedComputerIsStored()
    {
        var name = "PC" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully!!", AddComputer(name, "Desk " + name).Html);
        Assert.Equal("Desk " + name, Site.Scalar("SELECT Computer_Desc FROM Computer_Master WHERE Computer_Name = @n", new SqlParameter("@n", name)));
    }

    [Fact]
    public void SameNameAgainIsRefused()
    {
        var name = "PC" + Guid.NewGuid().ToString("N")[..8];
        AddComputer(name, "A " + name);
        Assert.Contains("Computer already Exists.", AddComputer(name, "B " + name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Computer_Master WHERE Computer_Name = @n", new SqlParameter("@n", name))));
    }
}
