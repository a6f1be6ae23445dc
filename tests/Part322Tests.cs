using Xunit;

// AttendanceReports.aspx: the attendance filter hands its query to the preview or the spreadsheet page.
public class Part322Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SearchOpensThePreviewOrTheSpreadsheet()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceReports.aspx");
        site.PostBack(new() { [P + "Date_Month"] = "3", [P + "btnSearch"] = "Search" });
        Assert.Contains("window.open('AttendancePreviewReport.aspx')", site.Html);
        site.PostBack(new() { [P + "Date_Month"] = "3", [P + "ReportTo"] = "Excel", [P + "btnSearch"] = "Search" });
        Assert.Contains("window.open('PreviewReportExcel.aspx')", site.Html);
    }
}
