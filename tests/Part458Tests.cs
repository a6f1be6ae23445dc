using System.Data.SqlClient;
using Xunit;

// 458_part: LMSAfterSave.aspx, the after-save hook of process 4: calls the lender's call-end URL (web.config
// LMSOnCallEndUrl, the recording stand-in here) with the lead's and the call's fields and logs the reply.
[Collection("Outside")]
public class Part458Tests
{
    [Fact]
    public void CallsTheLenderWithTheCallAndLogsTheReply()
    {
        // Process 4's tables with the columns the hook reads.
        Site.Table("Process_4_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY", "obcall_id,customer_id,loan_id,caller,called,billsec,id,status1,status2,duration,start_time,circle,end_time");
        Site.Table("Process_4_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_time datetime, Crm_unique_ID varchar(50), Agent_Name varchar(50)");
        var uid = Guid.NewGuid().ToString("N");
        var ob = "OB" + uid.Substring(0, 8);
        var m = Site.Scalar("INSERT INTO Process_4_Master (obcall_id, customer_id, loan_id, caller) VALUES (@o, 'C458', 'L458', '9800000458'); SELECT SCOPE_IDENTITY()", new SqlParameter("@o", ob));
        Site.Query("INSERT INTO Process_4_Log (Master_Id, Start_time, Crm_unique_ID, Agent_Name) VALUES (@m, GETDATE(), @u, 'agent1'); INSERT INTO cdr (cCrm_unique_ID, Rec_file, Start_Time) VALUES (@u, 'rec458.wav', GETDATE())", new SqlParameter("@m", m), new SqlParameter("@u", uid));
        using var lender = new Outside("{\"ok\":true}");
        Assert.Equal("{&quot;ok&quot;:true}", new Site().Get("LMSAfterSave.aspx?MasterId=" + m));
        var path = lender.Requests.Single().Path;
        Assert.StartsWith("/Easyobcall/oncallend?obcall_id=" + ob + "&customer_id=C458&loan_id=L458&agent_id=agent1&caller=9800000458", path);
        Assert.Contains("&path=rec458.wav&", path);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM LMS_Save_log WHERE Response = '{\"ok\":true}' AND Json_Data LIKE @u", new SqlParameter("@u", "%obcall_id=" + ob + "&%"))));
    }
}
