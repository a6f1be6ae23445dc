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
    // The register of a new agent present on the 3rd, opened as the existing case opens it.
    static (Site site, string agent, string type) Register()
    {
        var agent = "att" + Guid.NewGuid().ToString("N")[..6];
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Emp_Code) VALUES (@a, 'E449')", new SqlParameter("@a", agent));
        if (Site.Query("SELECT 1 FROM Attendance_Type_Master").Rows.Count == 0)
            Site.Query("INSERT INTO Attendance_Type_Master (Attendance_Type, IsPresent, IsAbsent, IsHalfDay) VALUES ('Present', 1, 0, 0), ('Absent', 0, 1, 0)");
        var present = Site.Query("SELECT Attendance_Type_Id, Attendance_Type FROM Attendance_Type_Master WHERE IsPresent = 1").Rows[0];
        Site.Query("UPDATE Attendance_Type_Master SET Attendance_Color = '00FF00' WHERE Attendance_Type_Id = @t", new SqlParameter("@t", present[0]));
        var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 3);
        Site.Query("INSERT INTO Attendance_Register (Attendance_Date, Agent_Name, Attendance_Type) VALUES (@d, @a, @t)", new SqlParameter("@d", day), new SqlParameter("@a", agent), new SqlParameter("@t", present[0]));
        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceReports.aspx");
        site.PostBack(new() { [P + "Date_Month"] = day.Month.ToString(), [P + "Date_Year"] = day.Year.ToString(), [P + "btnSearch"] = "Search" });
        site.Get("AttendancePreviewReport.aspx");
        return (site, agent, (string)present[1]);
    }

    [Fact]
    public void TheSortedRegisterKeepsItsColours()
    {
        var (site, agent, type) = Register();
        var html = site.PostBack(new() { ["__EVENTARGUMENT"] = "Sort$Agent_Name" }, "gvLogTable");
        Assert.Matches($"<td>{agent}</td>(<td>[^<]*</td>){{4}}<td style=\"background-color:Lime;\">{type}</td>", html);
    }

    [Fact]
    public void ThePdfExportIsSentToTheUserAlone()
    {
        var (site, _, _) = Register();
        var name = "register" + Guid.NewGuid().ToString("N")[..8];
        var pdf = site.PostBack(new() { ["ddlExportTo"] = ".pdf", ["txtFileName"] = name, ["btnExport"] = "Export" });
        Assert.StartsWith("%PDF", pdf);
        // Not left in the site's public folder for others to fetch.
        Assert.DoesNotContain("%PDF", new Site().Get("temp/" + name + ".pdf"));
    }
}
