using Xunit;

// Admin/AgentStatus.aspx: live agent status; its timer's tick signs out the agents that the admin logged out.
public class Part063Tests
{
    [Fact]
    public void TickSignsOutAgentsMarkedAdminLogout()
    {
        Site.Query("IF NOT EXISTS (SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = '10063') INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES ('10063', 1)");
        Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = 'part063', CRM_State = 'AdminLogout' WHERE Extention_No = '10063'");
        var site = new Site();
        site.Get("Admin/AgentStatus.aspx");
        site.PostBack(new(), "Timer1");
        Assert.Equal(DBNull.Value, Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = '10063'"));
    }
}
