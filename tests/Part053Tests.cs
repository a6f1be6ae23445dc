using System.Data.SqlClient;
using Xunit;

// BranchMaster.aspx: the branch master (add, save, the duplicate-name check).
public class Part053Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site Admin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("BranchMaster.aspx");
        return site;
    }

    static void AddBranch(Site site, string name)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "Branch_Name"] = name, [P + "Contact_Person"] = "Ravi", [P + "Branch_PhoneNo"] = "9000", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
    }

    [Fact]
    public void AddedBranchIsStored()
    {
        var name = "Br" + Guid.NewGuid().ToString("N")[..8];
        var site = Admin();
        AddBranch(site, name);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Contact_Person, Branch_PhoneNo FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("Ravi", row[0]);
        Assert.Equal("9000", row[1]);
    }

    [Fact]
    public void NameWithAQuoteIsKeptOnTheNextSave()
    {
        var name = "D'Souza " + Guid.NewGuid().ToString("N")[..8];
        var site = Admin();
        AddBranch(site, name);
        site.PostBack(new() { [P + "Branch_Name"] = name, [P + "Contact_Person"] = "Ravi", [P + "Branch_PhoneNo"] = "9000", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void SameNameAgainIsRefused()
    {
        var name = "Br" + Guid.NewGuid().ToString("N")[..8];
        var site = Admin();
        AddBranch(site, name);
        AddBranch(site, name.ToUpper());
        Assert.Contains("Record already Exists.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void DeleteRemovesTheShownBranch()
    {
        var name = "ZZ" + Guid.NewGuid().ToString("N")[..8];
        var site = Admin();
        AddBranch(site, name);
        site.PostBack(new() { [P + "imgBtnLast.x"] = "3", [P + "imgBtnLast.y"] = "3" });
        Assert.Contains("value=\"" + name + "\"", site.Html);
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Record deleted successfully!!", site.Html);
        Assert.Null(Site.Scalar("SELECT Branch_Id FROM Branch_Master WHERE Branch_Name = @n", new SqlParameter("@n", name)));
    }
}
