using System.Data.SqlClient;
using Xunit;

// 221_part: AfterSaveIxvinex.aspx, after a call on an extension: its last CDR row (of the last 2 minutes) goes to
// the recording service (IxvinexCtUrl), whose answer is shown.
[Collection("Outside")]
public class Part221Tests
{
    [Fact]
    public void TheExtensionsLastCallGoesToTheRecordingService()
    {
        var ext = "8" + DateTime.Now.ToString("HHmmssff");
        var id = Site.Scalar("INSERT INTO CDR (start_time, phone_no) VALUES (GETDATE(), @e); SELECT SCOPE_IDENTITY()", new SqlParameter("@e", ext));
        using var outside = new Outside("Success");
        var site = new Site();
        Assert.Contains("Record Not Found Against Extention No.=9" + ext[1..], site.Get("AfterSaveIxvinex.aspx?ExtentionNo=9" + ext[1..]));
        Assert.Contains("Success", site.Get("AfterSaveIxvinex.aspx?ExtentionNo=" + ext));
        Assert.Contains("/ct/api_new/ct.php?token=OZLFQA6TArFIk&userid=" + ext + "&cdr_id=" + id + "&", outside.Requests.Single().Path);
    }
}
