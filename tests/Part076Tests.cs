using System.Data.SqlClient;
using Xunit;

// 076_part: Admin/ProcessGroupRights.aspx, process and report rights given to every user of a user group.
public class Part076Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SaveGivesTheGroupsUsersTheRights()
    {
        var tag = Guid.NewGuid().ToString("N")[..8];
        var empty = Convert.ToInt32(Site.Scalar("INSERT INTO User_Mastre_Group_Rights(Group_Name) VALUES(@g); SELECT SCOPE_IDENTITY()", new SqlParameter("@g", "E" + tag)));
        var gid = Convert.ToInt32(Site.Scalar("INSERT INTO User_Mastre_Group_Rights(Group_Name) VALUES(@g); SELECT SCOPE_IDENTITY()", new SqlParameter("@g", "G" + tag)));
        var uid = Convert.ToInt32(Site.Scalar("INSERT INTO User_Master(User_Name,User_Group_Id) VALUES(@u, @g); SELECT User_Id FROM User_Master WHERE User_Name = @u",
            new SqlParameter("@u", "U" + tag), new SqlParameter("@g", gid)));
        var rid = Convert.ToInt32(Site.Scalar("INSERT INTO Report_Master(Report_Name,Pid) VALUES(@r,0); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", "R" + tag)));

        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ProcessGroupRights.aspx");
        site.PostBack(new() { [P + "ddlUserGroup"] = empty.ToString(), [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("No User for this Group.", site.Html);
        site.PostBack(new(), P + "LinkButtonAddLink1");
        var row = P + "gvRights$ctl02$";
        var process = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(site.Html, "value=\"([^\"]*)\"[^>]*name=\"" + System.Text.RegularExpressions.Regex.Escape(row + "Process_Name")).Groups[1].Value);
        site.PostBack(new() { [P + "ddlUserGroup"] = gid.ToString(), [row + "View_Process"] = "on", [P + "CallLogReport_Days"] = "7", [P + "Edit_Calllog"] = "on",
            [P + "gvDetails1$ctl02$Report_Id"] = rid.ToString(), [P + "gvDetails1$ctl02$Report_Days_From"] = "30", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully.", site.Html);
        Assert.Equal(true, Site.Scalar("SELECT View_Process FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = @u AND Process_Name = @p",
            new SqlParameter("@u", uid), new SqlParameter("@p", process)));
        Assert.Equal(30m, Site.Scalar("SELECT Report_Days_From FROM Process_Rights_Reports WHERE User_Id = @u AND Report_Id = @r", new SqlParameter("@u", uid), new SqlParameter("@r", rid)));
        Assert.Equal(7, Site.Scalar("SELECT CallLogReport_Days FROM User_Master WHERE User_Id = @u", new SqlParameter("@u", uid)));
    }
}
