using System.Data.SqlClient;
using Xunit;

// 309_part: LeadDetails.aspx shows a lead's master fields and one call's log fields of a process.
public class Part309Tests
{
    [Fact]
    public void ShowsTheLeadAndTheCall()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        // The fields per row, as the process master's layout setting gives them.
        Site.Query("UPDATE Process SET No_Of_Log_Column = 3 WHERE Pid = @p", new SqlParameter("@p", pid));
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('9830900309', 'Kiran'); SELECT SCOPE_IDENTITY()"));
        int log = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks) VALUES (@m, 'call back at six'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        var html = new Site().Get($"LeadDetails.aspx?PId={pid}&MId={master}&LogId={log}");
        Assert.Contains("Kiran", html);
        Assert.Contains("call back at six", html);
    }
}
