using System.Data.SqlClient;
using Xunit;

// 452_part: API_PAGE.aspx, the dialer's JSON API; RequestFor names the job, the body carries its fields.
public class Part452Tests
{
    [Fact]
    public void AddBreakStoresTheBreakAndListsItForTheProcess()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        var site = new Site();
        var html = site.PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"15\",\"assigned_to_process\":\"Y\",\"refno\":\"r1\"}");
        Assert.Equal("{\"response\":\"BR000\",\"data\":\"BREAK ADDED Successfully!!!\",\"count\":\"r1\"}", html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master b JOIN Process_Break p ON p.Break_Id = b.Break_Id WHERE p.Pid = 1 AND b.Break_Name = @n AND b.Break_Time = 15", new SqlParameter("@n", name))));
        Assert.Contains("\"" + name + "\"", site.PostJson("API_PAGE.aspx?RequestFor=GET_BREAKLIST", "{\"operation\":\"list\",\"process_name\":\"Process1\",\"refno\":\"r2\"}"));
    }

    [Fact]
    public void AddBreakRefusesABreakTimeThatIsNoNumber()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Assert.Contains("\"BR004\"", new Site().PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"x\",\"refno\":\"r1\"}"));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master WHERE Break_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void AddBreakAnswersForABreakNotAssignedToTheProcess()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Assert.Equal("{\"response\":\"BR000\",\"data\":\"BREAK ADDED Successfully!!!\",\"count\":\"r1\"}", new Site().PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"15\",\"assigned_to_process\":\"N\",\"refno\":\"r1\"}"));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master WHERE Break_Name = @n", new SqlParameter("@n", name))));
    }
    // An agent whose employee code differs from the name, on an extension with the state given; the rows go when done.
    static void WithAgent(string name, string state, Action<string, string> run)
    {
        var ext = Random.Shared.Next(45200, 45999).ToString();
        var code = "E" + ext;
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Emp_Code, Pid, Campaign_Id, ExtentionNo, Disable) VALUES (@a, @c, 1, '1', @e, 0);" +
                   " INSERT INTO Admin_Extention_Master (Extention_No, Pid, Agent_Name, State, CRM_State) VALUES (@e, 1, @a, @s, @s)",
                   new SqlParameter("@a", name), new SqlParameter("@c", code), new SqlParameter("@e", ext), new SqlParameter("@s", state));
        try { run(code, ext); }
        finally
        {
            Site.Query("DELETE FROM Extention_ACD WHERE Extention_No = @e; DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Emp_Code = @c",
                       new SqlParameter("@c", code), new SqlParameter("@e", ext));
        }
    }

    [Fact]
    public void TheBreakListIsAnsweredWithTheSuccessCode()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        var site = new Site();
        site.PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"15\",\"assigned_to_process\":\"Y\",\"refno\":\"r1\"}");
        Assert.StartsWith("{\"response\":\"BR000\",\"data\":[", site.PostJson("API_PAGE.aspx?RequestFor=GET_BREAKLIST", "{\"operation\":\"list\",\"process_name\":\"Process1\",\"refno\":\"r2\"}"));
    }

    [Fact]
    public void ALoginWithoutAUsernameIsAskedForIt()
    {
        Assert.Contains("\"LI002\"", new Site().PostJson("API_PAGE.aspx?RequestFor=LOGINUSER", "{\"password\":\"pw\",\"refno\":\"r1\"}"));
        Assert.Contains("\"LI002\"", new Site().PostJson("API_PAGE.aspx?RequestFor=REMOTE_LOGINUSER", "{\"password\":\"pw\",\"refno\":\"r1\"}"));
    }

    [Fact]
    public void LogoutByEmployeeCodeLogsTheAgentOut()
    {
        WithAgent("lo" + Guid.NewGuid().ToString("N")[..8], "Idle", (code, ext) =>
        {
            Assert.DoesNotContain("LO002", new Site().PostJson("API_PAGE.aspx?RequestFor=LOGOUTUSER", "{\"user\":\"" + code + "\",\"refno\":\"r1\"}"));
            Assert.Equal(DBNull.Value, Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)));
        });
    }

    [Fact]
    public void AnIdleAgentLogsIntoAnotherProcessByEmployeeCode()
    {
        Part011Tests.Process1Tables();
        WithAgent("lp" + Guid.NewGuid().ToString("N")[..8], "Idle", (code, ext) =>
        {
            Assert.Contains("\"LTOP000\"", new Site().PostJson("API_PAGE.aspx?RequestFor=LOGIN_TO_OTHER_PROCESS", "{\"user\":\"" + code + "\",\"new_process_name\":\"Process1\",\"new_camapign\":\"Campaign1\",\"refno\":\"r1\"}"));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Extention_ACD WHERE Extention_No = @e AND Campaign_Id = 1", new SqlParameter("@e", ext))));
        });
    }

    [Fact]
    public void AnAgentNamedWithAnApostropheInWrapupIsToldSo()
    {
        WithAgent("O'Brien" + Guid.NewGuid().ToString("N")[..6], "Wrapup", (code, ext) =>
            Assert.Contains("\"BR012\"", new Site().PostJson("API_PAGE.aspx?RequestFor=GO_TO_BREAK", "{\"operation\":\"break\",\"agent_id\":\"" + code + "\",\"break_name\":\"Tea\",\"refno\":\"r1\"}")));
    }
    [Fact]
    public void DataUploadFindsTheRecordByTheProcessKey()
    {
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), name);
        Site.Query("UPDATE Process SET Primary_Key_Field = 'Customer_Name' WHERE Pid = @p; INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1)", new SqlParameter("@p", pid), new SqlParameter("@n", "C" + name));
        foreach (var phone in new[] { "9845200001", "9845200002" })
            Assert.Contains("\"200\"", new Site().PostJson("API_PAGE.aspx?RequestFor=DATAUPLOAD", "{\"process\":\"" + name + "\",\"campaign\":\"C" + name + "\",\"refno\":\"r1\",\"data\":[{\"mobile\":\"" + phone + "\",\"Customer_Name\":\"Asha\"}]}"));
        Assert.Equal("9845200002", Assert.Single(Site.Query($"SELECT Phone_No FROM Process_{pid}_Master WHERE Customer_Name = 'Asha'").Rows.Cast<System.Data.DataRow>())[0]);
    }

    // A process keyed by a field of its own (Primary_Key_Field): closing a call disposes the record that the request
    // names by that field, as the transfers to an agent, a queue or a process (here and in API_PAGE1) take it too.
    [Fact]
    public void CloseDisposesTheRecordNamedByTheProcessKey()
    {
        var master = Part011Tests.Process1Tables();
        var key = Site.Scalar("SELECT Primary_Key_Field FROM Process WHERE Pid = 1");
        Site.Query("UPDATE Process SET Primary_Key_Field = 'Customer_Name' WHERE Pid = 1; INSERT INTO CallStatus (Pid, Call_Status) VALUES (1, 'Closed452')");
        try
        {
            WithAgent("cl" + Guid.NewGuid().ToString("N")[..8], "Incoming", (code, ext) =>
                Assert.Contains("\"EC000\"", new Site().PostJson("API_PAGE.aspx?RequestFor=CLOSE", $"{{\"process_crm_id\":\"1\",\"mobile_number\":\"9800011111\",\"Customer_Name\":\"Asha\",\"disposition\":\"Closed452\"," +
                    $"\"agent_id\":\"{code}\",\"diallerid\":\"{ext}\",\"endcall_type\":\"Manual\",\"set_followUp\":\"Y\",\"callback_date\":\"{DateTime.Now.AddDays(2):yyyy-MM-dd}\",\"callback_hrs\":\"10\",\"callback_mins\":\"30\",\"refno\":\"r1\"}}")));
            Assert.Equal("Closed452", Site.Scalar("SELECT Disposition FROM Campaign_1_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", master)));
        }
        finally
        {
            Site.Query("UPDATE Process SET Primary_Key_Field = @k WHERE Pid = 1; DELETE FROM CallStatus WHERE Pid = 1 AND Call_Status = 'Closed452'", new SqlParameter("@k", key ?? DBNull.Value));
        }
    }

    // A call logged under a process other than 1 is found by its number: each process logs its calls in its own table.
    [Fact]
    public void CallStatusFindsACallLoggedUnderAnyProcess()
    {
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), name);
        var phone = "98452" + Random.Shared.Next(10000, 99999);
        Site.Query($"INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); DECLARE @c int = SCOPE_IDENTITY();" +
                   $" INSERT INTO Process_{pid}_Log (Phone_No, Agent_Name, Start_Time, CallStatus, Campaign_Id) VALUES (@m, 'agent1', GETDATE(), 'Interested', @c)",
                   new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid), new SqlParameter("@m", phone));
        // Other parts' fixtures leave some process logs with fewer columns than process creation makes: they get those read here.
        var logs = Site.Query("SELECT TABLE_NAME, COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME LIKE 'Process%Log'").Rows.Cast<System.Data.DataRow>()
            .Where(r => System.Text.RegularExpressions.Regex.IsMatch((string)r[0], @"^Process_\d+_Log$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            .ToLookup(r => (string)r[0], r => ((string)r[1]).ToLowerInvariant());
        foreach (var log in logs)
            foreach (var column in new[] { "Phone_No varchar(16)", "Agent_Name varchar(50)", "Start_Time datetime", "CallStatus varchar(50)", "Campaign_Id int" }.Where(c => !log.Contains(c.Split(' ')[0].ToLowerInvariant())))
                Site.Query($"ALTER TABLE {log.Key} ADD {column}");
        Assert.Contains("\"queueName\":\"C" + name + "\"", new Site().PostJson("API_PAGE.aspx?RequestFor=CALL_STATUS", "{\"mobNo\":\"" + phone + "\",\"refno\":\"r1\"}"));
    }
}
