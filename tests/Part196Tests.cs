using Xunit;

// 196_part: Admin/ConferenceLogReport.aspx, which turns the search fields into the conference report's condition and opens the report.
public class Part196Tests
{
    [Fact]
    public void SearchBuildsTheConditionAndOpensTheReport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ConferenceLogReport.aspx");
        site.PostBack(new() { ["Room_No"] = "12'", ["Channel"] = "SIP", ["StartDate_From"] = "01/12/2026", ["StartDate_FromHH"] = "09", ["StartDate_FromMM"] = "30",
            ["StartDate_To"] = "13/12/2026", ["StartDate_ToHH"] = "18", ["StartDate_ToMM"] = "00", ["Duration_From"] = "x", ["Duration_To"] = "60",
            ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        Assert.Contains("AND Room_No = &#39;12&#39; AND Channel LIKE &#39;%SIP%&#39; AND Start_Time &gt;= &#39;12/01/2026 09:30&#39; AND Start_Time &lt;= &#39;12/13/2026 18:00&#39; AND Duration &lt;= &#39;60&#39;<", site.Html);
        Assert.Contains("window.open('Report.aspx?ConferenceReportName=Log&StartTime=01/12/2026 09:30&EndTime=13/12/2026 18:00'", site.Html);
    }
}
