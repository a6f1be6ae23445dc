using System.Data.SqlClient;
using Xunit;

// 455_part: Radiate/RadiateAfterSave.aspx, the after-save hook of process 3: posts the call's outcome to the partner
// (web.config RadiateTtsResponseUrl, the recording stand-in here) and logs request and reply.
[Collection("Outside")]
public class Part455Tests
{
    static void Column(string table, string column, string type)
    {
        if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = @c", new SqlParameter("@t", table), new SqlParameter("@c", column)).Rows.Count == 0)
            Site.Query("ALTER TABLE " + table + " ADD [" + column + "] " + type);
    }

    [Fact]
    public void PostsTheCallOutcomeAndLogsTheReply()
    {
        if (Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_3_Master'") == null)
            Site.Query("CREATE TABLE Process_3_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16))");
        if (Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_3_Log'") == null)   // Part472 makes the master alone
            Site.Query("CREATE TABLE Process_3_Log (Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime)");
        foreach (var c in "LEAP_AUTH_ID,GLUSR_USR_ID,REC_File,TTS_ID,OFFER_ID,TTS_LANG,LEAD_IDEN,LEAD_IDEN_1,LEAD_IDEN_2,LEAD_IDEN_3".Split(','))
            Column("Process_3_Master", c, "varchar(100)");
        Column("Process_3_Log", "Call_Connected", "int");
        Column("Process_3_Log", "LastIVRDigits", "varchar(20)");
        Column("Process_3_Log", "HangupCause_Code", "int");
        Column("Process_3_Log", "CRM_UNIQUE_ID", "varchar(50)");
        var uid = Guid.NewGuid().ToString("N");
        var m = Convert.ToInt32(Site.Scalar("INSERT INTO Process_3_Master (Phone_No, LEAP_AUTH_ID, TTS_ID) VALUES ('9800000455', 'L455', 'T455'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_3_Log (Master_Id, Start_Time, Call_Connected, LastIVRDigits, HangupCause_Code, CRM_UNIQUE_ID) VALUES (@m, GETDATE(), 1, '21', 16, @u)", new SqlParameter("@m", m), new SqlParameter("@u", uid));
        Site.Query("INSERT INTO cdr (cCrm_unique_ID, cMaster_Id, trunk_no, user_field, Start_Time) VALUES (@u, @m, 'Dahdi/1', 'X=3,QTY=15,CNF=1', GETDATE())", new SqlParameter("@m", m), new SqlParameter("@u", uid));

        using var partner = new Outside("{\"status\":\"ok\"}");
        Assert.Equal("{\"status\":\"ok\"}", new Site().Get("Radiate/RadiateAfterSave.aspx?MasterId=" + m));

        var body = partner.Requests.Single().Body;
        Assert.Contains("\"LEAP_AUTH_ID\":\"L455\"", body);
        Assert.Contains("\"CALL_DISPOSITION\":\"Delete\",", body);
        Assert.Contains("\"CHANNEL\":\"PRI\"", body);
        Assert.Contains("\"INPUT_RECEIVED\":\"15\",\"INPUT_CONFIRMED\":\"1\"", body);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Radiate_After_Save_log WHERE Json_Data = @j AND Response = '{\"status\":\"ok\"}'", new SqlParameter("@j", body))));
    }

    [Fact]
    public void AMasterIdThatIsNoNumberIsLoggedAsAnError()
    {
        Assert.Equal("Error:Invalid MasterId", new Site().Get("Radiate/RadiateAfterSave.aspx?MasterId=12a"));
    }
}
