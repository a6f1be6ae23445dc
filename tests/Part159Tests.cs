using Xunit;

// 159_part: Admin/FileReports.aspx picks a process, its campaigns and files, and opens the file report.
public class Part159Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AProcessListsItsCampaignsAndOpensTheReport()
    {
        var site = Part043Tests.SignedInAdmin();
        string name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(site, name);
        Site.Query("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1)", new("@n", name + "C"), new("@p", pid));
        site = Part043Tests.SignedInAdmin();
        site.Get("Admin/FileReports.aspx");
        Assert.Contains($">{name}</option>", site.Html);
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        Assert.Contains($">{name}C</option>", site.Html);
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "ReportType"] = "Date Wise", [P + "From_Date"] = "01/01/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains($"window.open('Report.aspx?ProcessId={pid}&FromDate=01/01/2026&ToDate=&FileReports=FileReport&ReportName=Date Wise'", site.Html);
    }
}
