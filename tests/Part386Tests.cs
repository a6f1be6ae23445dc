using System.Data.SqlClient;
using Xunit;

// SendSMS.aspx: sends a message to the customer's number and any other numbers through the process's SMS gateway
// (Process.Authentication_String) and logs each in SMS_Log.
[Collection("Outside")]
public class Part386Tests
{
    static Site Open(out int pid)
    {
        var site = Part043Tests.SignedInAdmin();
        pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        site.Get($"SendSMS.aspx?phoneNo=9800055555&ProcessId={pid}");
        return site;
    }

    [Fact]
    public void SmsIsSentAndLogged()
    {
        var site = Open(out int pid);
        Site.Query("UPDATE Process SET Authentication_String = 'http://127.0.0.1:8091/sms?to={0}&text={1}' WHERE Pid = @p", new SqlParameter("@p", pid));
        using var gateway = new Outside("SENT-OK");
        var text = "Hello" + pid;

        site.PostBack(new() { ["OtherPhone_No"] = "9800066666", ["SMSMessage"] = text, ["MessageType"] = "SMS", ["GridView1$ctl02$chkSend_SMS"] = "on", ["btnSend"] = "Send" });

        Assert.Equal(new[] { "/sms?to=9800066666&text=" + text, "/sms?to=9800055555&text=" + text }, gateway.Requests.Select(r => r.Path));
        var log = Site.Query("SELECT Phone_No, Delivery_Status FROM SMS_Log WHERE SMS_Message = @m ORDER BY Phone_No", new SqlParameter("@m", text)).Rows;
        Assert.Equal(2, log.Count);
        Assert.Equal("SENT-OK", log[0]["Delivery_Status"]);
    }

    [Fact]
    public void WhatsAppWithoutItsApiIsRefused()
    {
        var site = Open(out _);
        site.PostBack(new() { ["SMSMessage"] = "Hello", ["MessageType"] = "WhatsApp", ["btnSend"] = "Send" });
        Assert.Contains("WhatsApp Api not available.", site.Html);
    }
}
