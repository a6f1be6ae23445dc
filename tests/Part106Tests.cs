using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// CWYLLOGApp.aspx: the leads of the agent's process waiting for a call (Get_CWYLRec), each with a Call button.
public class Part106Tests
{
    [Fact]
    public void WaitingLeadIsListedAndCalledOnceTheExtensionIsIdle()
    {
        Part011Tests.Process1Tables("Flag_status bit");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name, Flag_status) VALUES ('9800066666', 'Ravi', 0); SELECT SCOPE_IDENTITY()"));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Talking' WHERE Extention_No = '101'");
        var site = new Site();

        site.Get("CWYLLOGApp.aspx?ExtNo=101&AgentName=agent1");
        Assert.Contains($"<td>{id}</td><td>New</td><td>9800066666</td>", site.Html);

        var button = Regex.Match(site.Html, $"name=\"([^\"]+)\" value=\"Call\"[^<]*</td><td>{id}</td>").Groups[1].Value;
        site.PostBack(new() { [button] = "Call" });
        Assert.Contains("Please Disposed your call", site.Html);

        // Idle: the call is put on the extension.
        if (Site.Query("SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = 'agent1'").Rows.Count == 0)
            Site.Query("INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES ('agent1', 1)");
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Idle' WHERE Extention_No = '101'");
        site.PostBack(new() { [Regex.Match(site.Html, $"name=\"([^\"]+)\" value=\"Call\"[^<]*</td><td>{id}</td>").Groups[1].Value] = "Call" });
        Assert.Equal(id, Convert.ToInt32(Site.Scalar("SELECT San_Master_Id FROM Admin_Extention_Master WHERE Extention_No = '101'")));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = NULL WHERE Extention_No = '101'");
    }
}
