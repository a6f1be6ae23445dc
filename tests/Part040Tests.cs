using System.Data.SqlClient;
using System.Text;
using Xunit;

// 040_part: videocallingwebhook.aspx, the video-call server's hook: token check, client connect, audio extension,
// and the call-end post that writes the CDR, sets the agent to Wrapup and the extension IDLE, and logs the post.
public class Part040Tests
{
    static string NewCall()
    {
        var vid = "V" + DateTime.Now.ToString("HHmmssfff");
        Site.Query("INSERT INTO Current_Calling_Video (LogDate, PID, CID, MID, SrNo, Agent_Name, ExtNo, CRM_UID, CallType, VID, PhoneNo) VALUES (GETDATE(), 1, 1, 5, 7, 'agent1', '101', 'CRM1', 'Outbound', @v, '9876543210')",
            new SqlParameter("@v", vid));
        return vid;
    }

    [Fact]
    public void TokenConnectAndAudioRequests()
    {
        var vid = NewCall();
        Assert.Equal("{\"encrypted_data\":\"200\",\"data\":\"success\"}", new Site().Get("videocallingwebhook.aspx?RequestType=VerifyToken&VID=" + vid));
        Assert.Equal("{\"encrypted_data\":\"201\",\"data\":\"failed\"}", new Site().Get("videocallingwebhook.aspx?RequestType=VerifyToken&VID=none"));
        new Site().Get("videocallingwebhook.aspx?RequestType=ClientConnect&VID=" + vid);
        new Site().Get("videocallingwebhook.aspx?RequestType=audioCall&regExt=555&VID=" + vid);
        var row = Site.Query("SELECT ClientConnected, regExt FROM Current_Calling_Video WHERE VID = @v", new SqlParameter("@v", vid)).Rows[0];
        Assert.True(Convert.ToBoolean(row[0]));
        Assert.Equal("555", row[1]);
    }

    [Fact]
    public void CallEndWritesTheCdrAndFreesTheAgent()
    {
        var vid = NewCall();
        var body = "{\"callid\":\"" + vid + "\",\"start_time\":\"2026-01-02 10:00:00\",\"answer_time\":\"2026-01-02 10:00:10\",\"end_time\":\"2026-01-02 10:02:40\",\"rec_file\":\"\",\"rec_path\":\"\",\"disconnect_by\":\"client\"}";
        var reply = new Site().Post("videocallingwebhook.aspx?RequestType=CallEnd&VID=" + vid, new StringContent(body, Encoding.UTF8, "text/plain"));
        Assert.Equal("{\"encrypted_data\":\"200\",\"data\":\"success\"}", reply);
        var cdr = Site.Query("SELECT called_no, durn, agent_name, Reason, cMaster_Id FROM CDR WHERE unique_id = @v", new SqlParameter("@v", vid)).Rows[0];
        Assert.Equal("9876543210", cdr[0]);
        Assert.Equal(2.30m, Convert.ToDecimal(cdr[1]));
        Assert.Equal("agent1", cdr[2]);
        Assert.Equal("client", cdr[3]);
        Assert.Equal(5, Convert.ToInt32(cdr[4]));
        var ext = Site.Query("SELECT CRM_State, State FROM Admin_Extention_Master WHERE Extention_No = '101'").Rows[0];
        Assert.Equal("Wrapup", ext[0]);
        Assert.Equal("IDLE", ext[1]);
        Assert.Equal("success", Site.Scalar("SELECT Response FROM Video_Call_Webhook_Log WHERE ContentReceived = @b", new SqlParameter("@b", body)));
    }
}
