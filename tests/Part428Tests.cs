using System.Data.SqlClient;
using Xunit;

// cp/ProcessRights.aspx: a user's process rights, found by search and saved; report rights need view rights.
public class Part428Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavesTheFoundUsersProcessRights()
    {
        var name = "pr" + Guid.NewGuid().ToString("N")[..8];
        var uid = Convert.ToInt32(Site.Scalar("INSERT INTO User_Master(User_Name) VALUES(@u); SELECT User_Id FROM User_Master WHERE User_Name = @u", new SqlParameter("@u", name)));
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/ProcessRights.aspx");
        site.PostBack(new() { [P + "ddSearch"] = "sUser_Name", [P + "Search_Opr1"] = "=", [P + "txtSearch"] = name, [P + "BtnSearch"] = "Search" });
        var row = P + "gvRights$ctl02$";
        site.PostBack(new() { [row + "View_Report"] = "on", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("View Process rights are must", site.Html);
        site.PostBack(new() { [row + "View_Process"] = "on", [row + "View_Report"] = "on", [P + "CallLogReport_Days"] = "5", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully.", site.Html);
        var rights = Site.Query("SELECT View_Report, Import_Data FROM Process_Rights WHERE User_Id = @u AND View_Process = 1", new SqlParameter("@u", uid));
        Assert.Equal(new object[] { true, false }, Assert.Single(rights.Rows.Cast<System.Data.DataRow>()).ItemArray);
        Assert.Equal(5, Site.Scalar("SELECT CallLogReport_Days FROM User_Master WHERE User_Id = @u", new SqlParameter("@u", uid)));
    }

    [Fact]
    public void DeletesAllTheFoundUsersRights()
    {
        var name = "pd" + Guid.NewGuid().ToString("N")[..8];
        var uid = Convert.ToInt32(Site.Scalar("INSERT INTO User_Master(User_Name) VALUES(@u); SELECT User_Id FROM User_Master WHERE User_Name = @u", new SqlParameter("@u", name)));
        Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report) VALUES (1, @u, 1, 1), (2, @u, 1, 0); INSERT INTO Process_Rights_Reports (Report_Id, User_Id, Report_Days_From) VALUES (1, @u, 5)", new SqlParameter("@u", uid));
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/ProcessRights.aspx");
        site.PostBack(new() { [P + "ddSearch"] = "sUser_Name", [P + "Search_Opr1"] = "=", [P + "txtSearch"] = name, [P + "BtnSearch"] = "Search" });
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "1", [P + "imgBtnDelete.y"] = "1" });
        Assert.Contains("Record delete successfully.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT (SELECT COUNT(*) FROM Process_Rights WHERE User_Id = @u) + (SELECT COUNT(*) FROM Process_Rights_Reports WHERE User_Id = @u)", new SqlParameter("@u", uid))));
    }
}
