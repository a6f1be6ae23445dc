using System.Data.SqlClient;
using Xunit;

// 306_part: BriefingMaster.aspx, the briefing master (add and save a briefing for a process; names taken once).
public class Part306Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static string Save(string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("BriefingMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "1", [C + "imgBtnAdd.y"] = "1" });
        return site.PostBack(new() { [C + "TabContainer1$TabPanel1$BriefingName"] = name, [C + "TabContainer1$TabPanel1$ProcessMasterList"] = "1", [C + "TabContainer1$TabPanel1$IsActive"] = "on",
            [C + "TabContainer1$TabPanel1$txtScript"] = "<b>Offer</b>", [C + "imgBtnSave.x"] = "1", [C + "imgBtnSave.y"] = "1" });
    }

    [Fact]
    public void SavesABriefingAndLogsIt()
    {
        var name = "Brf" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully", Save(name));
        var row = Site.Query("SELECT Briefing_Id, Briefing_Script, Process_Id FROM Briefing_Master WHERE Briefing_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("&lt;b&gt;Offer&lt;/b&gt;", row["Briefing_Script"]);
        Assert.Equal(1, Convert.ToInt32(row["Process_Id"]));
        Assert.Equal("Add", Site.Scalar("SELECT Status FROM Briefing_User_Log WHERE Briefing_Id = @b", new SqlParameter("@b", row["Briefing_Id"])));
    }

    [Fact]
    public void RefusesABriefingNameThatExists()
    {
        var name = "Dup" + Guid.NewGuid().ToString("N")[..8];
        Save(name);
        Assert.Contains("Briefing Name already Exists.", Save(name));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Briefing_Master WHERE Briefing_Name = @n", new SqlParameter("@n", name))));
    }
}
