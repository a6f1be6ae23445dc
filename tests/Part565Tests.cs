using System.Data.SqlClient;
using Xunit;

// 565_part: Admin/DownloadZip.aspx, the recordings' zip: the zipping server reports the file's path through the page
// method GetRecordingZipPath, and the page then offers the link instead of "please wait".
public class Part565Tests
{
    [Fact]
    public void TheReportedZipPathBecomesTheDownloadLink()
    {
        var zip = "rec565_" + DateTime.Now.Ticks + ".zip";
        Site.Query("INSERT INTO Recording_Zip (Zip_File_Name, PID) VALUES (@z, 1)", new SqlParameter("@z", zip));
        Assert.Contains("Please wait", new Site().Get("Admin/DownloadZip.aspx?Zip=" + zip));
        Assert.Equal("{\"response\":\"SUCCESS\",\"Error_msg\":\"\"}", new Site().PostJson("Admin/DownloadZip.aspx/GetRecordingZipPath", "{\"ZipFileName\":\"" + zip + "\",\"ZipFilePath\":\"/zips/" + zip + "\"}"));
        Assert.Contains("href=\"/zips/" + zip + "\"", new Site().Get("Admin/DownloadZip.aspx?Zip=" + zip));
        Assert.Equal("{\"response\":\"fail\",\"Error_msg\":\"No ZipFileName found\"}", new Site().PostJson("Admin/DownloadZip.aspx/GetRecordingZipPath", "{\"ZipFileName\":\"none565.zip\",\"ZipFilePath\":\"/x\"}"));
    }
}
