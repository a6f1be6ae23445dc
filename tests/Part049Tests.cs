using System.Data.SqlClient;
using Xunit;

// 049_part: ACS/acsdialno.aspx, the API that puts a number in process 1 and pushes it to the agent's app (setting
// FCM_Url, a listener of this test on 127.0.0.1:8099).
[Collection("Outside")]
public class Part049Tests
{
    static string Call(string query) { var site = new Site(); return site.Get("ACS/acsdialno.aspx?" + query); }

    [Fact]
    public void AddsTheNumberForAFreeAgentAndLogsThePush()
    {
        // The customer's process 1 carries the app's id in a WelriVan_Id field; agent1 is signed in on 101.
        Part011Tests.Process1Tables("WelriVan_Id varchar(50)");
        if (Site.Query("SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = 'agent1'").Rows.Count == 0)
            Site.Query("INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES ('agent1', 1)");
        Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = 'agent1', CRM_State = 'Idle' WHERE Extention_No = '101'");
        var phone = "97" + DateTime.Now.ToString("HHmmssfff").Substring(0, 8);
        using var fcm = new Outside("{\"success\":1}", "http://127.0.0.1:8099/fcm/send/");

        Assert.Equal("PhoneNo required", Call("AgentName=agent1"));
        Assert.Equal("Agent Not login", Call("PhoneNo=" + phone + "&AgentName=nobody"));
        Assert.Equal("success", Call("PhoneNo=" + phone + "&AgentName=agent1&UID=APP1"));

        var master = Site.Query("SELECT Master_Id, WelriVan_Id FROM Process_1_Master WHERE Phone_No = @p", new SqlParameter("@p", phone));
        Assert.Equal("APP1", master.Rows[0]["WelriVan_Id"]);
        var id = Convert.ToInt32(master.Rows[0]["Master_Id"]);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Campaign_1_Mapping WHERE Customer_Id = @m AND Campaign_Id = 1", new SqlParameter("@m", id))));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Welrivan_API_LOG WHERE Master_Id = @m", new SqlParameter("@m", id))));
    }
}
