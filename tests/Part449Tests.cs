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
        var type = "P" + Guid.NewGuid().ToString("N")[..5];
        int typeId = Convert.ToInt32(Site.Scalar("INSERT INTO Attendance_Type_Master (Attendance_Type, Attendance_Color) VALUES (@t, '00FF00'); SELECT SCOPE_IDENTITY()", new SqlParameter("@t", type)));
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
