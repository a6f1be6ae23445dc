using Xunit;

// UpdateCRMStateIDLE.aspx: puts an extension's agent back to Idle.
public class Part064Tests
{
    [Fact]
    public void ExtensionIsSetIdle()
    {
        Site.Query("IF NOT EXISTS (SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = '10064') INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES ('10064', 1)");
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Break' WHERE Extention_No = '10064'");
        var site = new Site();
        Assert.Equal("Success", site.Get("UpdateCRMStateIDLE.aspx?ExtensionNo=10064&AgentName=agent1"));
        Assert.Equal("Idle", Site.Scalar("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '10064'"));
    }

    [Fact]
    public void AgentNameIsRequired()
    {
        Assert.Equal("Agent name required", new Site().Get("UpdateCRMStateIDLE.aspx?ExtensionNo=101"));
    }
}
