using Xunit;

// cp/PLayWaveFile.aspx: the recordings of a folder whose names hold the number asked for, copied for playing;
// the ticked ones are zipped for download.
public class Part468Tests
{
    [Fact]
    public void ListsAndZipsTheRecordings()
    {
        var root = Path.Combine(Path.GetTempPath(), "waves468") + "/";
        var folder = "F" + DateTime.Now.Ticks % 100000000;
        Directory.CreateDirectory(root + folder);
        File.WriteAllText(root + folder + "/rec_98468.wav", "RIFF");
        var old = Site.Scalar("SELECT TOP 1 Wave_Address FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Wave_Address = @w", new System.Data.SqlClient.SqlParameter("@w", root));
        try
        {
            var site = new Site();
            site.Get("cp/PLayWaveFile.aspx?file=98468&FolderName=" + folder);
            Assert.Contains("rec_98468.wav", site.Html);
            site.PostBack(new() { ["gvPlay$ctl02$chkSelect"] = "on", ["btnDownload"] = "Download" });
            var zip = System.Text.RegularExpressions.Regex.Match(site.Html, @"ZippedFiles/([\d-]+\.zip)").Groups[1].Value;
            Assert.Contains("rec_98468.wav", site.Get("ZippedFiles/" + zip));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Wave_Address = @w", new System.Data.SqlClient.SqlParameter("@w", old ?? DBNull.Value));
        }
    }
}
