using System.Data.SqlClient;
using Xunit;

// 268_part: AfterSaveAPI.aspx, the after-save hook that posts a saved call of process 19 to the dialer service
// (AfterSaveApiUrl: connect/ or disconnect/request, by Call_Connected) and logs the answer and the JSON.
[Collection("Outside")]
public class Part268Tests
{
    static long SavedCall(bool connected)
    {
        Site.Table("Process_19_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), CUSTOMER_NAME varchar(50), City varchar(50), CampaignName24 varchar(50), leadId24 varchar(50)");
        Site.Table("Process_19_Log", @"Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime, Unique_Id varchar(30), Crm_Unique_Id varchar(50), CallStatus varchar(50),
            SAN_Sub_Disposition varchar(100), Call_Connected bit, Agent_Name varchar(50)");
        var unique = "U" + Random.Shared.Next(100000, 999999);
        return Convert.ToInt64(Site.Scalar(@"INSERT INTO Process_19_Master (Phone_No, CUSTOMER_NAME, City, CampaignName24, leadId24) VALUES ('9800026826', 'Asha', 'Pune', 'Loans', 'L26');
            INSERT INTO Process_19_Log (Master_Id, Start_Time, Unique_Id, Crm_Unique_Id, CallStatus, SAN_Sub_Disposition, Call_Connected, Agent_Name)
            VALUES (SCOPE_IDENTITY(), '2026-12-01 10:00:00', @u, 'C26', 'Interested', 'Callback', @c, 'agent1');
            INSERT INTO cdr (call_start_time, start_time, end_time, unique_id, rec_file) VALUES ('2026-12-01 10:00:00', '2026-12-01 10:00:05', '2026-12-01 10:01:05', @u, 'r26.wav');
            SELECT MAX(Log_Id) FROM Process_19_Log", new SqlParameter("@u", unique), new SqlParameter("@c", connected)));
    }

    [Fact]
    public void AConnectedCallIsPostedAndLogged()
    {
        long logId = SavedCall(true);
        using var api = new Outside("{\"status\":\"ok\"}");
        var site = new Site();
        site.Get($"AfterSaveAPI.aspx?LogId={logId}");
        Assert.StartsWith("{\"status\":\"ok\"}", site.Html);
        var (method, path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("POST /connect/request", method + " " + path);
        Assert.Equal("<AUTH_TOKEN>", headers["authToken"]);
        Assert.Equal("{\"leadId\":\"L26\",\"campaignName\":\"Loans\",\"customerPhone\":\"9800026826\",\"callDialTime\":\"2026-12-01 10:00:00\",\"talkTime\":\"60000\",\"callId\":\"C26\",\"ringTime\":\"5000\","
            + "\"dispositionCode\":\"Interested\",\"subDisposition\":\"Callback\",\"systemDisposition\":\"CONNECTED\",\"isConnected\":true,\"agentLeadId\":\"agent1\",\"recordingFileUrl\":\"http://10.10.10.12/monitor/r26.wav\"}", body);
        Assert.Equal(body, Site.Scalar("SELECT TOP 1 Json_Data FROM After_Save_API_log ORDER BY Id DESC"));
    }

    [Fact]
    public void ACallNotConnectedGoesToDisconnect()
    {
        long logId = SavedCall(false);
        using var api = new Outside("{\"status\":\"ok\"}");
        new Site().Get($"AfterSaveAPI.aspx?LogId={logId}");
        Assert.Equal("/disconnect/request", Assert.Single(api.Requests).Path);
    }
}
