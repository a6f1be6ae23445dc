using System.Data.SqlClient;
using Xunit;

// smsqueue.aspx: queues an SMS for a mobile number.
public class Part541Tests
{
    [Fact]
    public void QueuesTheSms()
    {
        var text = "Hello 541 " + Guid.NewGuid().ToString("N")[..6];
        Assert.StartsWith("Message Queued", new Site().Get("smsqueue.aspx?Mobile_No=9854100001&SMS=" + Uri.EscapeDataString(text)));
        Assert.Equal("NONE", Site.Scalar("SELECT SMS_STATUS FROM ALVOTOR_SMS_OUTBOX WHERE Mobile_No = '9854100001' AND SMS = @s", new SqlParameter("@s", text)));
    }
}
