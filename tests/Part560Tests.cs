using System.Data.SqlClient;
using Xunit;

// 560_part: HangupCauseReport.aspx, the hangup-cause window that the campaign report opens on its search (Session):
// system-disposed calls by hangup cause, and "Call Again" that puts the chosen ones back to be dialled.
public class Part560Tests
{
    [Fact]
    public void CallsAgainTheChosenHangupCause()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P560 " + DateTime.Now.Ticks % 100000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C560', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust560', '9800056000'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, Hangup_Cause) VALUES (@c, @m, 1, 1)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));

        site.Get("CampaignReport.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString() }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkSystemDispose"] = "on", ["btnSubmit"] = "Submit" });
        site.Get("HangupCauseReport.aspx");
        Assert.Contains("<td>UNALLOCATED</td><td>1</td>", site.Html);
        site.PostBack(new() { ["gvSystemDisposed$ctl02$chkSelect"] = "on", ["btnCallAgainSystemDisposed"] = "Call Again" });
        var row = Site.Query($"SELECT Dialed, Data_Churn_Counter FROM Campaign_{pid}_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal("False|1", row[0] + "|" + row[1]);
    }

    [Fact]
    public void DoNotCallMarksTheChosenNotDialedHangupCause()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P560 " + DateTime.Now.Ticks % 100000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C560', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust560', '9800056001'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, Stop_Calling, Hangup_Cause) VALUES (@c, @m, 0, 0, 1)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));

        site.Get("CampaignReport.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString() }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkSystemDispose"] = "on", ["btnSubmit"] = "Submit" });
        site.Get("HangupCauseReport.aspx");
        Assert.Contains("<td>UNALLOCATED</td><td>1</td>", site.Html);
        site.PostBack(new() { ["gvtNotDialed$ctl02$chkSelect"] = "on", ["btnDoNotCallNotDialed"] = "Do Not Call" });
        Assert.True(Convert.ToBoolean(Site.Scalar($"SELECT Do_Not_Call FROM Campaign_{pid}_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", id))));
    }
}
