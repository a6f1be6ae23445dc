using Xunit;

// 507_part: ringler.aspx sends the caller a flash message through the Ringlerr service (RinglerUrl, here the
// Outside listener) and logs it, with the service's answer, in SMS_Log.
[Collection("Outside")]
public class Part507Tests
{
    [Fact]
    public void SendsTheFlashAndLogsTheAnswer()
    {
        using var ringlerr = new Outside("{\"status\":\"queued\"}");
        var phone = "9" + Random.Shared.Next(100000000, 999999999);
        new Site().Get("ringler.aspx?PhoneNo=" + phone);
        Assert.StartsWith("/v2/flash.php?key=YOUR_RINGLERR_API_KEY&to=" + phone + "&from=JalraBex", Assert.Single(ringlerr.Requests).Path);
        Assert.Equal("{\"status\":\"queued\"}", Site.Scalar("SELECT Delivery_Status FROM SMS_Log WHERE Phone_No = @p", new System.Data.SqlClient.SqlParameter("@p", phone)));
    }
}
