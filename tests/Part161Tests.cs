using System.Data.SqlClient;
using Xunit;

// Admin/AgentBreakMaster.aspx: the agents' break types.
public class Part161Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";
    const string T = C + "TabContainer1$TabPanel1$";

    static Site Add(string name, string minutes)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AgentBreakMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "Break_Name"] = name, [T + "Break_Time"] = minutes, [T + "Add_To_Staff_Time"] = "on", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void BreakIsSavedOnceByName()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N")[..6];
        Assert.Contains("Record saved sucessfully!!", Add(name, "15").Html);
        var row = Site.Query("SELECT Break_Time, Add_To_Staff_Time FROM Agent_Break_Master WHERE Break_Name = @n", new SqlParameter("@n", name)).Rows;
        Assert.Single(row);
        Assert.Equal(15, Convert.ToInt32(row[0]["Break_Time"]));
        Assert.Contains("Record already Exists.", Add(name, "20").Html);
    }
}
