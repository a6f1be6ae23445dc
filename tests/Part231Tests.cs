using System.Data.SqlClient;
using Xunit;

// 231_part: MaxWelcome.aspx, lists the welcome calls of process 1's customer 118 (policy, product, agent, times, status).
public class Part231Tests
{
    [Fact]
    public void TheCustomersCallsAreListed()
    {
        Part011Tests.Process1Tables("Policy_Number,Product_Name", "Remarks_1");
        Site.Query("SET IDENTITY_INSERT Process_1_Master ON; INSERT INTO Process_1_Master (Master_Id, Phone_No, Policy_Number, Product_Name) VALUES (118, '9808323100', 'POL118', 'Term Plan'); SET IDENTITY_INSERT Process_1_Master OFF");
        var srNo = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id) VALUES (1, 118); SELECT SCOPE_IDENTITY()"));
        var remark = "welcome " + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Process_1_Log (Master_Id, SrNo, Phone_No, Agent_Name, Start_Time, CallStatus, Remarks_1) VALUES (118, @s, '9808323100', 'agent1', GETDATE(), 'Welcome Done', @r)",
            new SqlParameter("@s", srNo), new SqlParameter("@r", remark));

        var html = new Site().Get("MaxWelcome.aspx");
        Assert.Matches($"<td>POL118</td><td>Term Plan</td><td>agent1</td><td>[^<]+</td><td>&nbsp;</td><td>Welcome Done</td><td>{remark}</td>", html);
    }
}
