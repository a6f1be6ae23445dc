using System.Data.SqlClient;
using Xunit;

// Admin/BranchAlbezoMaster.aspx: the branch master with each branch's Albezo id (add, save, the duplicate-name check).
public class Part433Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavesTheBranchWithItsAlbezoIdOnce()
    {
        var name = "Ab" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/BranchAlbezoMaster.aspx");
        var branch = new Dictionary<string, string> { [P + "txtAlbezoID"] = "ALB-7", [P + "Branch_Name"] = name, [P + "Contact_Person"] = "Mira", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" };
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(branch);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("ALB-7", Site.Scalar("SELECT Albezo_Id FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name)));

        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(branch);
        Assert.Contains("Record already Exists.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void AnEditKeepsTheApostropheInTheContactsName()
    {
        var name = "Ae" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/BranchAlbezoMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "txtAlbezoID"] = "ALB-8", [P + "Branch_Name"] = name, [P + "Contact_Person"] = "Mira", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        site.PostBack(new() { [P + "txtAlbezoID"] = "ALB-8", [P + "Branch_Name"] = name, [P + "Contact_Person"] = "Mira D'Souza", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("Mira D'Souza", Site.Scalar("SELECT Contact_Person FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name)));
    }
}
