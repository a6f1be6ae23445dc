using System.Data.SqlClient;
using Xunit;

// 512_part: acsdialno.aspx, the API that puts a number with the dialer's UniqueId into process 1 for the agent
// on an extension, pushes it to the agent's app (setting FCM_Url, a listener of this test on 127.0.0.1:8099) and
// marks the extension with the call.
[Collection("Outside")]
public class Part512Tests
{
    [Fact]
    public void PutsTheNumberInAndPushesItToTheAgentOnTheExtension()
    {
        Part011Tests.Process1Tables("ACSUniqueId varchar(50)");
        string ext = "751" + Random.Shared.Next(1000, 9999), agent = "acs" + ext, phone = "97" + Random.Shared.Next(10000000, 99999999), unique = "U" + ext;
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State) VALUES (@e, @a, 'Idle');" +
            "INSERT INTO Admin_Agent_Master (Agent_Name, ExtentionNo, Device_Id, Pid) VALUES (@a, @e, 'DEV512', 1); INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES (@a, 1)",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        string Call(string query) => new Site().Get("acsdialno.aspx?" + query);
        using var fcm = new Outside("{\"success\":1}", "http://127.0.0.1:8099/fcm/send/");

        Assert.Equal("ExtNo required", Call("PhoneNo=" + phone));
        Assert.Equal("UniqueId required", Call($"PhoneNo={phone}&ExtNo={ext}"));
        Assert.Equal("success", Call($"PhoneNo={phone}&ExtNo={ext}&UniqueId={unique}"));
        SpinWait.SpinUntil(() => fcm.Requests.Count > 0, 10000);
        var pushed = fcm.Requests.Single().Body;

        var master = Convert.ToInt32(Site.Scalar("SELECT Master_Id FROM Process_1_Master WHERE Phone_No = @p AND ACSUniqueId = @u", new SqlParameter("@p", phone), new SqlParameter("@u", unique)));
        Assert.Contains("\"to\":\"DEV512\"", pushed);
        Assert.Contains($"\"UniqueId\":\"{master}\"", pushed);
        var row = Site.Query("SELECT Unique_Id, SAN_Master_Id FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0];
        Assert.Equal(unique + "|" + master, row[0] + "|" + row[1]);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Agent_Name = @a; DELETE FROM Admin_Agent_Campaign WHERE Agent_Name = @a",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
    }

    // The agent's app can't be told (the push service answers an error): this page and its copy ACS/acsdialno.aspx
    // (049_part) don't answer "success" for a call that was never pushed.
    [Fact]
    public void AFailedPushIsNotReportedAsSuccess()
    {
        Part011Tests.Process1Tables("ACSUniqueId varchar(50), WelriVan_Id varchar(50)");
        string ext = "752" + Random.Shared.Next(1000, 9999), agent = "acs" + ext, phone = "97" + Random.Shared.Next(10000000, 99999999);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State) VALUES (@e, @a, 'Idle');" +
            "INSERT INTO Admin_Agent_Master (Agent_Name, ExtentionNo, Device_Id, Pid) VALUES (@a, @e, 'DEV512', 1); INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES (@a, 1)",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        try
        {
            using var fcm = new Outside("{\"failure\":1}", "http://127.0.0.1:8099/fcm/send/", 500);
            Assert.NotEqual("success", new Site().Get($"acsdialno.aspx?PhoneNo={phone}&ExtNo={ext}&UniqueId=U{ext}"));
            Assert.NotEqual("success", new Site().Get($"ACS/acsdialno.aspx?PhoneNo={phone}&AgentName={agent}&UID=A{ext}"));
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Agent_Name = @a; DELETE FROM Admin_Agent_Campaign WHERE Agent_Name = @a",
                new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        }
    }
}
