using System.Data.SqlClient;
using Xunit;

// TrunkGroupMaster.aspx: the trunk group master (add, the duplicate-name check, no delete while a trunk uses the group).
public class Part527Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    [Fact]
    public void AddedGroupIsStoredAndKeptWhileATrunkUsesIt()
    {
        var name = "G" + Guid.NewGuid().ToString("N")[..12];
        var site = Part011Tests.Admin();
        site.Get("TrunkGroupMaster.aspx");
        for (int i = 0; i < 2; i++)
        {
            site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
            site.PostBack(new() { [T + "Group_Name"] = name, [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
            Assert.Contains(i == 0 ? "Record saved sucessfully!!" : "Trunk Group Name already Exists", site.Html);
        }
        var id = Convert.ToInt32(Site.Scalar("SELECT Group_Id FROM TrunkGroup_Master WHERE Group_Name = @n", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Trunk_Master (Trunk_No, Group_Id) VALUES (@t, @g)", new SqlParameter("@t", "T" + id), new SqlParameter("@g", id));
        site.Get("TrunkGroupMaster.aspx?Id=" + id);
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Please delete Trunk linked to this Group First.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TrunkGroup_Master WHERE Group_Id = @g", new SqlParameter("@g", id))));
    }
}
