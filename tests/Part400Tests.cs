using System.Data.SqlClient;
using Xunit;

// 400_part: TMSGroupMaster.aspx, the ticketing groups (add, save, the duplicate name check).
public class Part400Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddGroup(string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMSGroupMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$Group_Name"] = name, [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        return site;
    }

    [Fact]
    public void AddedGroupIsStored()
    {
        var name = "G" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully!!", AddGroup(name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Group_Master WHERE TMS_Group_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void SameNameAgainIsRefused()
    {
        var name = "G" + Guid.NewGuid().ToString("N")[..8];
        AddGroup(name);
        Assert.Contains("Group Name already Exists", AddGroup(name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Group_Master WHERE TMS_Group_Name = @n", new SqlParameter("@n", name))));
    }
}
