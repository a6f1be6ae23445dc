using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// Admin/ACDGraphReport.aspx: the ACD chart and its display options, kept over post-backs; and the ACD charts that the
// ACD graph search (Admin/ACDGraph.aspx) opens, drawn from the calls (CDR) by the chart's procedure.
public class Part427Tests
{
    [Fact]
    public void ChartTakesTheChosenTypeAndSize()
    {
        var site = new Site();
        site.Get("Admin/ACDGraphReport.aspx");
        Assert.Contains("<option selected=\"selected\" value=\"Column\">Column</option>", site.Html);
        site.PostBack(new() { ["ddlChartType"] = "Line", ["rblInclinationAngle"] = "60", ["chartWidth"] = "80", ["chartHeight"] = "320" }, "chartHeight");
        Assert.Matches("id=\"Chart1\"[^>]*height:320px", site.Html);
        Assert.DoesNotMatch("id=\"Chart1\"[^>]*width:80px", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"Line\">Line</option>", site.Html);
    }

    // Today's calls on two extensions of the test's own: on the first (ACD code ...1), one answered incoming call (5 s
    // before ringing, 10 s ringing, 120 s talk) and one abandoned (15 s before ringing); on the second (...2), one
    // outgoing call. The ACD graph search for those extensions, with every field that it lists chosen (CDR_State_Master's
    // seed), opens the chart with its values.
    [Theory]
    [InlineData("Date Wise", "/{2}=2,1,1,1,10,10,10,120,2", null)]
    [InlineData("Extension Wise", "/{0}1=2,0,1,1,10,10,10,120,1", "/{0}2=0,1,0,0,0,0,0,0,1")]
    [InlineData("Group Wise", "/{1}1=2,0,1,1,10,10,10,120,1", "/{1}2=0,1,0,0,0,0,0,0,1")]
    public void ChartsSumTheCallsOfTheSearch(string reportType, string first, string second)
    {
        var ext = "7" + Random.Shared.Next(10000, 99999);
        var acd = Random.Shared.Next(70000, 99999).ToString();
        const string T = "DATEADD(ss, {0}, CONVERT(datetime, CONVERT(date, GETDATE())))";
        string At(int s) => string.Format(T, s);
        Site.Query($@"INSERT INTO CDR (start_time, acd_time, agent_time, end_time, phone_no, out_in, acd_code, agent_name) VALUES ({At(60)}, {At(65)}, {At(75)}, {At(195)}, @e1, 'In', @a1, 'acd427a');
            INSERT INTO CDR (start_time, acd_time, end_time, phone_no, out_in, acd_code) VALUES ({At(300)}, {At(315)}, {At(330)}, @e1, 'In', @a1);
            INSERT INTO CDR (start_time, end_time, phone_no, out_in, acd_code, agent_name) VALUES ({At(400)}, {At(460)}, @e2, 'Out', @a2, 'acd427b')",
            new SqlParameter("@e1", ext + "1"), new SqlParameter("@e2", ext + "2"), new SqlParameter("@a1", acd + "1"), new SqlParameter("@a2", acd + "2"));
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("Admin/ACDGraph.aspx");
            const string P = Part043Tests.P;
            var form = Site.Hidden(site.Html).ToList();
            form.AddRange(new Dictionary<string, string> { [P + "ddlExtFrom"] = ">=", [P + "txtExtentionNo"] = ext + "1", [P + "ddlExtTo"] = "<=", [P + "txtToExtentionNo"] = ext + "2",
                [P + "rbReportType"] = reportType, [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
            var listed = Regex.Match(site.Html, "<select[^>]*Acd_Status.*?</select>", RegexOptions.Singleline).Value;
            form.AddRange(Regex.Matches(listed, "value=\"([^\"]*)\"").Select(m => new KeyValuePair<string, string>(P + "Acd_Status", m.Groups[1].Value)));
            site.Post(site.Address.PathAndQuery, new FormUrlEncodedContent(form));
            site.Get("Admin/ACDGraphReport.aspx?ReportType=" + reportType);
            site.PostBack(new() { ["ShowValue"] = "on" }, "ShowValue");
            var charts = Part086Tests.Charts(site.Html);
            var today = DateTime.Now.ToString("dd/MM/yyyy");
            Assert.Contains(string.Format(first, ext, acd, today), charts);
            if (second != null) Assert.Contains(string.Format(second, ext, acd, today), charts);
        }
        finally { Site.Query("DELETE FROM CDR WHERE phone_no IN (@e1, @e2)", new SqlParameter("@e1", ext + "1"), new SqlParameter("@e2", ext + "2")); }
    }
}
