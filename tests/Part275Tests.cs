using System.Data.SqlClient;
using Xunit;

// AppStateLog.aspx: the signed-in agent's application-state leads (process 4, not in process 7) to call back,
// refreshed by a timer (AppStateLogTimer). Agents' sign-in stops at the licence check, so no agent's list is had.
public class Part275Tests
{
    // Process 4's and 7's tables (as a customer's processes hold them) with the columns the page reads, where missing.
    // Tables made here are dropped after the test, as other tests make them with their own fields.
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
    public void ListOpensEmptyWithoutASignedInAgent()
    {
        // Part458 adds its own customer_id to process 4's master, which the page's join then finds ambiguous.
        Site.Query("IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_4_Master' AND COLUMN_NAME = 'customer_id') ALTER TABLE Process_4_Master DROP COLUMN customer_id");
        Table("Process_4_Master", "Master_Id", "company_code varchar(20),Customer_name varchar(50),DOB datetime,AppStat varchar(50),substat varchar(50),SAN_InsertDate datetime,Phone_No varchar(16),Flag_status int");
        Table("Campaign_4_Mapping", "SrNo", "Campaign_Id int,Customer_Id int,Agent_Id varchar(100),DNC_Reason varchar(150)");
        Table("Process_4_Log", "Log_Id", "Master_Id int,CallStatus varchar(50),SAN_Sub_Disposition varchar(100)");
        Table("Process_7_Master", "Master_Id", "Phone_No varchar(16)");
        var m = Site.Scalar("INSERT INTO Process_4_Master (Customer_name, Phone_No, SAN_InsertDate) VALUES ('Lead275', '9800000275', @d); SELECT SCOPE_IDENTITY()", new SqlParameter("@d", DateTime.Today.AddHours(-2)));
        Site.Query("INSERT INTO Campaign_4_Mapping (Campaign_Id, Customer_Id, Agent_Id, DNC_Reason) VALUES (1, @m, 'agent1', 'Under30daysCall'); INSERT INTO Process_4_Log (Master_Id, CallStatus) VALUES (@m, 'Busy')", new SqlParameter("@m", m));
        string html;
        try { html = new Site().Get("AppStateLog.aspx"); }
        finally
        {
            Site.Query("DELETE FROM Process_4_Master WHERE Master_Id = @m; DELETE FROM Campaign_4_Mapping WHERE Customer_Id = @m; DELETE FROM Process_4_Log WHERE Master_Id = @m", new SqlParameter("@m", m));
            foreach (var t in made) Site.Query("DROP TABLE " + t);
            made.Clear();
        }
        Assert.Contains("id=\"form1\"", html);
        Assert.Contains("30000", html);
        Assert.DoesNotContain("Lead275", html);
    }
}
