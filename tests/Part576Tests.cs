using System.Data.SqlClient;
using Xunit;

// 576_part: ObtanixDashboard.aspx's page method GetDashboard counts process 1's calls by disposition.
public class Part576Tests
{
    [Fact]
    public void CountsTheCallsByDisposition()
    {
        Part011Tests.Process1Tables();
        var status = "D576_" + Random.Shared.Next(100000, 999999);
        for (int i = 0; i < 2; i++)
            Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus) VALUES (0, GETDATE(), @s)", new SqlParameter("@s", status));
        var reply = new Site().PostJson("ObtanixDashboard.aspx/GetDashboard", "{\"Department\":\"\",\"Doctor\":\"\",\"FromDate\":\"\",\"ToDate\":\"\"}");
        Assert.Contains("{\\\"StatusType\\\":\\\"" + status + "\\\",\\\"Counts\\\":2}", reply);
    }
}
