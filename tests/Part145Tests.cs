using Xunit;

// 145_part: TicketReport.aspx, the ticket report's filter screen: opens TicketReports/Report.aspx with the chosen
// report and filters, and logs the report in the user log.
public class Part145Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SubmitOpensTheReportWithTheFilters()
    {
        Part011Tests.Process1Tables();
        var site = Part043Tests.SignedInAdmin();
        site.Get("TicketReport.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        Assert.Equal("TicketReport.aspx", Site.Scalar("SELECT Form_Url FROM Menu_Master WHERE Menu_Name = 'Ticket Reports'"));
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Ticket_Id"] = "15", [P + "Email_From"] = "a@b.in", [P + "From_Date"] = "01/12/2026",
            [P + "ddlFromhh"] = "17", [P + "ddlfrommm"] = "45", [P + "rdoReportType"] = "Ticket Detail", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("window.open('../TicketReports/Report.aspx?Report=Ticket Detail&Process=1&TicketId=15&FromEmail=a@b.in&FromDate=12/01/2026 17:45','TicketReport'", System.Net.WebUtility.HtmlDecode(site.Html));
        var report = new Uri(site.Address, System.Text.RegularExpressions.Regex.Match(System.Net.WebUtility.HtmlDecode(site.Html), @"window\.open\('([^']+)'").Groups[1].Value);
        Assert.Contains("id=\"CrystalReportViewer1\"", site.Get(report.PathAndQuery));
    }
}
