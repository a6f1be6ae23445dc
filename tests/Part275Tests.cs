using System.Data.SqlClient;
using Xunit;

// AppStateLog.aspx: the signed-in agent's application-state leads (process 4, not in process 7) to call back,
// refreshed by a timer (AppStateLogTimer). Agents' sign-in stops at the licence check, so no agent's list is had.
public class Part275Tests
{
    [Fact]
    public void ListOpensEmptyWithoutASignedInAgent()
    {
        // Process 4's and 7's tables (as a customer's processes hold them) with the columns the page reads.
        Site.Table("Process_4_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, company_code varchar(20), Customer_name varchar(50), DOB datetime, AppStat varchar(50), substat varchar(50), SAN_InsertDate datetime, Phone_No varchar(16), Flag_status int");
        Site.Table("Campaign_4_Mapping", "SrNo int IDENTITY(1,1) PRIMARY KEY, Campaign_Id int, Customer_Id int, Agent_Id varchar(100), DNC_Reason varchar(150)");
        Site.Table("Process_4_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, CallStatus varchar(50), SAN_Sub_Disposition varchar(100)");
        Site.Table("Process_7_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16)");
        var m = Site.Scalar("INSERT INTO Process_4_Master (Customer_name, Phone_No, SAN_InsertDate) VALUES ('Lead275', '9800000275', @d); SELECT SCOPE_IDENTITY()", new SqlParameter("@d", DateTime.Today.AddHours(-2)));
        Site.Query("INSERT INTO Campaign_4_Mapping (Campaign_Id, Customer_Id, Agent_Id, DNC_Reason) VALUES (1, @m, 'agent1', 'Under30daysCall'); INSERT INTO Process_4_Log (Master_Id, CallStatus) VALUES (@m, 'Busy')", new SqlParameter("@m", m));
        var html = new Site().Get("AppStateLog.aspx");
        Assert.Contains("id=\"form1\"", html);
        Assert.Contains("30000", html);
        Assert.DoesNotContain("Lead275", html);
    }
}
