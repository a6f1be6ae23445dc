using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 571_part: cp/PreviewConfReport.aspx shows the searched call log with its recordings (asked of the recording
// service, setting RecordingApi); the ticked rows' recordings are asked for as a zip, logged in Recording_Zip, and
// its download link opens.
[Collection("Outside")]
public class Part571Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void TickedRecordingsAreAskedForAsAZip()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P571 " + DateTime.Now.Ticks % 100000);
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = @p AND View_Report = 1", new SqlParameter("@p", pid)).Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        Site.Query($"INSERT INTO Process_Log (Pid, Field_Description, Field_Name, Field_Type, Field_Length, Control_Type, Order_No, Show_In_CallLog) VALUES (@p, 'Rec File Name', 'rec_file_name', 'Varchar', 100, 'Text Box', 2, 1); ALTER TABLE Process_{pid}_Log ADD rec_file_name varchar(100)", new SqlParameter("@p", pid));
        foreach (var (cust, file, phone) in new[] { ("Cust571a", "a571.wav", "9800057101"), ("Cust571b", "b571.wav", "9800057102") })
        {
            var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES (@n, @ph); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", cust), new SqlParameter("@ph", phone));
            Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks, Agent_Name, Start_Time, Phone_No, rec_file_name) VALUES (@m, 'Rem571', 'agent1', GETDATE(), @ph, @f)", new SqlParameter("@m", id), new SqlParameter("@ph", phone), new SqlParameter("@f", file));
        }
        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "rdoReportFields$0"] = "All", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        site.Get($"cp/PreviewConfReport.aspx?PID={pid}&recordPerPageQ=0");
        Assert.Contains("<td>a571.wav</td>", site.Html);
        var ticks = Regex.Matches(site.Html, @"name=""(gvLogTable\$ctl\d+\$chkSelect)""").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(2, ticks.Count);
        using var service = new Outside("{\"message\":\"queued\"}");
        site.PostBack(ticks.ToDictionary(t => t, t => "on").Append(new("btnDownload", "Download")).ToDictionary(x => x.Key, x => x.Value));

        var zip = Assert.Single(service.Requests).Body;
        Assert.Contains("\"FileName\":[\"a571.wav\",\"b571.wav\"]", zip);
        Assert.Contains("\"RequestType\":\"zip\"", zip);
        var name = Regex.Match(zip, "\"ZipFilename\":\"([^\"]+)\"").Groups[1].Value;
        Assert.Equal(pid.ToString(), Site.Scalar("SELECT PID FROM Recording_Zip WHERE Zip_File_Name = @z", new SqlParameter("@z", name)).ToString());
        site.PostBack(new(), "lnkDownloadZip");
        Assert.Contains("DownloadZip.aspx?Zip=" + name, site.Html);
    }
}
