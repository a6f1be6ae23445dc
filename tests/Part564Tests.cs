using System.Data.SqlClient;
using Xunit;

// 564_part: videocallingcustomer.aspx, the customer's video-call page: a known call (VID) opens the company's
// video-call server in the frame; a token that can't be read is refused.
public class Part564Tests
{
    [Fact]
    public void AKnownVideoCallOpensTheVideoServer()
    {
        var vid = "V564" + DateTime.Now.ToString("HHmmssfff");
        Site.Query("INSERT INTO Current_Calling_Video (LogDate, PID, CID, MID, SrNo, CallType, VID, PhoneNo) VALUES (GETDATE(), 1, 1, 5, 7, 'INV', @v, '9800056400')", new SqlParameter("@v", vid));
        var api = Site.Scalar("SELECT Video_Call_API FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Video_Call_API = 'http://127.0.0.1:8091/vc'");
        try
        {
            Assert.Contains("src=\"http://127.0.0.1:8091/vc/cust/" + vid + "\"", new Site().Get("videocallingcustomer.aspx?VID=" + vid));
            Assert.Contains("ToastAlertMessage('error','Invalid token')", new Site().Get("videocallingcustomer.aspx?UID=notatoken"));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Video_Call_API = @a", new SqlParameter("@a", api ?? DBNull.Value));
        }
    }
}
