using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// CWYLLOGApp.aspx: the leads of the agent's process waiting for a call (Get_CWYLRec), each with a Call button.
public class Part106Tests
{
    [Fact]
    public void WaitingLeadIsListedAndCallWaitsForTheLastCallsDisposition()
    {
        Part011Tests.Process1Tables();
        if (Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_1_Master' AND COLUMN_NAME = 'Flag_status'") == null)
            Site.Query("ALTER TABLE Process_1_Master ADD Flag_status bit");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name, Flag_status) VALUES ('9800066666', 'Ravi', 0); SELECT SCOPE_IDENTITY()"));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Talking' WHERE Extention_No = '101'");
        var site = new Site();

        site.Get("CWYLLOGApp.aspx?ExtNo=101&AgentName=agent1");
        Assert.Contains($"<td>{id}</td><td>New</td><td>9800066666</td>", site.Html);

        var button = Regex.Match(site.Html, $"name=\"([^\"]+)\" value=\"Call\"[^<]*</td><td>{id}</td>").Groups[1].Value;
        site.PostBack(new() { [button] = "Call" });
        Assert.Contains("Please Disposed your call", site.Html);
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = NULL WHERE Extention_No = '101'");
    }
}
