using Xunit;

// 289_part: TicketReports/Report.aspx opens the ticket report named in the query string in the report viewer.
public class Part289Tests
{
    [Fact]
    public void OpensTheNamedReport()
    {
        Assert.Contains("<div id=\"CrystalReportViewer1\" style=\"width:1000px;\">", new Site().Get("TicketReports/Report.aspx?Report=Ticket%20Summery&Process=1"));
        Assert.Contains("Report Name Not Found !!", new Site().Get("TicketReports/Report.aspx"));
    }
}
