using System.Data.SqlClient;
using Xunit;

// API.aspx: after a call of the lender's process (24), tells the lender (setting LenderCallEndUrl) how the customer's
// last call went, from the dialer's CDR row, and logs what was sent in APIlog.
[Collection("Outside")]
public class Part378Tests
{
    [Fact]
    public void CallEndIsSentToTheLenderAndLogged()
    {
        Site.Table("Process_24_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, customer_id1 varchar(20), loan_id varchar(20)");
        Site.Table("Process_24_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime, Crm_unique_ID varchar(50), Agent_Name varchar(50)");
        Site.Table("Campaign_24_Mapping", "Customer_Id int, Last_Call_Time datetime");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_24_Master (customer_id1, loan_id) VALUES ('C77', 'L88'); SELECT SCOPE_IDENTITY()"));
        var uid = Guid.NewGuid().ToString("N");
        Site.Query("INSERT INTO Process_24_Log (Master_Id, Start_Time, Crm_unique_ID, Agent_Name) VALUES (@id, GETDATE(), @u, 'agent1')", new SqlParameter("@id", id), new SqlParameter("@u", uid));
        Site.Query("INSERT INTO CDR (start_time, end_time, out_in, called_no, call_type, cCrm_unique_ID, Rec_file) VALUES (DATEADD(ss, -90, GETDATE()), GETDATE(), 'Out', '9800044444', 1, @u, 'r1.wav')", new SqlParameter("@u", uid));
        using var lender = new Outside("OK");

        Assert.StartsWith("OK", new Site().Get("API.aspx?MasterId=" + id));

        var path = Assert.Single(lender.Requests).Path;
        Assert.StartsWith($"/Obcall/oncallend?obcall_id={uid}&customer_id=C77&loan_id=L88&agent_id=agent1&caller=&called=9800044444&billsec=90&id={id}&status1=&status2=Answer&duration=90&calltime=", path);
        Assert.Contains("&path=r1.wav&", path);
        Assert.Equal("OK", Site.Scalar("SELECT Responce FROM APIlog WHERE Master_id = @m AND URL LIKE @u", new SqlParameter("@m", id.ToString()), new SqlParameter("@u", "%obcall_id=" + uid + "%")));
    }
}
