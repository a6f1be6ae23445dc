using System.Data.SqlClient;
using Xunit;

// Evladex/sbicollection.aspx: queues the collection file's upload and polls its log row until the uploader reports back.
public class Part139Tests
{
    [Fact]
    public void UploadIsQueuedAndTheTimerShowsTheUploadersMessage()
    {
        var site = new Site();
        site.Get("Evladex/sbicollection.aspx");
        site.PostBack(new() { ["btnUpload"] = "Upload" });
        Assert.Contains("File queued for upload Please wait,Don't refresh page!", site.Html);
        var uid = Convert.ToInt32(Site.Scalar("SELECT MAX(UID) FROM FENSANORAutoUploadTableLog WHERE File_Status IS NULL"));

        site.PostBack(new(), "Timer1");
        Assert.Contains("File queued for upload", site.Html);

        Site.Query("UPDATE FENSANORAutoUploadTableLog SET File_Status = 1, Message = @m WHERE UID = @u", new SqlParameter("@m", "Uploaded " + uid), new SqlParameter("@u", uid));
        site.PostBack(new(), "Timer1");
        Assert.Contains("Uploaded " + uid, site.Html);
    }
}
