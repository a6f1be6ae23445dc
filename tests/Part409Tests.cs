using System.Data.SqlClient;
using Xunit;

// 409_part: PreviewReportExcel.aspx logs the report's query for the export service and waits for its file.
public class Part409Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void LogsTheReportQueryForExport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceReports.aspx");
        site.PostBack(new() { [P + "Date_Month"] = "3", [P + "ReportTo"] = "Excel", [P + "btnSearch"] = "Search" });
        site.Get("PreviewReportExcel.aspx");
        var uid = Convert.ToString(Site.Scalar("SELECT MAX(uid) FROM EXCEL_FILE_LOG"));
        var row = Site.Query("SELECT ExceL_Query, File_Status, FileName FROM EXCEL_FILE_LOG WHERE uid = @u", new SqlParameter("@u", int.Parse(uid))).Rows[0];
        Assert.Contains("Attendance", Convert.ToString(row[0]));
        Assert.Equal(false, row[1]);

        Site.Query("UPDATE EXCEL_FILE_LOG SET Message = 'Done' WHERE uid = @u", new SqlParameter("@u", int.Parse(uid)));
        site.PostBack(new(), "Timer1");
        Assert.Contains("href=\"temp/" + row[2] + ".csv\"", site.Html);
    }
}
