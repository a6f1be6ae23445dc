using System.Data.SqlClient;
using Xunit;

// 413_part: external_api_json1.aspx, the RequestFor version of External_API_Json (agent sign-in, the agent, extension and
// DNC masters, the process, campaign, extension and idle-agent lists). Its Page_Load checks the licence before it reads
// RequestFor, so every request stops at the expired licence: nothing is logged in API_LOG and no row is written.
public class Part413Tests
{
    static string Call(string requestFor, string body) =>
        new Site().PostJson("external_api_json1.aspx" + (requestFor == null ? "" : "?RequestFor=" + requestFor), body);

    static int Logged(string requestFor) =>
        Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM API_LOG WHERE URL = @u", new SqlParameter("@u", requestFor ?? "")));

    static void StopsAtTheLicence(string requestFor, string body)
    {
        var logged = Logged(requestFor);
        Assert.StartsWith("\"Your software has already expired ", Call(requestFor, body));
        Assert.Equal(logged, Logged(requestFor));
    }

    [Fact]
    public void AgentSignInAndTheAgentMasterStopAtTheLicence()
    {
        var agent = "a413" + Random.Shared.Next(100000, 999999);
        var ext = "4" + Random.Shared.Next(10000, 99999);
        StopsAtTheLicence("LOGIN", "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"Password\":\"pw413\",\"Pid\":\"1\",\"Cid\":\"1\",\"ExtNo\":\"" + ext + "\"}");
        StopsAtTheLicence("LOGIN", "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"Pid\":\"1\",\"Cid\":\"1\",\"ExtNo\":\"" + ext + "\"}");
        StopsAtTheLicence("LOGOUT", "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"ExtNo\":\"" + ext + "\"}");
        StopsAtTheLicence("GETIDLEAGENTLIST", "{\"AuthKey\":\"k413\",\"Pid\":\"1\"}");
        StopsAtTheLicence("ADDAGENT", "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"AgentPassword\":\"pw413\",\"Pid\":\"1\",\"Cid\":\"1,2\"}");
        StopsAtTheLicence("MODIFYAGENT", "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"AgentPassword\":\"pw\",\"Pid\":\"1\",\"Cid\":\"1\"}");
        StopsAtTheLicence("ACTIVEDEACTIVEAGENT", "{\"AuthKey\":\"\",\"AgentName\":\"" + agent + "\",\"Disable\":\"1\"}");
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name = @a", new SqlParameter("@a", agent))));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Agent_Campaign WHERE Agent_Name = @a", new SqlParameter("@a", agent))));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name = @a", new SqlParameter("@a", agent))));
    }

    [Fact]
    public void ExtensionMasterAndItsListStopAtTheLicence()
    {
        var ext = "4" + Random.Shared.Next(10000, 99999);
        StopsAtTheLicence("ADD_EXT", "{\"AuthKey\":\"k413\",\"ExtNo\":\"" + ext + "\",\"Computer_Name\":\"127.0.0.1\"}");
        StopsAtTheLicence("ADD_EXT", "{\"AuthKey\":\"k413\",\"ExtNo\":\"" + ext + "\",\"Computer_Name\":\"300.1.1\"}");
        StopsAtTheLicence("MODIFY_EXT", "{\"AuthKey\":\"k413\",\"ExtNo\":\"" + ext + "\",\"Computer_Name\":\"127.0.0.2\"}");
        StopsAtTheLicence("DELETE_EXT", "{\"AuthKey\":\"k413\",\"ExtNo\":\"" + ext + "\"}");
        StopsAtTheLicence("GETEXTENSIONLIST", "{\"AuthKey\":\"k413\",\"IP\":\"127.0.0.1\"}");
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext))));
    }

    [Fact]
    public void DncAndTheProcessAndCampaignListsStopAtTheLicence()
    {
        var phones = "93" + Random.Shared.Next(10000000, 99999999) + ",93" + Random.Shared.Next(10000000, 99999999);
        StopsAtTheLicence("ADD_DNC", "{\"AuthKey\":\"k413\",\"PhoneNO\":\"" + phones + "\",\"Pid\":\"1\"}");
        StopsAtTheLicence("ADD_DNC", "{\"AuthKey\":\"k413\",\"PhoneNO\":\"93abc\",\"Pid\":\"1\"}");
        StopsAtTheLicence("DELETE_DNC", "{\"AuthKey\":\"k413\",\"PhoneNO\":\"" + phones + "\",\"Pid\":\"1\"}");
        StopsAtTheLicence("PROCESSLIST", "{\"AuthKey\":\"k413\"}");
        StopsAtTheLicence("CAMPAIGNLIST", "{\"AuthKey\":\"k413\",\"Pid\":\"\"}");
        StopsAtTheLicence(null, "{\"AuthKey\":\"k413\"}");
    }
}
