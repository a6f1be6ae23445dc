using System.Data.SqlClient;
using Xunit;

// 458_part: LMSAfterSave.aspx, the after-save hook of process 4: calls the lender's call-end URL (web.config
// LMSOnCallEndUrl, the recording stand-in here) with the lead's and the call's fields and logs the reply.
[Collection("Outside")]
public class Part458Tests
{
    // Process 4's tables with the columns the hook reads, where missing; tables made here are dropped after the test.
    static readonly List<string> made = new();
    static void Table(string table, string key, string columns)
    {
        if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @t", new SqlParameter("@t", table)).Rows.Count == 0)
        {
            Site.Query("CREATE TABLE " + table + " (" + key + " int IDENTITY(1,1) PRIMARY KEY)");
            made.Add(table);
        }
        foreach (var c in columns.Split(','))
            if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = @c", new SqlParameter("@t", table), new SqlParameter("@c", c.Split(' ')[0])).Rows.Count == 0)
                Site.Query("ALTER TABLE " + table + " ADD " + c);
    }

    [Fact]
    public void CallsTheLenderWithTheCallAndLogsTheReply()
    {
        Table("Process_4_Master", "Master_Id", string.Join(",", "obcall_id,customer_id,loan_id,caller,called,billsec,id,status1,status2,duration,start_time,circle,end_time".Split(',').Select(c => c + " varchar(50)")));
        Table("Process_4_Log", "Log_Id", "Master_Id int,Start_time datetime,Crm_unique_ID varchar(50),Agent_Name varchar(50)");
        var uid = Guid.NewGuid().ToString("N");
        var ob = "OB" + uid.Substring(0, 8);
        var m = Site.Scalar("INSERT INTO Process_4_Master (obcall_id, customer_id, loan_id, caller) VALUES (@o, 'C458', 'L458', '9800000458'); SELECT SCOPE_IDENTITY()", new SqlParameter("@o", ob));
        try
        {
            Site.Query("INSERT INTO Process_4_Log (Master_Id, Start_time, Crm_unique_ID, Agent_Name) VALUES (@m, GETDATE(), @u, 'agent1'); INSERT INTO cdr (cCrm_unique_ID, Rec_file, Start_Time) VALUES (@u, 'rec458.wav', GETDATE())", new SqlParameter("@m", m), new SqlParameter("@u", uid));
            using var lender = new Outside("{\"ok\":true}");
            Assert.Equal("{&quot;ok&quot;:true}", new Site().Get("LMSAfterSave.aspx?MasterId=" + m));
            var path = lender.Requests.Single().Path;
            Assert.StartsWith("/Easyobcall/oncallend?obcall_id=" + ob + "&customer_id=C458&loan_id=L458&agent_id=agent1&caller=9800000458", path);
            Assert.Contains("&path=rec458.wav&", path);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM LMS_Save_log WHERE Response = '{\"ok\":true}' AND Json_Data LIKE @u", new SqlParameter("@u", "%obcall_id=" + ob + "&%"))));
        }
        finally
        {
            Site.Query("DELETE FROM Process_4_Master WHERE Master_Id = @m; DELETE FROM Process_4_Log WHERE Master_Id = @m", new SqlParameter("@m", m));
            foreach (var t in made) Site.Query("DROP TABLE " + t);
            made.Clear();
        }
    }
}
