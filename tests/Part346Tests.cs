using System.Data.SqlClient;
using Xunit;

// 346_part: cp/previewpbxreport_new.aspx (its previewpbxreport_new.aspx.cs, built as its own page; class renamed
// cp_previewpbxreport_new): the "PBX Call Log" that cp/AdminReport.aspx's search leaves in the session, joined with
// the answered calls of the PBX's own CDR through OPENQUERY to its linked server sanippbx, whose cdr the stand-in keeps
// in its own schema (sanippbx.cdr).
public class Part346Tests
{
    const string P = Part043Tests.P;

    // A stored report of the process gives the calls' numbers and the ids that the PBX wrote into its calls' userfield
    // (UniqueId); the PBX's src is the caller's number as MySQL's CONVERT(CONVERT(src, SIGNED), CHAR) gives it (no leading 0).
    [Fact]
    public void PbxCallLogJoinsTheSearchWithThePbxsAnsweredCalls()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P346" + Guid.NewGuid().ToString("N")[..6]);
        var p = new SqlParameter("@p", pid);
        var report = Site.Scalar("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 1); " +
            "UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = @p; INSERT INTO Report_Master (Report_Name, Pid, Report_Query) VALUES ('PBX346', @p, " +
            $"'SELECT Customer_Name, L.Phone_No, L.Unique_Id UniqueId, L.Unique_Id FROM Process_{pid}_Log L JOIN Process_{pid}_Master M ON M.Master_Id = L.Master_Id'); SELECT SCOPE_IDENTITY()", p).ToString();
        foreach (var (name, id, src, app, disposition) in new[] { ("Cust346a", "a", "09800034601", "Dial", "ANSWERED"), ("Cust346b", "b", "9800034602", "Dial", "ANSWERED"),
            ("Cust346c", "c", "9800034603", "Queue", "ANSWERED"), ("Cust346d", "d", "9800034604", "Dial", "NO ANSWER"), ("Cust346e", "e", "9800034605", "Dial", "ANSWERED") })
        {
            var phone = src.TrimStart('0');
            var m = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES (@n, @ph); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name), new SqlParameter("@ph", phone));
            Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Start_Time, Unique_Id) VALUES (@m, @ph, GETDATE(), @u)", new SqlParameter("@m", m), new SqlParameter("@ph", phone), new SqlParameter("@u", $"{pid}.{id}"));
            Site.Query("INSERT INTO sanippbx.cdr (calldate, src, uniqueid, userfield, lastapp, disposition) VALUES (@t, @s, @c, @u, @a, @d)", new SqlParameter("@t", id == "e" ? "2026-11-30 10:00" : "2026-12-05 10:00"),
                new SqlParameter("@s", src), new SqlParameter("@c", $"pbx{pid}{id}"), new SqlParameter("@u", $"{pid}.{id}"), new SqlParameter("@a", app), new SqlParameter("@d", disposition));
        }
        var ip = Site.Scalar("SELECT Ip_Address FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Ip_Address = '127.0.0.1'");
        try
        {
            site.Get("cp/AdminReport.aspx");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "rdoReportType"] = "PBX Call Log" }, P + "rdoReportType");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Report_Name"] = report }, P + "Report_Name");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Report_Name"] = report, [P + "Start_Time"] = "01/12/2026", [P + "End_Time"] = "13/12/2026",
                [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
            Assert.Contains($"window.open('PreviewPBXReport.aspx?PID={pid}&recordPerPageQ=0')", site.Html);
            site.Get("cp/previewpbxreport_new.aspx?recordPerPageQ=0");
            Assert.Contains($"<td>Cust346a</td><td>9800034601</td><td>{pid}.a</td><td>{pid}.a</td><td>9800034601</td><td>pbx{pid}a</td><td>{pid}.a</td>", site.Html);
            Assert.Contains($"<td>Cust346b</td><td>9800034602</td><td>{pid}.b</td><td>{pid}.b</td><td>9800034602</td><td>pbx{pid}b</td><td>{pid}.b</td>", site.Html);
            Assert.DoesNotContain("Cust346c", site.Html);
            Assert.DoesNotContain("Cust346d", site.Html);
            Assert.DoesNotContain("Cust346e", site.Html);
        }
        finally { Site.Query("UPDATE Company_Setup SET Ip_Address = @ip", new SqlParameter("@ip", ip ?? DBNull.Value)); }
    }

    [Fact]
    public void WithoutASearchThereIsNoRecord() =>
        Assert.Contains("<span id=\"lblMessage\">No record found</span>", Part043Tests.SignedInAdmin().Get("cp/previewpbxreport_new.aspx?recordPerPageQ=0"));
}
