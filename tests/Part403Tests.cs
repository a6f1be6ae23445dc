using Xunit;

// 403_part: Admin/ACDGraph.aspx, the ACD graph report's filter screen: it lists the chart's fields by name; the search builds
// the CDR condition and opens the report.
public class Part403Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SearchBuildsTheConditionAndOpensTheReport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ACDGraph.aspx");
        Assert.Contains("<option value=\"Call_Offred\">Call Offered(Count)</option>", site.Html);
        site.PostBack(new() { [P + "txtExtentionNo"] = "101", [P + "ddlExtFrom"] = "=", [P + "rbCallType"] = "In", [P + "rbReportType"] = "Extension Wise", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("AND CDR.phone_no = ''101''", site.Html);
        Assert.Contains("AND out_in = ''In''", site.Html);
        Assert.Contains("window.open('ACDGraphReport.aspx?ReportType=Extension Wise'", site.Html);
    }
}
