using System.Data.SqlClient;
using Xunit;

// 413_part: external_api_json1.aspx, the RequestFor version of External_API_Json (agent sign-in, the agent, extension and
// DNC masters, the process, campaign, extension and idle-agent lists). Its Page_Load checks the licence before it reads
// RequestFor, so every request stops at the expired licence: nothing is logged in API_LOG and no row is written.
public class Part413Tests
{
    [Fact]
    public void ARequestStopsAtTheLicence()
    {
        var agent = "a413" + Random.Shared.Next(100000, 999999);
        var logged = Site.Scalar("SELECT COUNT(*) FROM API_LOG WHERE URL = 'ADDAGENT'");
        Assert.StartsWith("\"Your software has already expired ", new Site().PostJson("external_api_json1.aspx?RequestFor=ADDAGENT",
            "{\"AuthKey\":\"k413\",\"AgentName\":\"" + agent + "\",\"AgentPassword\":\"pw413\",\"Pid\":\"1\",\"Cid\":\"1,2\"}"));
        Assert.Equal(logged, Site.Scalar("SELECT COUNT(*) FROM API_LOG WHERE URL = 'ADDAGENT'"));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name = @a", new SqlParameter("@a", agent))));
    }
}
