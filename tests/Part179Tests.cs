using System.Data.SqlClient;
using Xunit;

// aplusaftersave.aspx: the after-save hook that sends the saved lead to the lead service and logs the call.
public class Part179Tests
{
    [Fact]
    public void CallIsLoggedForTheMasterId()
    {
        int masterId = new Random().Next(100000, 999999);
        new Site().Get("aplusaftersave.aspx?MasterId=" + masterId);
        var row = Site.Query("SELECT Request, Response FROM Solrevex_Api_Log WHERE Master_Id = @m", new SqlParameter("@m", masterId)).Rows[0];
        Assert.StartsWith("http://127.0.0.1:8091/WebService/Lead.asmx/OnlineLead", (string)row[0]);
        Assert.StartsWith("Error :", (string)row[1]);
    }

    [Fact]
    public void MasterIdIsRequired()
    {
        Assert.Equal("MasterId required", new Site().Get("aplusaftersave.aspx?MasterId=abc"));
    }
}
