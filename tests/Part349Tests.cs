using Xunit;

// 349_part: Admin/AMSLogReport.aspx, the agent state (AMS) log report's filter screen.
public class Part349Tests
{
    [Fact]
    public void SearchBuildsTheLogQueryAndOpensTheReport()
    {
        if (Site.Scalar("SELECT 1 FROM Registered_Report_Master WHERE Report_Type = 'AMS' AND Report_Name = 'Log'") == null)
            Site.Query("INSERT INTO Registered_Report_Master (Report_Type, Report_Name, Order_No, Report_Status) VALUES ('AMS', 'Log', 1, 1)");
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1").Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process) VALUES(1,1,'True')");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AMSLogReport.aspx");
        const string P = Part043Tests.P;
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "rbReportType"] = "Log", [P + "txtCaller"] = "98000", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("AND Ams_Log.Caller_Id >='98000' AND ( Ams_Log.Pid =1)", site.Html);
        Assert.Contains("window.open('Report.aspx?ReportType=Log&ReportTo=Screen&StartTime=", site.Html);
    }

    [Fact]
    public void AdminSearchesAllProcessesWhenNoneIsChosen()
    {
        if (Site.Scalar("SELECT 1 FROM Registered_Report_Master WHERE Report_Type = 'AMS' AND Report_Name = 'Log'") == null)
            Site.Query("INSERT INTO Registered_Report_Master (Report_Type, Report_Name, Order_No, Report_Status) VALUES ('AMS', 'Log', 1, 1)");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AMSLogReport.aspx");
        const string P = Part043Tests.P;
        site.PostBack(new() { [P + "rbReportType"] = "Log", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("window.open('Report.aspx?ReportType=Log&ReportTo=Screen&StartTime=", site.Html);
    }
}
