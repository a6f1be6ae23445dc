using Xunit;

// Admin/ACDReports.aspx: builds the CDR report's search condition from the filters and opens Report.aspx.
public class Part278Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SearchBuildsTheConditionAndOpensTheReport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ACDReports.aspx");
        site.PostBack(new() { [P + "txtCalled"] = "98O'1", [P + "ddlCalled"] = "Like", [P + "txtMinDuration"] = "30", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("AND CDR.called_no Like ''98O''''1''", site.Html);
        Assert.Contains("AND durn >= 30", site.Html);
        Assert.Contains("window.open('Report.aspx?ReportName=&ReportTo=Screen&StartTime=" + DateTime.Now.ToString("dd/MM/yyyy") + " 00:00&EndTime=", site.Html);
    }

    [Fact]
    public void AProcessWithNoAcdCampaignFindsNothing()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ACDReports.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = pid.ToString(), [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("AND CDR.ACD_Code IN(NULL)", site.Html);
        Assert.Contains("window.open('Report.aspx?ReportName=", site.Html);
    }
}
