using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 571_part: cp/PreviewConfReport.aspx shows the searched call log with its recordings (asked of the recording
// service, setting RecordingApi, which shows them in a popup); the ticked rows' recordings are asked for as a zip,
// logged in Recording_Zip, and its download link opens.
[Collection("Outside")]
public class Part571Tests
{
    const string P = Part043Tests.P;

    // A new process whose log holds one call for each (recording file, call id) given, searched by the admin on the admin
    // report's call log with recordings: the session search that the preview pages show. Returns the pid.
    internal static int SearchedCallLog(Site site, params (string File, string Crm)[] calls)
    {
        var pid = Part074Tests.CreateProcess(site, "Calls " + DateTime.Now.Ticks % 100000);
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = @p AND View_Report = 1", new SqlParameter("@p", pid)).Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        Site.Query($"INSERT INTO Process_Log (Pid, Field_Description, Field_Name, Field_Type, Field_Length, Control_Type, Order_No, Show_In_CallLog) VALUES (@p, 'Rec File Name', 'rec_file_name', 'Varchar', 100, 'Text Box', 2, 1); ALTER TABLE Process_{pid}_Log ADD rec_file_name varchar(100)", new SqlParameter("@p", pid));
        foreach (var (file, crm) in calls)
        {
            var phone = "98000571" + Array.IndexOf(calls, (file, crm));
            var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES (@n, @ph); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "Cust " + file), new SqlParameter("@ph", phone));
            Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks, Agent_Name, Start_Time, Phone_No, rec_file_name, CRM_Unique_Id) VALUES (@m, 'Called', 'agent1', GETDATE(), @ph, @f, @c)", new SqlParameter("@m", id), new SqlParameter("@ph", phone), new SqlParameter("@f", file), new SqlParameter("@c", crm));
        }
        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "rdoReportFields$0"] = "All", [P + "rdoReportType"] = "Call Log With Recording APP", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        return pid;
    }

    [Fact]
    public void TickedRecordingsAreAskedForAsAZipOnceThePlayPopupIsClosed()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = SearchedCallLog(site, ("a571.wav", "c571a"), ("b571.wav", "c571b"));
        using var service = new Outside("{\"data\":[\"http://127.0.0.1/a571.wav\"],\"message\":\"queued\"}");
        site.Get($"cp/PreviewConfReport.aspx?PID={pid}&recordPerPageQ=0");
        Assert.Contains("<td>a571.wav</td>", site.Html);
        Assert.Contains("<td>http://127.0.0.1/a571.wav</td>", site.Html);
        var ticks = Regex.Matches(site.Html, @"name=""(gvLogTable\$ctl\d+\$chkSelect)""").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(2, ticks.Count);
        site.PostBack(new() { ["ImageButton2.x"] = "3", ["ImageButton2.y"] = "3" });
        Assert.DoesNotContain("id=\"pnlPlay\"", site.Html);
        site.PostBack(ticks.ToDictionary(t => t, t => "on").Append(new("btnDownload", "Download")).ToDictionary(x => x.Key, x => x.Value));

        Assert.Equal(2, service.Requests.Count);
        var zip = service.Requests[1].Body;
        Assert.Contains("\"FileName\":[\"a571.wav\",\"b571.wav\"]", zip);
        Assert.Contains("\"RequestType\":\"zip\"", zip);
        var name = Regex.Match(zip, "\"ZipFilename\":\"([^\"]+)\"").Groups[1].Value;
        Assert.Equal(pid.ToString(), Site.Scalar("SELECT PID FROM Recording_Zip WHERE Zip_File_Name = @z", new SqlParameter("@z", name)).ToString());
        site.PostBack(new(), "lnkDownloadZip");
        Assert.Contains("DownloadZip.aspx?Zip=" + name, site.Html);
    }

    [Fact]
    public void DownloadWithNoRowTickedAsksForNothing()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = SearchedCallLog(site, ("n571.wav", "c571n"));
        site.Get($"cp/PreviewConfReport.aspx?PID={pid}&recordPerPageQ=0");
        using var service = new Outside("{}");

        site.PostBack(new() { ["btnDownload"] = "Download" });

        Assert.Empty(service.Requests);
        Assert.DoesNotContain("id=\"lnkDownloadZip\"", site.Html);
    }

    [Fact]
    public void ExportIsHiddenFromAUserWithoutExportRights()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = SearchedCallLog(site, ("e571.wav", "c571e"));
        Site.Query("UPDATE Process_Rights SET Export_Data = 0 WHERE User_Id = 1 AND Process_Id = @p", new SqlParameter("@p", pid));
        using var service = new Outside("{\"data\":[],\"message\":\"queued\"}");
        site.Get($"cp/PreviewConfReport.aspx?PID={pid}&recordPerPageQ=0");
        Assert.Contains("<td>e571.wav</td>", site.Html);
        Assert.DoesNotContain("id=\"btnExport\"", site.Html);
    }
}
