using System.Data.SqlClient;
using Xunit;

// 539_part: cp/AgentMaster.aspx, the agent master: adds an agent (process, campaigns, flags) and keeps names unique.
public class Part539Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static void Add(Site site, string name)
    {
        site.Get("cp/AgentMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "dtProcessName"] = "1" }, P + "dtProcessName");
        site.PostBack(new() { [P + "txtAgentName"] = name, [P + "Emp_Code"] = "E539", [P + "dtProcessName"] = "1", [P + "Campaign_Name"] = "1", [P + "Skill_Level"] = "4",
            [P + "chkViewReport"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
    }

    [Fact]
    public void AnAgentIsAddedOnce()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "a" + Guid.NewGuid().ToString("N")[..8];
        Add(site, name);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Emp_Code, Pid, Skill_Level, View_Report FROM Admin_Agent_Master WHERE Agent_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("E539", row["Emp_Code"]);
        Assert.Equal(1, Convert.ToInt32(row["Pid"]));
        Assert.Equal(4, Convert.ToInt32(row["Skill_Level"]));
        Assert.True((bool)row["View_Report"]);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = @n", new SqlParameter("@n", name))));

        Add(site, name);
        Assert.Contains("Record already Exists.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name = @n", new SqlParameter("@n", name))));
    }

    // "Insert" on a row of the report rights grid puts a new, empty row in its place.
    [Fact]
    public void InsertInTheReportRightsGridAddsARow()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/AgentMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new(), P + "LinkButtonAddLink1");
        site.PostBack(new(), P + "gvReportRights$ctl02$ctl00");
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(site.Html, "gvReportRights\\$ctl0\\d\\$Report_Id").Count);
    }
}
