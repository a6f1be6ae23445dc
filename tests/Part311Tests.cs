using System.Data.SqlClient;
using Xunit;

// 311_part: JalraBex/Brirorex/imaftersave.aspx posts a call's redial recordings to the partner and logs the reply.
[Collection("Outside")]
public class Part311Tests
{
    static int Call(params string[] recordings)
    {
        Part011Tests.Process1Tables("", "GLUSR_USR_ID,BUYER_NUMBER");
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float, rec_file, PBX_IP");
        var crm = Guid.NewGuid().ToString("N");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9831100311'); SELECT SCOPE_IDENTITY()"));
        int log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, Agent_Name, GLUSR_USR_ID, CallStatus, Crm_unique_Id) VALUES (@m, GETDATE(), 'agent1', 'U311', 'Connected', @c); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@m", master), new SqlParameter("@c", crm)));
        foreach (var r in recordings)
            Site.Query("INSERT INTO Process_1_SubLog (Crm_Unique_Id, rec_file) VALUES (@c, @r)", new SqlParameter("@c", crm), new SqlParameter("@r", r));
        return log;
    }

    [Fact]
    public void PostsTheRedialRecordingsAndLogsTheReply()
    {
        int log = Call("a311.wav", "b311.wav", "c311.wav");
        var reply = "{\"status\":\"" + log + "\"}";
        using var partner = new Outside(reply);
        new Site().Get("JalraBex/Brirorex/imaftersave.aspx?LogId=" + log);
        var body = partner.Requests.Single().Body;
        Assert.Contains("\"USERNAME\":\"U311\"", body);
        // One recording is the main one and the other two go as the redial list (the rows come unordered).
        Assert.Matches("\"REC_LINK\":\"http://203.0.113.20/monitor/\\w311.wav\",\"Redial_REC_LINK\":\"http://203.0.113.20/monitor/\\w311.wav,http://203.0.113.20/monitor/\\w311.wav\"", body);
        Assert.Equal(body, Site.Scalar("SELECT Json_Data FROM Radiate_After_Save_log WHERE Response = @r", new SqlParameter("@r", "RedialCaseRecording:" + reply)));
    }

    [Fact]
    public void ASingleRecordingIsNotPosted()
    {
        int log = Call("s311.wav");
        using var partner = new Outside("{}");
        Assert.StartsWith("single recording found", new Site().Get("JalraBex/Brirorex/imaftersave.aspx?LogId=" + log));
        Assert.Empty(partner.Requests);
    }
}
