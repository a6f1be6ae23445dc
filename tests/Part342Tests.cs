using System.Data.SqlClient;
using Xunit;

// 342_part: Radiate/leadsquadradiate.aspx posts a call log to the CRM and logs request and answer.
[Collection("Outside")]
public class Part342Tests
{
    [Fact]
    public void PostsTheCallAndLogsTheAnswer()
    {
        int customer = Part011Tests.Process1Tables("", "did_no");
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float, rec_file, call_type");
        var crm = Guid.NewGuid().ToString("N");
        int log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Extention_No, Start_Time, End_Time, Call_Connected, Crm_unique_Id) VALUES (@m, '9834200342', '101', '2026-01-05 10:00:00', '2026-01-05 10:01:00', 1, @c); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", customer), new SqlParameter("@c", crm)));
        Site.Query("INSERT INTO Process_1_SubLog (Crm_Unique_Id, Durn, rec_file, call_type) VALUES (@c, 60, 'r342.wav', 'In')", new SqlParameter("@c", crm));
        using var crmApi = new Outside("{\"Status\":\"Logged\"}");
        Assert.StartsWith("{\"Status\":\"Logged\"}", new Site().Get($"Radiate/leadsquadradiate.aspx?LogId={log}"));
        var sent = crmApi.Requests.Single();
        Assert.Equal("/radiate/LogCall", sent.Path);
        Assert.Contains("\"receiverNumber\":\"+91-101\",\"sourceNumber\":\"9834200342\"", sent.Body);
        Assert.Contains("\"callStatus\":\"Answered\",\"callRecording\":\"http://192.168.10/r342.wav\",\"callDirection\":\"Inbound\"", sent.Body);
        var row = Site.Query("SELECT Request, Response FROM Radiate_LeadSquadLog WHERE LogId = @l", new SqlParameter("@l", log)).Rows[0];
        Assert.Equal(sent.Body, row["Request"]);
        Assert.Equal("{\"Status\":\"Logged\"}", row["Response"]);
    }

    [Fact]
    public void WithoutALogIdNothingIsSent()
    {
        using var crmApi = new Outside("{}");
        Assert.StartsWith("Log ID required", new Site().Get("Radiate/leadsquadradiate.aspx"));
        Assert.Empty(crmApi.Requests);
    }
}
