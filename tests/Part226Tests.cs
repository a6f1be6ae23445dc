using System.Data.SqlClient;
using Xunit;

// 226_part: omniaftersave.aspx, the omni-channel after-save hook: logs the call's query string in OmniLog_AfterSave.
public class Part226Tests
{
    [Fact]
    public void TheCallIsLogged()
    {
        var cid = Guid.NewGuid().ToString("N")[..12];
        Assert.Equal("SUCCESS", new Site().Get($"omniaftersave.aspx?CallFrom=Chat&PhoneNo=9800022600&PID=1&LogId=7&Disposition=Sale&ClientName=O'Neil&CID={cid}&Remarks=ok"));
        var row = Site.Query("SELECT PhoneNo, Disposition, ClientName FROM OmniLog_AfterSave WHERE CID = @c", new SqlParameter("@c", cid)).Rows[0];
        Assert.Equal("9800022600", row["PhoneNo"]);
        Assert.Equal("Sale", row["Disposition"]);
        Assert.Equal("O'Neil", row["ClientName"]);
    }
}
