using System.Data.SqlClient;
using Xunit;

// 449_part: AttendancePreviewReport.aspx (AttendancePreviewReport) shows the attendance register that
// AttendanceReports.aspx chose (a row per agent, a column per day) and exports it.
public class Part449Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void TheChosenMonthsRegisterIsShownAndExported()
    {
        var agent = "att" + Guid.NewGuid().ToString("N")[..6];
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Emp_Code) VALUES (@a, 'E449')", new SqlParameter("@a", agent));
        // The attendance types as Part113Tests makes them, the present one coloured.
        if (Site.Query("SELECT 1 FROM Attendance_Type_Master").Rows.Count == 0)
            Site.Query("INSERT INTO Attendance_Type_Master (Attendance_Type, IsPresent, IsAbsent, IsHalfDay) VALUES ('Present', 1, 0, 0), ('Absent', 0, 1, 0)");
        var present = Site.Query("SELECT Attendance_Type_Id, Attendance_Type FROM Attendance_Type_Master WHERE IsPresent = 1").Rows[0];
        int typeId = Convert.ToInt32(present[0]);
        var type = (string)present[1];
        Site.Query("UPDATE Attendance_Type_Master SET Attendance_Color = '00FF00' WHERE Attendance_Type_Id = @t", new SqlParameter("@t", typeId));
        var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 3);
        Site.Query("INSERT INTO Attendance_Register (Attendance_Date, Agent_Name, Attendance_Type) VALUES (@d, @a, @t)", new SqlParameter("@d", day), new SqlParameter("@a", agent), new SqlParameter("@t", typeId));

        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceReports.aspx");
        site.PostBack(new() { [P + "Date_Month"] = day.Month.ToString(), [P + "Date_Year"] = day.Year.ToString(), [P + "btnSearch"] = "Search" });
        var html = site.Get("AttendancePreviewReport.aspx");
        Assert.Contains("Attendance Register for ", html);
        Assert.Matches($"<td>{agent}</td>(<td>[^<]*</td>){{4}}<td style=\"background-color:Lime;\">{type}</td>", html);

        var csv = site.PostBack(new() { ["ddlExportTo"] = ".csv", ["txtFileName"] = "register", ["btnExport"] = "Export" });
        Assert.Contains($"E449, {agent}, ", csv);
        Assert.Contains($", {type}, ", csv);
    }
}
