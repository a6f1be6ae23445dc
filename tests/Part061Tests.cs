using Xunit;

// CaseDashboard.aspx (Admin): the cases mapped to the signed-in user in a process, searched by state.
public class Part061Tests
{
    [Fact]
    public void SearchListsTheUsersOpenCase()
    {
        Part011Tests.Process1Tables();
        Site.Query("INSERT INTO Process_1_Master (Phone_No, SANAssigned_Date) VALUES ('9061061061', GETDATE())");
        Site.Query("INSERT INTO Input_Master (Process_Id, Input_Name) VALUES (1, 'Part061 Open')");
        Site.Query("IF NOT EXISTS (SELECT User_Id FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1) INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (1, 1, 1)");
        Site.Query("INSERT INTO Case_Mapping (Process_Id, Master_Id, User_Id, Input_Id) SELECT 1, MAX(Master_Id), 1, (SELECT MAX(Input_Id) FROM Input_Master WHERE Input_Name = 'Part061 Open') FROM Process_1_Master WHERE Phone_No = '9061061061'");

        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/CaseDashboard.aspx");
        site.PostBack(new() { ["ddlProcess_Id"] = "1" }, "ddlProcess_Id");
        site.PostBack(new() { ["ddlProcess_Id"] = "1", ["rdoClosed"] = "Open", ["rdoAssigned"] = "Assigned", ["Phone_No"] = "9061061061", ["btnSearch"] = "Search" });
        Assert.Contains("Part061 Open", site.Html);

        Site.Query("UPDATE Process_1_Master SET SANClose_Date = GETDATE() WHERE Phone_No = '9061061061'");
        site.PostBack(new() { ["ddlProcess_Id"] = "1", ["rdoClosed"] = "Open", ["rdoAssigned"] = "Assigned", ["Phone_No"] = "9061061061", ["btnSearch"] = "Search" });
        Assert.Contains("0 Record(s) found.", site.Html);
    }
}
