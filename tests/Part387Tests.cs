using System.Data.SqlClient;
using Xunit;

// evlalio/rblaftersave.aspx: after a call, posts the call's log row (usp_getcalllogdetail) as JSON to the partner
// (setting RblAfterSaveUrl), logs request and answer in PRIDEREL_API_LOG and hands the answer back.
[Collection("Outside")]
public class Part387Tests
{
    [Fact]
    public void CallIsPostedAndLogged()
    {
        var id = Part102Tests.CallLog("9800099999", "Interested");
        using var partner = new Outside("{\"ok\":1}");

        var reply = new Site().Get($"evlalio/rblaftersave.aspx?LogId={id}&PID=1");

        Assert.Equal("{\"Data\":\"{\\\"ok\\\":1}\"}", reply);
        var sent = Assert.Single(partner.Requests);
        Assert.Equal("/rbl/aftersave", sent.Path);
        Assert.StartsWith("{", sent.Body);
        Assert.Contains("\"Phone_No\":\"9800099999\"", sent.Body);
        Assert.Equal("{\"ok\":1}", Site.Scalar("SELECT jsonResp FROM PRIDEREL_API_LOG WHERE LogID = @id AND PID = 1", new SqlParameter("@id", id)));
    }

    [Fact]
    public void WithoutLogIdNothingIsSent()
    {
        Assert.Equal("{\"Data\":\"either LogId or PID or both(logId,PID) not passed\"}", new Site().Get("evlalio/rblaftersave.aspx?PID=1"));
    }
}
