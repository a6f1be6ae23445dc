using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// SOLNORIADashboard.aspx: the supervisor dashboard: processes the user may see, their campaigns, the page
// methods that act on agents (pause), and the live figures of the campaigns chosen, from the procedures that
// the page methods run.
public class Part020Tests
{
    static Site Admin()
    {
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1").Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights(Process_Id,User_Id,View_Process) VALUES(1,1,'True')");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("SOLNORIADashboard.aspx");
        return site;
    }

    [Fact]
    public void ChoosingAProcessListsItsCampaigns()
    {
        var site = Admin();
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["Process_Name"] = "1" }, "Process_Name");
        Assert.Contains("<option selected=\"selected\" value=\"1\">Campaign1</option>", site.Html);
    }

    [Fact]
    public void PauseExtentionPausesTheAgentsExtension()
    {
        var ext = new Random().Next(8000, 9000).ToString();
        Site.Query("INSERT INTO Admin_Extention_Master(Extention_No,Agent_Name,Pause_Ext) VALUES(@e,@a,0)", new SqlParameter("@e", ext), new SqlParameter("@a", "pause" + ext));
        Assert.Equal("{\"d\":\"U\"}", Admin().PostJson("SOLNORIADashboard.aspx/PauseExtention", "{\"AgentName\":\"pause" + ext + "\",\"sPause\":\"P\"}"));
        var paused = Site.Scalar("SELECT Pause_Ext FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Assert.Equal(true, paused);
    }
    // A process of these tests' own with two campaigns (each with an ACD code) and today's calls: two connected calls
    // to one customer in the first campaign (Sale, Callback), one call not connected in the second.
    static readonly Lazy<(int Pid, int A, int B, string AcdA)> Calls = new(() =>
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P020 " + Guid.NewGuid().ToString("N")[..8]);
        var acd = Random.Shared.Next(100000, 999999).ToString();
        int Campaign(string suffix) => Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, Type, ACD_Code, queue_call) VALUES (@n, @p, 1, 'Outbound', @a, 3); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C020" + suffix + pid), new SqlParameter("@p", pid), new SqlParameter("@a", acd + suffix)));
        int a = Campaign("1"), b = Campaign("2");
        foreach (var (master, campaign, status, durn, connected) in new[] { (1, a, "Sale", 100, 1), (1, a, "Callback", 50, 1), (2, b, "Not Reachable", 0, 0) })
            Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Start_Time, Duration, CallStatus, Campaign_Id, Call_Connected) VALUES (@m, 'agent020', GETDATE(), @d, @s, @c, @k)",
                new SqlParameter("@m", master), new SqlParameter("@d", durn), new SqlParameter("@s", status), new SqlParameter("@c", campaign), new SqlParameter("@k", connected));
        return (pid, a, b, acd + "1");
    });

    static JArray Rows(string answer) => JArray.Parse((string)JObject.Parse(answer)["d"]);

    [Fact]
    public void CallingDataCountsTodaysCallsOfEachCampaign()
    {
        var (pid, a, b, _) = Calls.Value;
        var rows = Rows(new Site().PostJson("SOLNORIADashboard.aspx/GetCallingData", $"{{\"CampaignIds\":[\"{a}\",\"{b}\"],\"ProcessName\":[\"{pid}\"]}}"));
        Assert.Equal(2, rows.Count);
        var first = rows.Single(r => (int)r["Campaign_Id"] == a);
        Assert.Equal(new[] { 2, 2, 0, 1, 150 }, new[] { "Total_Calls", "Connected", "Not_Connected", "Customers", "Talk_Time" }.Select(c => (int)first[c]));
        var second = rows.Single(r => (int)r["Campaign_Id"] == b);
        Assert.Equal(new[] { 1, 0, 1, 1, 0 }, new[] { "Total_Calls", "Connected", "Not_Connected", "Customers", "Talk_Time" }.Select(c => (int)second[c]));
    }

    [Fact]
    public void DispositionStatusCountsTheChosenCampaignsCallsByDisposition()
    {
        var (pid, a, _, _) = Calls.Value;
        var rows = Rows(new Site().PostJson("SOLNORIADashboard.aspx/GetDispositionStatus", $"{{\"ProcessName\":[\"{pid}\"],\"CampaignIds\":[\"{a}\"]}}"));
        Assert.Equal(new[] { "Callback:1", "Sale:1" }, rows.Select(r => r["Disposition"] + ":" + r["Calls"]));
    }

    [Fact]
    public void AcdStatusCountsTheSignedInAgentsTheQueueAndTheLeads()
    {
        var (pid, a, _, acd) = Calls.Value;
        var ext = Random.Shared.Next(10000, 50000).ToString();
        Site.Query($@"INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, State, CRM_State, Campaign_Id) VALUES (@e1, 'acd020a', 'Idle', 'Idle', @c);
            INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, State, CRM_State, Campaign_Id) VALUES (@e2, 'acd020b', 'Idle', 'Break', @c);
            INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES (@e1, @c, @a); INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES (@e2, @c, @a);
            DELETE FROM Campaign_{pid}_Mapping; DELETE FROM File_{pid}_Master WHERE File_Id <> 1;
            INSERT INTO File_{pid}_Master (File_Name, IsActive, Mark_For_Deletion) VALUES ('leads.csv', 1, 0);
            INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, File_Id, No_Of_Attempts) SELECT @c, 1, 0, MAX(File_Id), 0 FROM File_{pid}_Master;
            INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, File_Id, No_Of_Attempts, Call_Again_Time) SELECT @c, 2, 0, MAX(File_Id), 1, GETDATE() FROM File_{pid}_Master",
            new SqlParameter("@e1", ext + "1"), new SqlParameter("@e2", ext + "2"), new SqlParameter("@c", a), new SqlParameter("@a", acd));
        try
        {
            var row = Rows(new Site().PostJson("SOLNORIADashboard.aspx/GetAcdStatus", $"{{\"campaignIds\":[\"{a}\"]}}")).Single();
            Assert.Equal(acd, (string)row["ACDCode"]);
            Assert.Equal(new[] { 2, 1, 1, 3, 1, 1 }, new[] { "Agents", "Idle", "Break", "queue", "Fresh", "CallBack" }.Select(c => (int)row[c]));
        }
        finally
        {
            Site.Query("DELETE FROM Extention_ACD WHERE Extention_No IN (@e1, @e2); DELETE FROM Admin_Extention_Master WHERE Extention_No IN (@e1, @e2)",
                new SqlParameter("@e1", ext + "1"), new SqlParameter("@e2", ext + "2"));
        }
    }

    [Fact]
    public void CdrDataCountsTodaysCallsOfTheCampaignsAcdCodes()
    {
        var (_, a, _, acd) = Calls.Value;
        Site.Query(@"INSERT INTO CDR (start_time, acd_time, agent_time, out_in, acd_code, call_type) VALUES (GETDATE(), GETDATE(), GETDATE(), 'In', @a, 1);
            INSERT INTO CDR (start_time, acd_time, out_in, acd_code, call_type) VALUES (GETDATE(), GETDATE(), 'In', @a, 0);
            INSERT INTO CDR (start_time, out_in, acd_code, call_type) VALUES (GETDATE(), 'Out', @a, 1);
            INSERT INTO CDR (start_time, out_in, acd_code, call_type) VALUES (GETDATE(), 'Out', @a, -1)", new SqlParameter("@a", acd));
        try
        {
            var row = Rows(new Site().PostJson("SOLNORIADashboard.aspx/GetCDRData", $"{{\"CampaignIds\":[\"{a}\"]}}")).Single();
            Assert.Equal(acd, (string)row["ACD_Code"]);
            Assert.Equal(new[] { 2, 1, 1, 2, 1 }, new[] { "Call_Offred", "Call_Ansd", "Call_Abnd", "CallDialed", "OutCall" }.Select(c => (int)row[c]));
        }
        finally { Site.Query("DELETE FROM CDR WHERE acd_code = @a", new SqlParameter("@a", acd)); }
    }

    // GetAHTASA (sp_GetASA_AHT, a batch that names the bracketed procedure first): today's whole seconds of ringing on
    // average (ASA) and of talk and wrap-up a call (AHT) in the chosen campaigns.
    [Fact]
    public void AhtAsaAveragesTodaysStatesOfTheChosenCampaigns()
    {
        var (_, a, b, _) = Calls.Value;
        Site.Query(@"DECLARE @d datetime = CONVERT(datetime, CONVERT(date, GETDATE()));
            INSERT INTO AMS_Log (Log_Date, End_Time, Agent_Name, State, Campaign_Id) VALUES (@d, DATEADD(ss, 3, @d), 'aht020', 'Ringing', @a),
                (@d, DATEADD(ss, 4, @d), 'aht020', 'Ringing', @b), (@d, DATEADD(ss, 10, @d), 'aht020', 'Incoming', @a), (@d, DATEADD(ss, 15, @d), 'aht020', 'Outgoing', @b),
                (@d, DATEADD(ss, 2, @d), 'aht020', 'Wrapup', @a), (@d, DATEADD(ss, 50, @d), 'aht020', 'Incoming', @a + 1000000)", new SqlParameter("@a", a), new SqlParameter("@b", b));
        try
        {
            var row = Rows(new Site().PostJson("SOLNORIADashboard.aspx/GetAHTASA", $"{{\"CampaignIds\":[\"{a}\",\"{b}\"]}}")).Single();
            Assert.Equal(new[] { 3, 13, 2 }, new[] { "ASA", "AHT", "Calls" }.Select(c => (int)row[c]));
        }
        finally { Site.Query("DELETE FROM AMS_Log WHERE Agent_Name = 'aht020'"); }
    }
}
