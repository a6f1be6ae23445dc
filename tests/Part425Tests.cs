using Xunit;

// 425_part: Evladex/AgentStatusAPI.aspx answers how many signed-in agents are idle, and when.
public class Part425Tests
{
    [Fact]
    public void CountsTheIdleAgents()
    {
        Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = 'agent1', CRM_State = 'IDLE' WHERE Extention_No = '101'");
        try
        {
            int idle = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE CRM_State = 'IDLE' AND Agent_Name IS NOT NULL AND Agent_Name != ''"));
            var xml = new Site().Get("Evladex/AgentStatusAPI.aspx");
            Assert.Matches("^<status><agentsIdle>" + idle + "</agentsIdle><lastUpdated>" + DateTime.Now.ToString("dd-MM-yyyy") + "T\\d\\d:\\d\\d\\+05:30</lastUpdated></status>", xml);
        }
        finally { Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = NULL, CRM_State = NULL WHERE Extention_No = '101'"); }
    }
}
