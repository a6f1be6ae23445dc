using System.Data.SqlClient;
using Xunit;

// sansmsapi.aspx: sends an SMS through the process's gateway URL, passing on any extra query fields, and logs it.
[Collection("Outside")]
public class Part165Tests
{
    [Fact]
    public void SmsGoesThroughTheProcessGatewayAndIsLogged()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Assert.Equal("Process API not configured.", new Site().Get($"sansmsapi.aspx?PId={pid}&phoneNo=9811122222&Msg=Hello"));
        Site.Query("UPDATE Process SET Authentication_String = 'http://127.0.0.1:8091/sms?to={0}&text={1}' WHERE Pid = @p", new SqlParameter("@p", pid));
        using var gateway = new Outside("SENT-OK");
        Assert.Equal("SENT-OK", new Site().Get($"sansmsapi.aspx?PId={pid}&phoneNo=9811122222&Msg=Hello&sender=ACME"));
        Assert.Equal("/sms?to=9811122222&text=Hello&sender=ACME", Assert.Single(gateway.Requests).Path);
        var log = Site.Query("SELECT Delivery_Status FROM SMS_Log WHERE Pid = @p AND Phone_No = '9811122222'", new SqlParameter("@p", pid)).Rows;
        Assert.Single(log);
        Assert.Equal("SENT-OK", log[0]["Delivery_Status"]);
    }
}
