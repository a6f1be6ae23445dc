using System.Data.SqlClient;
using Xunit;

// ExternalAPI.aspx: the call-control API that outside CRMs call with RequestFor=... on the query string.
public class Part006Tests
{
    static string Api(string query) => new Site().Get("ExternalAPI.aspx?" + query);

    // An extension and agent of this test class only, signed out.
    static void FreshExtension(string ext, string agent)
    {
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Agent_Name = @a;" +
                   " INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES (@e, 1);" +
                   " INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Pid, Disable) VALUES (@a, 'x', 1, 0)",
            new SqlParameter("@e", ext), new SqlParameter("@a", agent));
    }

    static object Ext(string column, string ext) =>
        Site.Scalar("SELECT " + column + " FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));

    [Fact]
    public void LoginSignsTheAgentInOnTheExtensionAndLogsIt_ASecondLoginIsRefused()
    {
        FreshExtension("9061", "api9061");
        var logins = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM AMS_Log WHERE Agent_Name = 'api9061' AND State = 'Login'"));
        Assert.Contains("\"ErrorCode\":\"200\"", Api("RequestFor=Login&Pid=1&Cid=1&AgentName=api9061&ExtNo=9061"));
        Assert.Equal("api9061", Ext("Agent_Name", "9061"));
        Assert.Equal("Idle", Ext("CRM_State", "9061"));
        Assert.Equal(logins + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM AMS_Log WHERE Agent_Name = 'api9061' AND State = 'Login'")));
        Assert.Contains("\"ErrorCode\":\"1011\"", Api("RequestFor=Login&Pid=1&Cid=1&AgentName=api9061&ExtNo=9061"));
        Assert.Contains("\"ErrorCode\":\"1010\"", Api("RequestFor=Login&Pid=1&Cid=1&AgentName=nobody9061&ExtNo=9061"));
    }

    [Fact]
    public void BreakPutsTheSignedInExtensionOnBreak_AnUnknownBreakIsRefused()
    {
        FreshExtension("9062", "api9062");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Agent_Break_Master WHERE Break_Name = 'Tea9062') INSERT INTO Agent_Break_Master (Break_Name, Break_Time) VALUES ('Tea9062', 10)");
        Api("RequestFor=Login&Pid=1&Cid=1&AgentName=api9062&ExtNo=9062");
        Assert.Contains("\"ErrorCode\":\"1019\"", Api("RequestFor=Break&ExtNo=9062&AgentName=api9062&BreakName=NoSuchBreak"));
        Assert.Equal("Idle", Ext("CRM_State", "9062"));
        Assert.Contains("\"ErrorCode\":\"200\"", Api("RequestFor=Break&ExtNo=9062&AgentName=api9062&BreakName=Tea9062"));
        Assert.Equal("Break", Ext("CRM_State", "9062"));
    }

    [Fact]
    public void HangupLeavesTheCommandForThePbx()
    {
        FreshExtension("9063", "api9063");
        Assert.Contains("\"ErrorCode\":\"1014\"", Api("RequestFor=Hangup&AgentName=api9063"));
        Api("RequestFor=Login&Pid=1&Cid=1&AgentName=api9063&ExtNo=9063");
        Assert.Contains("\"ErrorCode\":\"200\"", Api("RequestFor=Hangup&AgentName=api9063"));
        Assert.Equal("HANGUP", Ext("PBX_Command", "9063"));
    }

    [Fact]
    public void CheckExtByAgentNameFindsTheIdleExtensionAvailable()
    {
        FreshExtension("9065", "api9065");
        Api("RequestFor=Login&Pid=1&Cid=1&AgentName=api9065&ExtNo=9065");
        Assert.Contains("\"ErrorCode\":\"1\"", Api("RequestFor=CHECKEXT&AgentName=api9065"));
    }

    [Fact]
    public void AddAgentStoresTheHashedPassword_AShortPasswordIsRefused()
    {
        Site.Query("DELETE FROM Admin_Agent_Master WHERE Agent_Name = 'new9064'");
        Assert.DoesNotContain("\"ErrorCode\":\"200\"", Api("RequestFor=AddAgent&AgentName=new9064&AgentPassword=abc"));
        Assert.Contains("\"ErrorCode\":\"200\"", Api("RequestFor=AddAgent&AgentName=new9064&AgentPassword=agent1"));
        // The same hash as the seed's agent1/agent1.
        Assert.Equal("CD5078BE17D044D575D02E11B9F77B", Site.Scalar("SELECT Agent_Pwd FROM Admin_Agent_Master WHERE Agent_Name = 'new9064'"));
    }

    [Fact]
    public void WithoutRequestForTheApiAnswersWithItsErrorCode()
    {
        Assert.Contains("\"ErrorCode\":\"0001\"", Api(""));
    }
}
