using System.Data.SqlClient;
using Xunit;

// 230_part: cp/UserMaster.aspx, the user master: adds a user (name, contact, extensions, flags) and keeps names unique.
public class Part230Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static void Add(Site site, string name)
    {
        site.Get("cp/UserMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "txtUserName"] = name, [P + "Contact_No"] = "9808323000", [P + "Extention_From"] = "201", [P + "Extention_To"] = "209",
            [P + "IsTeamLeader"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
    }

    [Fact]
    public void AUserIsAddedOnce()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "u" + Guid.NewGuid().ToString("N")[..8];
        Add(site, name);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Contact_No, Extention_From, Extention_To, IsTeamLeader FROM User_Master WHERE User_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("9808323000", row["Contact_No"]);
        Assert.Equal("201", row["Extention_From"].ToString());
        Assert.True((bool)row["IsTeamLeader"]);

        Add(site, name);
        Assert.Contains("Record already Exists.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Master WHERE User_Name = @n", new SqlParameter("@n", name))));
    }
}
