using System.Data.SqlClient;
using Xunit;

// 557_part: StreamLine.aspx, pings the lead market (web.config StreamLinePingUrl, the recording stand-in here) for a
// lead of process 273 and lists the buyers that answer.
[Collection("Outside")]
public class Part557Tests
{
    [Fact]
    public void ListsTheBuyersThatAnswerThePing()
    {
        var made = Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_273_Master'").Rows.Count == 0;
        if (made) Site.Query("CREATE TABLE Process_273_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20))");
        var m = Site.Scalar("INSERT INTO Process_273_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", "98" + DateTime.Now.Ticks % 100000000));
        try
        {
            using var market = new Outside("[{\"service_provider\":\"Acme557\",\"transfer_number\":\"18005550557\",\"payout\":\"12.5\"}]");
            var html = new Site().Get("StreamLine.aspx?MasterId=" + m);
            Assert.Contains("<td>Acme557</td><td>18005550557</td><td>12.5</td>", html);
            Assert.StartsWith("/api/v1/calls/ping?zip=61411&", market.Requests.Single().Path);
            Assert.Equal("Invalid Master Id!!", new Site().Get("StreamLine.aspx?MasterId=x1").Split('<')[0]);
        }
        finally
        {
            Site.Query("DELETE FROM Process_273_Master WHERE Master_Id = @m", new SqlParameter("@m", m));
            if (made) Site.Query("DROP TABLE Process_273_Master");
        }
    }
}
