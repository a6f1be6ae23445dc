using System.Data.SqlClient;
using System.Net;
using Xunit;

// 512_part: acsdialno.aspx, the API that puts a number with the dialer's UniqueId into process 1 for the agent
// on an extension, pushes it to the agent's app (setting FCM_Url, a listener of this test on 127.0.0.1:8099) and
// marks the extension with the call.
public class Part512Tests
{
    [Fact]
    public void PutsTheNumberInAndPushesItToTheAgentOnTheExtension()
    {
        Part011Tests.Process1Tables();
        Part378Tests.Table("Process_1_Master", "Master_Id int IDENTITY(1,1)", "ACSUniqueId varchar(50)");
        string ext = "751" + Random.Shared.Next(1000, 9999), agent = "acs" + ext, phone = "97" + Random.Shared.Next(10000000, 99999999), unique = "U" + ext;
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State) VALUES (@e, @a, 'Idle');" +
            "INSERT INTO Admin_Agent_Master (Agent_Name, ExtentionNo, Device_Id, Pid) VALUES (@a, @e, 'DEV512', 1); INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES (@a, 1)",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        string Call(string query) => new Site().Get("acsdialno.aspx?" + query);
        using var fcm = new HttpListener();
        fcm.Prefixes.Add("http://127.0.0.1:8099/fcm/send/");
        fcm.Start();
        string pushed = null;
        var push = Task.Run(() =>
        {
            var ctx = fcm.GetContext();
            pushed = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            ctx.Response.OutputStream.Write("{\"success\":1}"u8);
            ctx.Response.Close();
        });

        Assert.Equal("ExtNo required", Call("PhoneNo=" + phone));
        Assert.Equal("UniqueId required", Call($"PhoneNo={phone}&ExtNo={ext}"));
        Assert.Equal("success", Call($"PhoneNo={phone}&ExtNo={ext}&UniqueId={unique}"));
        push.Wait(10000);

        var master = Convert.ToInt32(Site.Scalar("SELECT Master_Id FROM Process_1_Master WHERE Phone_No = @p AND ACSUniqueId = @u", new SqlParameter("@p", phone), new SqlParameter("@u", unique)));
        Assert.Contains("\"to\":\"DEV512\"", pushed);
        Assert.Contains($"\"UniqueId\":\"{master}\"", pushed);
        var row = Site.Query("SELECT Unique_Id, SAN_Master_Id FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0];
        Assert.Equal(unique + "|" + master, row[0] + "|" + row[1]);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Agent_Name = @a; DELETE FROM Admin_Agent_Campaign WHERE Agent_Name = @a",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
    }
}
