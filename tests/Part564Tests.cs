using System.Data.SqlClient;
using Xunit;

// 564_part: videocallingcustomer.aspx, the customer's video-call page: a known call (VID) opens the company's
// video-call server in the frame; a token that can't be read is refused; once the customer is connected, the call goes
// to the campaign's agent idle longest (getAgentForVideoCalling).
public class Part564Tests
{
    [Fact]
    public void AKnownVideoCallOpensTheVideoServer()
    {
        var vid = "V564" + DateTime.Now.ToString("HHmmssfff");
        Site.Query("INSERT INTO Current_Calling_Video (LogDate, PID, CID, MID, SrNo, CallType, VID, PhoneNo) VALUES (GETDATE(), 1, 1, 5, 7, 'INV', @v, '9800056400')", new SqlParameter("@v", vid));
        var api = Site.Scalar("SELECT Video_Call_API FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Video_Call_API = 'http://127.0.0.1:8091/vc'");
        try
        {
            Assert.Contains("src=\"http://127.0.0.1:8091/vc/cust/" + vid + "\"", new Site().Get("videocallingcustomer.aspx?VID=" + vid));
            Assert.Contains("ToastAlertMessage('error','Invalid token')", new Site().Get("videocallingcustomer.aspx?UID=notatoken"));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Video_Call_API = @a", new SqlParameter("@a", api ?? DBNull.Value));
        }
    }

    // The customer's link token: the call's JSON, AES under the SHA-256 of the Developed_By setting (none here: ""), its IV before it.
    static string Token(string json)
    {
        using var aes = System.Security.Cryptography.Aes.Create();
        aes.Key = System.Security.Cryptography.SHA256.HashData(Array.Empty<byte>());
        return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(System.Text.Encoding.UTF8.GetBytes(json), aes.IV)).ToArray());
    }

    [Fact]
    public void AConnectedCustomerGoesToTheIdleAgentOfTheCampaign()
    {
        Part011Tests.Process1Tables(); // the page reads the customer's phone from Process_1_Master
        int cid = 564000 + Random.Shared.Next(99999);
        string phone = "98564" + Random.Shared.Next(10000, 99999);
        var exts = new[] { ("56401", "busy564", "Busy", -900), ("56402", "late564", "Idle", -60), ("56403", "long564", "Idle", -600) };
        foreach (var (ext, agent, state, secs) in exts)
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Extention_ACD WHERE Extention_No = @e;" +
                "INSERT INTO Admin_Extention_Master (Extention_No, Pid, Agent_Name, CRM_State, State_Time) VALUES (@e, 1, @a, @s, DATEADD(ss, @t, GETDATE()));" +
                "INSERT INTO Extention_ACD (Extention_No, Campaign_Id) VALUES (@e, @c)",
                new SqlParameter("@e", ext), new SqlParameter("@a", agent), new SqlParameter("@s", state), new SqlParameter("@t", secs), new SqlParameter("@c", cid));
        var api = Site.Scalar("SELECT Video_Call_API FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Video_Call_API = 'http://127.0.0.1:8091/vc'");
        try
        {
            var site = new Site();
            var token = Token("{\"timeStamp\":\"1\",\"expireTime\":\"" + DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"MID\":\"0\",\"PID\":\"1\",\"CID\":\"" + cid +
                "\",\"SrNo\":\"0\",\"callType\":\"video\",\"PhoneNo\":\"" + phone + "\"}");
            site.Get("videocallingcustomer.aspx?UID=" + Uri.EscapeDataString(token));
            var vid = Convert.ToString(Site.Scalar("SELECT VID FROM Current_Calling_Video WHERE PhoneNo = @p", new SqlParameter("@p", phone)));
            Assert.Contains("src=\"http://127.0.0.1:8091/vc/cust/" + vid + "\"", site.Html);
            Site.Query("UPDATE Current_Calling_Video SET ClientConnected = 1 WHERE VID = @v", new SqlParameter("@v", vid));
            site.PostBack(new(), "timer_1");
            Assert.Contains("ToastAlertMessage('success','Agent Connected')", site.Html);
            Assert.Equal("56403|long564", string.Join("|", Site.Query("SELECT ExtNo, Agent_Name FROM Current_Calling_Video WHERE VID = @v", new SqlParameter("@v", vid)).Rows[0].ItemArray));
            Assert.Equal("INCOMING", Site.Scalar("SELECT State FROM Admin_Extention_Master WHERE Extention_No = '56403'"));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Video_Call_API = @a; DELETE FROM Admin_Extention_Master WHERE Extention_No IN ('56401', '56402', '56403'); DELETE FROM Extention_ACD WHERE Extention_No IN ('56401', '56402', '56403')",
                new SqlParameter("@a", api ?? DBNull.Value));
        }
    }

    [Fact]
    public void ReloadingTheCallPageKeepsItsOneCall()
    {
        string phone = "98564" + Random.Shared.Next(10000, 99999);
        var api = Site.Scalar("SELECT Video_Call_API FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Video_Call_API = 'http://127.0.0.1:8091/vc'");
        try
        {
            var site = new Site();
            var page = "videocallingcustomer.aspx?UID=" + Uri.EscapeDataString(Token("{\"timeStamp\":\"1\",\"expireTime\":\"" + DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss")
                + "\",\"MID\":\"0\",\"PID\":\"1\",\"CID\":\"1\",\"SrNo\":\"0\",\"callType\":\"video\",\"PhoneNo\":\"" + phone + "\"}"));
            site.Get(page);
            site.Get(page);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Current_Calling_Video WHERE PhoneNo = @p", new SqlParameter("@p", phone))));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET Video_Call_API = @a", new SqlParameter("@a", api ?? DBNull.Value));
        }
    }

    [Fact]
    public void AnAudioCallOpensThePbxAtItsStoredAddress()
    {
        var vid = "A564" + DateTime.Now.ToString("HHmmssfff");
        Site.Query("INSERT INTO Current_Calling_Video (LogDate, PID, CID, MID, SrNo, CallType, VID, PhoneNo) VALUES (GETDATE(), 1, 1, 5, 7, 'IN', @v, '9800056401')", new SqlParameter("@v", vid));
        var ip = Site.Scalar("SELECT PBX_Public_IP FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET PBX_Public_IP = 'http://127.0.0.1:8091/pbx/'");
        try
        {
            Assert.Contains("src=\"http://127.0.0.1:8091/pbx/pbxadmin/dialplanapi/clicktocall?caller=" + vid + "&amp;acdcode=", new Site().Get("videocallingcustomer.aspx?VID=" + vid));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET PBX_Public_IP = @a", new SqlParameter("@a", ip ?? DBNull.Value));
        }
    }
}
