using System.Data.SqlClient;
using Xunit;

// LogDetails.aspx: one call of a lead (the process's log row and its log fields), paged through the lead's calls.
public class Part540Tests
{
    [Fact]
    public void ShowsTheCallAndPagesThroughTheLeadsCalls()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T540" + Guid.NewGuid().ToString("N")[..8]);
        Site.Query("INSERT INTO GroupName (Pid, Group_Name, No_Of_Column) VALUES (@p, '0', 1)", new SqlParameter("@p", pid)); // the log fields' group
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9854000540'); SELECT SCOPE_IDENTITY()"));
        var insert = $"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Agent_Name, CallStatus, Remarks, Start_Time) VALUES (@m, '9854000540', @a, 'Busy', @r, @t); SELECT SCOPE_IDENTITY()";
        Site.Scalar(insert, new SqlParameter("@m", master), new SqlParameter("@a", "agent1"), new SqlParameter("@r", "first call"), new SqlParameter("@t", DateTime.Now.AddHours(-1)));
        var last = Site.Scalar(insert, new SqlParameter("@m", master), new SqlParameter("@a", "agent2"), new SqlParameter("@r", "second call"), new SqlParameter("@t", DateTime.Now));
        var site = new Site();
        site.Get($"LogDetails.aspx?processid={pid}&LogId={last}");
        Assert.Contains("value=\"agent2\"", site.Html);
        Assert.Contains("second call", site.Html);
        site.PostBack(new() { ["btnFirst"] = "First" });
        Assert.Contains("first call", site.Html);
        Assert.DoesNotContain("second call", site.Html);
    }
}
