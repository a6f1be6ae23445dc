using System.Data.SqlClient;
using Xunit;

// 354_part: Evladex/ChoiceReverseapi.aspx, which sends a call's disposition as an analytics event (ChoiceGACollectUrl,
// here Outside) for the customer's GA_ID and logs the URL and the answer in Choice_Reverse_API_LOG.
[Collection("Outside")]
public class Part354Tests
{
    static int Call(string gaId)
    {
        Part011Tests.Process1Tables("GA_ID,Source,SubSource,ProductName");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, GA_ID, Source, SubSource, ProductName) VALUES ('9803540354', @g, 'Web', 'Ads', 'Loan'); SELECT SCOPE_IDENTITY()", new SqlParameter("@g", gaId)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, SAN_Sub_Disposition, Remarks) VALUES (@m, '2026-01-02 14:05:00', 'Interested', 'Hot', 'call back')", new SqlParameter("@m", master));
        return master;
    }

    [Fact]
    public void SendsTheEventAndLogsIt()
    {
        var master = Call("GA.354");
        var log = Convert.ToInt32(Site.Scalar("SELECT MAX(Log_Id) FROM Process_1_Log WHERE Master_Id = @m", new SqlParameter("@m", master)));
        using (var ga = new Outside("ok"))
        {
            new Site().Get("Evladex/ChoiceReverseapi.aspx?PID=1&LogID=" + log + "&MasterID=" + master);
            var path = ga.Requests.Single().Path;
            Assert.Contains("cid=GA.354&ec=Interested&ea=Hot", path);
            Assert.Contains("cd40=2026-01-02%2002%3A05%3A00", path);
        }
        var row = Site.Query("SELECT Req, Res FROM Choice_Reverse_API_LOG WHERE MasterId = @m", new SqlParameter("@m", master)).Rows[0];
        Assert.StartsWith("http://127.0.0.1:8091/collect?v=1&t=event", row["Req"].ToString());
        Assert.Equal("ok", row["Res"].ToString());
    }

    [Fact]
    public void ABlankGaIdSendsNothing()
    {
        var master = Call("");
        var log = Convert.ToInt32(Site.Scalar("SELECT MAX(Log_Id) FROM Process_1_Log WHERE Master_Id = @m", new SqlParameter("@m", master)));
        Assert.Contains("GA_ID is blank", new Site().Get("Evladex/ChoiceReverseapi.aspx?PID=1&LogID=" + log + "&MasterID=" + master));
        Assert.Equal("", Site.Scalar("SELECT Req FROM Choice_Reverse_API_LOG WHERE MasterId = @m", new SqlParameter("@m", master)).ToString());
    }
}
