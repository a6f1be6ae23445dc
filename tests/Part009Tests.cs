using Xunit;

// Dashboard.aspx: an agent's quality audits. It reads the agent from the agent's session, which only the agent
// sign-in sets, and that stops at the licence check; so the page opens behind it without the agent's audits.
public class Part009Tests
{
    [Fact]
    public void DashboardOpensWithoutAnAgentSessionAndShowsNoAudits()
    {
        Site.Query("INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, Date_of_Audit, Disposition) VALUES (1, 'agent1', 'admin', GETDATE(), 'Audit9091')");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        var html = site.Get("Dashboard.aspx");
        Assert.Contains("id=\"btnRefresh\"", html);
        Assert.DoesNotContain("Audit9091", html);
    }
}
