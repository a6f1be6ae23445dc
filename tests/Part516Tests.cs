using System.Data.SqlClient;
using Xunit;

// cp/TrunkMaster.aspx: the trunk master (add with its side table Trunk, the numeric check, the range add).
public class Part516Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$", I = P + "TabContainer1$TabPanel3$";

    [Fact]
    public void AddedTrunkIsStoredInBothTables()
    {
        var no = "Zap\\" + new Random().Next(100000, 999999);
        var site = Part011Tests.Admin();
        site.Get("cp/TrunkMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [T + "txtTrunkNo"] = no, [T + "Caller_Id"] = "x1", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Caller Id and PRI No should be Numeric", site.Html);
        site.PostBack(new() { [T + "txtTrunkNo"] = no, [T + "Caller_Id"] = "2240", [T + "Pri_No"] = "3", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("2240", Convert.ToString(Site.Scalar("SELECT Caller_Id FROM Trunk_Master WHERE Trunk_No = @n", new SqlParameter("@n", no))));
        Assert.Equal(3, Convert.ToInt32(Site.Scalar("SELECT Pri_No FROM Trunk WHERE Trunk_No = @n", new SqlParameter("@n", no))));
    }

    [Fact]
    public void RangeAddSkipsExistingTrunks()
    {
        var pre = "r" + new Random().Next(1000, 9999) + "/";   // lower case: the side table's check compares UPPER(Trunk_No) with it
        var site = Part011Tests.Admin();
        site.Get("cp/TrunkMaster.aspx");
        site.PostBack(new() { [I + "Trunk_Prefix"] = pre, [I + "Trunk_From"] = "1", [I + "Trunk_To"] = "2", [I + "btnOk"] = "Add" });
        Assert.Contains("2 Trunk(s) added successfully.", site.Html);
        site.PostBack(new() { [I + "Trunk_Prefix"] = pre, [I + "Trunk_From"] = "2", [I + "Trunk_To"] = "3", [I + "btnOk"] = "Add" });
        Assert.Contains("1 Trunk(s) added successfully.", site.Html);
        Assert.Equal(3, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Trunk WHERE Trunk_No LIKE @p", new SqlParameter("@p", pre + "%"))));
    }

    // A user whose rights on the trunk master leave out delete is refused, and the shown trunk stays.
    [Fact]
    public void DeleteNeedsTheDeleteRight()
    {
        Part011Tests.Admin().Get("cp/TrunkMaster.aspx");   // the admin's first visit names the page in Menu_Master
        Site.Query("INSERT INTO Trunk_Master (Trunk_No) VALUES (@n)", new SqlParameter("@n", "Zap\\516" + new Random().Next(10000, 99999)));
        var site = Part043Tests.SignedInWithRights("trunk516", "TrunkMaster.aspx", true, true, false);
        site.Get("cp/TrunkMaster.aspx");
        int before = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Trunk_Master"));
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(before, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Trunk_Master")));
    }
}
