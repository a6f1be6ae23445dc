using System.Data.SqlClient;
using Xunit;

// AttendanceEntryAgent.aspx: an agent's attendance by day (a calendar of the dates asked, absent where there was no log-in), saved as marked.
public class Part113Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void DayWithoutLogInShowsAbsentAndIsSavedAsMarked()
    {
        var agent = "att" + Guid.NewGuid().ToString("N")[..6];
        var group = Convert.ToString(Site.Scalar("INSERT INTO AgentGroup_Master (Group_Name) VALUES (@a); SELECT SCOPE_IDENTITY()", new SqlParameter("@a", agent)));
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Group_Id) VALUES (@a, @g)", new SqlParameter("@a", agent), new SqlParameter("@g", int.Parse(group)));
        if (Site.Query("SELECT 1 FROM Attendance_Type_Master").Rows.Count == 0)
            Site.Query("INSERT INTO Attendance_Type_Master (Attendance_Type, IsPresent, IsAbsent, IsHalfDay) VALUES ('Present', 1, 0, 0), ('Absent', 0, 1, 0)");
        var absent = Convert.ToString(Site.Scalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsAbsent = 1"));
        var present = Convert.ToString(Site.Scalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsPresent = 1"));
        var day = DateTime.Today.ToString("dd/MM/yyyy");

        var site = Part011Tests.Admin();
        site.Get("AttendanceEntryAgent.aspx");
        site.PostBack(new() { [P + "Group_Id"] = group }, P + "Group_Id");
        site.PostBack(new() { [P + "Group_Id"] = group, [P + "Agent_Name"] = agent, [P + "Attendance_Date"] = day, [P + "btnQuery"] = "Query" });
        Assert.Contains("<option selected=\"selected\" value=\"" + absent + "\">", site.Html);

        site.PostBack(new() { [P + "Group_Id"] = group, [P + "Agent_Name"] = agent, [P + "Attendance_Date"] = day, [P + "gvAttendanceEntry$ctl02$Attendance_Type"] = present,
            [P + "gvAttendanceEntry$ctl02$Note"] = "late", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Attendance updated successfully.", site.Html);
        var row = Site.Query("SELECT Attendance_Type, Note FROM Attendance_Register WHERE Agent_Name = @a", new SqlParameter("@a", agent)).Rows[0];
        Assert.Equal(present, Convert.ToString(row[0]));
        Assert.Equal("late", row[1]);

        // Asked again from that day to that day, the saved day shows as marked.
        site.PostBack(new() { [P + "Group_Id"] = group, [P + "Agent_Name"] = agent, [P + "Attendance_Date"] = day, [P + "To_Date"] = day, [P + "btnQuery"] = "Query" });
        Assert.Contains("<option selected=\"selected\" value=\"" + present + "\">", site.Html);
    }
}
