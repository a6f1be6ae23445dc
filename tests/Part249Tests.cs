using System.Data.SqlClient;
using Xunit;

// 249_part: Evladex/ZENBEZA/cppivrvalidation.aspx, the agent's IVR confirmation of a plan: opens on the agent's
// extension and asks for the plan's details before any OTP or IVR transfer.
public class Part249Tests
{
    [Fact]
    public void OpensOnTheAgentsExtensionAndAsksForThePlan()
    {
        Part011Tests.Process1Tables();
        var agent = "z" + DateTime.Now.Ticks % 100000000;
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, crm_unique_id_ext) VALUES (@e, @a, 'U249')", new SqlParameter("@e", agent), new SqlParameter("@a", agent));
        var site = new Site();
        site.Get("Evladex/ZENBEZA/cppivrvalidation.aspx?MasterId=0&AgentName=" + agent);
        Assert.Contains("value=\"" + agent + "\"", site.Html);
        Assert.Contains("U249", site.Html);
        site.PostBack(new() { ["btnSendOtp"] = "Send OTP" });
        Assert.Contains("Plan Type Required", site.Html);
    }
}
