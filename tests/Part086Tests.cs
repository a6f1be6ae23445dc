using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// Admin/Report.aspx: the AMS chart and its display options (chart type, 3D, legend, size, values), kept over
// post-backs; and the AMS charts that the AMS log report's search (Admin/AMSLogReport.aspx) opens, drawn from the
// agents' state log by the chart's procedure.
public class Part086Tests
{
    [Fact]
    public void ChartTakesTheChosenSize()
    {
        var site = new Site();
        site.Get("Admin/Report.aspx");
        Assert.Contains("<option selected=\"selected\" value=\"Column\">Column</option>", site.Html);
        site.PostBack(new() { ["ddlChartType"] = "Pie", ["rblInclinationAngle"] = "30", ["chartWidth"] = "450", ["chartHeight"] = "90" }, "chartWidth");
        Assert.Matches("id=\"Chart1\"[^>]*width:450px", site.Html);
        Assert.DoesNotMatch("id=\"Chart1\"[^>]*height:90px", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"Pie\">Pie</option>", site.Html);
    }

    // Two agents' states today on extensions of the test's own: the first rang 10 s, talked 120 s on an incoming call
    // and wrapped up 30 s; the second had a 300 s break and a 40 s manual call. The AMS log report's search for those
    // extensions opens the chart, shown with its values.
    internal static Site ChartOfTodaysStates(string reportType, string chart, string ext)
    {
        if (Site.Scalar("SELECT 1 FROM Registered_Report_Master WHERE Report_Type = 'AMS' AND Report_Name = @n", new SqlParameter("@n", reportType)) == null)
            Site.Query("INSERT INTO Registered_Report_Master (Report_Type, Report_Name, Order_No, Report_Status) VALUES ('AMS', @n, 9, 1)", new SqlParameter("@n", reportType));
        const string Today = "CONVERT(datetime, CONVERT(date, GETDATE()))";
        foreach (var (e, agent, state, from, to) in new[] { ("1", "a", "Ringing", 60, 70), ("1", "a", "Incoming", 70, 190), ("1", "a", "Wrapup", 190, 220), ("2", "b", "Break", 60, 360), ("2", "b", "Manual", 3700, 3740) })
            Site.Query($"INSERT INTO AMS_Log (Log_Date, End_Time, Extention_No, Agent_Name, State, Pid, Campaign_Id) VALUES (DATEADD(ss, @f, {Today}), DATEADD(ss, @t, {Today}), @e, @a, @s, 1, 1)",
                new SqlParameter("@f", from), new SqlParameter("@t", to), new SqlParameter("@e", ext + e), new SqlParameter("@a", "ams" + agent + ext), new SqlParameter("@s", state));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AMSLogReport.aspx");
        const string P = Part043Tests.P;
        site.PostBack(new() { [P + "ddlExtFrom"] = ">=", [P + "txtExtentionNo"] = ext + "1", [P + "ddlExtTo"] = "<=", [P + "txtToExtentionNo"] = ext + "2",
            [P + "rbReportType"] = reportType, [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        site.Get("Admin/Report.aspx?ReportType=" + chart);
        site.PostBack(new() { ["ShowValue"] = "on" }, "ShowValue");
        return site;
    }

    // Each chart on the page as "caption/x value=its values", the values in the order of the series.
    internal static List<string> Charts(string html)
    {
        var charts = new List<string>();
        foreach (Match table in Regex.Matches(html, "<table class=\"chart\">(.*?)</table>"))
        {
            var caption = Regex.Match(table.Value, "<caption>(.*?)</caption>").Groups[1].Value;
            foreach (Match row in Regex.Matches(table.Value, "<tr><td>([^<]*)</td>(.*?)</tr>"))
                charts.Add(caption + "/" + row.Groups[1].Value + "=" + string.Join(",", Regex.Matches(row.Groups[2].Value, "</span> ([^<]*)</td>").Select(m => m.Groups[1].Value)));
        }
        return charts;
    }

    [Theory]
    [InlineData("Agent Summary", "AgentSummary", "/amsa{0}=1,0,0,1,0,0,120,0,0,10,0,0,0,30", "/amsb{0}=0,0,1,0,1,0,0,40,0,0,0,0,300,0")]
    [InlineData("Date Wise Summary", "DateWiseSummary", "/{1}=1,0,1,1,1,0,120,40,0,10,0,0,300,30", null)]
    [InlineData("Agent TimeWise Summary", "AgentTimeWiseSummary", "amsa{0}/0=1,0,0,1,0,0,120,0,0,10,0,0,0,30", "amsb{0}/1=0,0,1,0,0,0,0,40,0,0,0,0,0,0")]
    [InlineData("Agent Date Wise Summary", "AgentDateWiseSummary", "amsa{0}/{1}=1,0,0,1,0,0,120,0,0,10,0,0,0,30", "amsb{0}/{1}=0,0,1,0,1,0,0,40,0,0,0,0,300,0")]
    public void ChartsSumTheAgentsStatesOfTheSearch(string reportType, string chart, string first, string second)
    {
        var ext = "8" + Random.Shared.Next(10000, 99999);
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        try
        {
            var charts = Charts(ChartOfTodaysStates(reportType, chart, ext).Html);
            Assert.Contains(string.Format(first, ext, today), charts);
            if (second != null) Assert.Contains(string.Format(second, ext, today), charts);
        }
        finally { Site.Query("DELETE FROM AMS_Log WHERE Extention_No LIKE @e", new SqlParameter("@e", ext + "%")); }
    }
}
