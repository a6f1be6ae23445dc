using System.Data.SqlClient;
using Xunit;

// AttendanceShiftMaster.aspx: the attendance shifts (name, hours, half-day duration, agent group).
public class Part282Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";
    const string T = C + "TabContainer1$TabPanel1$";

    static Site Add(string name, string group)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceShiftMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "Shift_Name"] = name, [T + "From_Hrs"] = "09", [T + "From_MM"] = "30", [T + "To_Hr"] = "18", [T + "To_Mm"] = "00",
            [T + "Half_Day_Duration"] = "240", [T + "Agent_Group_Id"] = group, [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void ShiftIsSavedOnceByName()
    {
        var name = "S" + Guid.NewGuid().ToString("N")[..8];
        var group = Site.Scalar("INSERT INTO AgentGroup_Master (Group_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)).ToString();
        Assert.Contains("Record saved sucessfully!!", Add(name, group).Html);
        var row = Site.Query("SELECT From_Hrs, To_Hrs, Half_Day_Duration, Agent_Group_Id FROM Attendance_Shift_Master WHERE Shift_Name = @n", new SqlParameter("@n", name)).Rows;
        Assert.Single(row);
        Assert.Equal("09:30:00", row[0]["From_Hrs"]);
        Assert.Equal("18:00:00", row[0]["To_Hrs"]);
        Assert.Equal(240, Convert.ToInt32(row[0]["Half_Day_Duration"]));
        Assert.Equal(group, row[0]["Agent_Group_Id"].ToString());
        Assert.Contains("Shift already Exists", Add(name, group).Html);
    }
}
