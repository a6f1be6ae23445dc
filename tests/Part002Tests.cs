using System.Data.SqlClient;
using Xunit;

// 002_part: cp/PreviewPBXReport.aspx, the call log with recordings that cp/AdminReport.aspx opens for its PBX call log
// (PID): a call's recording played, and the ticked calls' recordings zipped, through the recording API (RecordingApi).
[Collection("Outside")]
public class Part002Tests
{
    const string P = Part043Tests.P;

    // A process of its own with one customer and two recorded calls, searched on the report screen as a PBX call log
    // (which wants the PBX's address in Company_Setup), then its preview opened.
    static Site Preview(out int pid, int perPage = 0)
    {
        var site = Part043Tests.SignedInAdmin();
        pid = Part074Tests.CreateProcess(site, "P002" + Guid.NewGuid().ToString("N")[..6]);
        var p = new SqlParameter("@p", pid);
        Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 1); UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = @p", p);
        var master = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust002', '9800000201'); SELECT SCOPE_IDENTITY()");
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks, Agent_Name, Start_Time, Phone_No, CRM_Unique_Id, Unique_Id, Call_Connected) VALUES (@m, 'First', 'agent1', DATEADD(ss, -10, GETDATE()), '9800000201', 'CRM0021', 'U0021', 1), (@m, 'Second', 'agent1', GETDATE(), '9800000201', 'CRM0022', 'U0022', 1);" +
            $" INSERT INTO Process_{pid}_SubLog (CRM_Unique_Id, Unique_Id, Call_Type, Durn, Rec_File) VALUES ('CRM0021', 'U0021', 'OUT', 1.3, 'rec0021.wav'), ('CRM0022', 'U0022', 'OUT', 0.45, '')", new SqlParameter("@m", master));
        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "rdoReportType"] = "PBX Call Log" }, P + "rdoReportType$4");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "rdoReportType"] = "PBX Call Log", [P + "Customer_Name"] = "Cust002", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains($"window.open('PreviewPBXReport.aspx?PID={pid}&recordPerPageQ=0')", site.Html);
        site.Get($"cp/PreviewPBXReport.aspx?PID={pid}&recordPerPageQ={perPage}");
        return site;
    }

    static void WithPbx(Action a)
    {
        var before = Site.Query("SELECT Ip_Address, Wave_Address FROM Company_Setup").Rows[0];
        Site.Query("UPDATE Company_Setup SET Ip_Address = '127.0.0.1', Wave_Address = '127.0.0.1'");
        try { a(); }
        finally { Site.Query("UPDATE Company_Setup SET Ip_Address = @i, Wave_Address = @w", new SqlParameter("@i", before[0]), new SqlParameter("@w", before[1])); }
    }

    [Fact]
    public void PlaysACallsRecordingFromTheRecordingApi() => WithPbx(() =>
    {
        var site = Preview(out _);
        Assert.Contains("title=\"CRM0022\"", site.Html);
        using var api = new Outside("{\"data\":[\"http://127.0.0.1:8091/rec/rec0021.wav\"],\"message\":\"ok\"}");
        site.PostBack(new(), "gvLogTable$ctl02$playFile");
        Assert.Equal("/RecordingApi", api.Requests[0].Path);
        Assert.StartsWith("{\"filelist\":[\"rec0021.wav\"],\"zipfilename\":\"\",\"api\":\"http://127.0.0.1\",\"calltype\":\"play\"", api.Requests[0].Body);
        Assert.Contains("src=\"http://127.0.0.1:8091/rec/rec0021.wav\"", site.Html);
    });

    // One call a page: Edit on the second page opens the call shown there.
    [Fact]
    public void EditOnTheSecondPageOpensThatPagesCall() => WithPbx(() =>
    {
        var site = Preview(out int pid, 1);
        site.PostBack(new() { ["__EVENTARGUMENT"] = "Page$2" }, "gvLogTable");
        var shown = Site.Scalar($"SELECT Log_Id FROM Process_{pid}_Log WHERE CRM_Unique_Id = @c", new SqlParameter("@c", site.Html.Contains("title=\"CRM0021\"") ? "CRM0021" : "CRM0022"));
        site.PostBack(new() { ["__EVENTARGUMENT"] = "Edit$0" }, "gvLogTable");
        Assert.Contains($"&LogId={shown}&", site.Html);
    });

    [Fact]
    public void ZipsTheTickedCallsRecordings() => WithPbx(() =>
    {
        var site = Preview(out int pid);
        using var api = new Outside("{\"data\":[],\"message\":\"queued\"}");
        site.PostBack(new() { ["gvLogTable$ctl02$chkSelect"] = "on", ["gvLogTable$ctl03$chkSelect"] = "on", ["btnDownload"] = "Download" });
        Assert.StartsWith("{\"filelist\":[\"rec0021.wav\",\"U0022\"],\"zipfilename\":\"", api.Requests[0].Body);
        Assert.Contains("\"calltype\":\"zip\"", api.Requests[0].Body);
        Assert.Contains("id=\"lnkDownloadZip\"", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Recording_Zip WHERE Pid = @p", new SqlParameter("@p", pid))));
    });
}
