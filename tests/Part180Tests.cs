using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// CRMAppApi.aspx: the agents' mobile app API (page methods): log in to the agent's extension, log out.
public class Part180Tests
{
    static string Call(string method, string json) => new Site().PostJson("CRMAppApi.aspx/" + method, json);

    [Fact]
    public void AppAgentLogsInAndOut()
    {
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw180")))[..30];
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Agent_Master WHERE Agent_Name = 'app180') INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Disable, Pid, ExtentionNo) VALUES ('app180', @h, 0, 1, '10180')", new SqlParameter("@h", hash));
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = 'app180') INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES ('app180', 1)");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Extention_Master WHERE Extention_No = '10180') INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES ('10180', 1)");

        Assert.Contains("\"result\":\"SUCCESS\"", Call("AgentLogin", "{\"userName\":\"app180\",\"userPassword\":\"pw180\",\"IMEI\":\"IMEI180\",\"Longitude\":\"72.8\",\"Latitude\":\"19.0\"}"));
        Assert.Equal("app180", Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = '10180'"));
        Assert.Equal("19.0", Site.Scalar("SELECT Latitude FROM Admin_Agent_Master WHERE Agent_Name = 'app180'"));

        // With no licence the agent limit is 0: while one agent is logged in, no other login is let through.
        Assert.Contains("\"result\":\"Algent login Limit exceeded!\"", Call("AgentLogin", "{\"userName\":\"app180\",\"userPassword\":\"pw180\",\"IMEI\":\"IMEI180\",\"Longitude\":\"\",\"Latitude\":\"\"}"));

        Assert.Contains("\"result\":\"SUCCESS\"", Call("AgentLogout", "{\"userName\":\"app180\"}"));
        Assert.Equal(DBNull.Value, Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = '10180'"));
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        Assert.Contains("\"result\":\"userName or Password incorrect\"", Call("AgentLogin", "{\"userName\":\"agent1\",\"userPassword\":\"wrong\",\"IMEI\":\"\",\"Longitude\":\"\",\"Latitude\":\"\"}"));
    }
}
