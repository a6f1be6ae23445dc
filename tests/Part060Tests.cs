using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// BranchRights.aspx (Admin): which branches each user (not the admin) may see.
public class Part060Tests
{
    [Fact]
    public void CheckedBranchesAreSavedForTheUser()
    {
        Site.Query("IF NOT EXISTS (SELECT User_Id FROM User_Master WHERE User_Name = 'part060') INSERT INTO User_Master (User_Name, Disable) VALUES ('part060', 0)");
        Site.Query("IF NOT EXISTS (SELECT Branch_Id FROM Branch_Master WHERE Branch_Name = 'Part060 Branch') INSERT INTO Branch_Master (Branch_Name) VALUES ('Part060 Branch')");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/BranchRights.aspx");
        // The admin is skipped: the page opens on the next user.
        var input = Regex.Match(site.Html, "<input[^>]*txtUserName[^>]*>").Value;
        var user = Regex.Match(input, "value=\"([^\"]*)\"").Groups[1].Value;
        var userId = Site.Scalar("SELECT User_Id FROM User_Master WHERE User_Name = @n", new SqlParameter("@n", user));
        var fields = new Dictionary<string, string> { ["ctl00$ContentPlaceHolder1$imgBtnSave.x"] = "1", ["ctl00$ContentPlaceHolder1$imgBtnSave.y"] = "1" };
        foreach (Match m in Regex.Matches(site.Html, "name=\"([^\"]*\\$Branch_Name)\"")) fields[m.Groups[1].Value] = "on";
        site.PostBack(fields);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal(Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Branch_Master")),
            Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Branch_User WHERE User_Id = @u", new SqlParameter("@u", userId))));
    }
}
