using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 578_part: PreviewRecReport.aspx, the agent report's call log with recordings (AgentReport.aspx opens it with
// ReportName=Call Log With Recording), whose calls' recordings are played in a popup and whose ticked calls' recordings
// are asked for as a zip. The agent's sign-in stops at the expired licence, so no agent search reaches it and it finds
// nothing to show; the admin report's call log with recordings fills the same session search.
[Collection("Outside")]
public class Part578Tests
{
    const string Page = "PreviewRecReport.aspx?recordPerPageQ=0&ReportName=Call Log With Recording";

    [Fact]
    public void AgentStoppedAtTheLicenceFindsNoRecords()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get(Page);

        Assert.Contains("id=\"lblMessage\">No record found<", site.Html);
    }

    [Fact]
    public void PlayPopupClosesAndTheTickedCallIsAskedForAsAZip()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part571Tests.SearchedCallLog(site, ("a578.wav", "c578"));
        Site.Query($"INSERT INTO Process_{pid}_SubLog (crm_unique_id, unique_id, rec_file) VALUES ('c578', 'u578', 'r578.wav')");
        site.Get(Page);
        using var service = new Outside("{\"data\":[\"http://127.0.0.1/r578.wav\"],\"message\":\"ok\"}");
        site.PostBack(new(), "gvLogTable$ctl02$playFile");
        Assert.Contains("<td>http://127.0.0.1/r578.wav</td>", site.Html);

        site.PostBack(new() { ["ImageButton2.x"] = "3", ["ImageButton2.y"] = "3" });
        Assert.DoesNotContain("id=\"pnlPlay\"", site.Html);
        site.PostBack(new() { ["gvLogTable$ctl02$chkSelect"] = "on", ["btnDownload"] = "Download" });

        Assert.Equal(2, service.Requests.Count);
        Assert.Contains("\"file_name\":[\"r578.wav\"]", service.Requests[1].Body);
        Assert.Contains("\"type\":\"zip\"", service.Requests[1].Body);
        var name = Regex.Match(service.Requests[1].Body, "\"zip_file\":\"([^\"]+)\"").Groups[1].Value;
        Assert.Equal(pid.ToString(), Site.Scalar("SELECT PID FROM Recording_Zip WHERE Zip_File_Name = @z", new SqlParameter("@z", name)).ToString());
        Assert.Contains("id=\"lnkDownloadZip\"", site.Html);
    }

    [Fact]
    public void DownloadWithNoCallTickedAsksForNothing()
    {
        var site = Part043Tests.SignedInAdmin();
        Part571Tests.SearchedCallLog(site, ("n578.wav", "c578n"));
        site.Get(Page);
        using var service = new Outside("{}");

        site.PostBack(new() { ["btnDownload"] = "Download" });

        Assert.Empty(service.Requests);
        Assert.DoesNotContain("id=\"lnkDownloadZip\"", site.Html);
    }
}
