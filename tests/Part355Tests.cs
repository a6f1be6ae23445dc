using System.Data.SqlClient;
using Xunit;

// 355_part: CyvaTia/meltaviaupdatestatus.aspx, which posts a call's lead id, status and remark (process 1) to the
// lender's lead system (MeltaviaUpdateUrl, here Outside) and shows its answer.
[Collection("Outside")]
public class Part355Tests
{
    [Fact]
    public void PostsTheStatusOfTheLead()
    {
        Part011Tests.Process1Tables("LeadId");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, LeadId) VALUES ('9803550355', 'L355'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, Remarks) VALUES (@m, GETDATE(), 'Interested', 'wants a call'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        using var lms = new Outside("{\"status\":\"updated\"}");
        var page = new Site().Get("CyvaTia/meltaviaupdatestatus.aspx?LogId=" + log);
        Assert.Contains("updated", page);
        var sent = System.Text.Json.JsonDocument.Parse(lms.Requests.Single().Body).RootElement.GetProperty("payload")[0];
        Assert.Equal("L355", sent.GetProperty("LeadID").GetString());
        Assert.Equal("Interested", sent.GetProperty("Status").GetString());
        Assert.Equal("wants a call", sent.GetProperty("Remark").GetString());
    }
}
