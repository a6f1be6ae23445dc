using System.Data.SqlClient;
using Xunit;

// 287_part: CampaignReport.aspx, the churn report of a process's campaign: its system-disposed calls by hangup
// cause, and "Call Again" that puts the chosen ones back to be dialled.
public class Part287Tests
{
    [Fact]
    public void CallsAgainTheChosenHangupCause()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P287 " + DateTime.Now.Ticks % 100000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C287', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust287', '9800028700'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, Hangup_Cause) VALUES (@c, @m, 1, 1)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));

        site.Get("CampaignReport.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString() }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkSystemDispose"] = "on", ["btnSubmit"] = "Submit" });
        Assert.Contains("<td>UNALLOCATED</td><td>1</td>", site.Html);
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkSystemDispose"] = "on", ["gvSystemDisposed$ctl02$chkSelect"] = "on", ["btnCallAgainSystemDisposed"] = "Call Again" });
        var row = Site.Query($"SELECT Dialed, Data_Churn_Counter FROM Campaign_{pid}_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal("False|1", row[0] + "|" + row[1]);
    }

    [Fact]
    public void TheFromTimeBoundsTheCalls()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P287t " + DateTime.Now.Ticks % 100000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C287t', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        foreach (var (time, phone) in new[] { ("2026-03-05 17:00", "9800028701"), ("2026-03-05 18:00", "9800028702") })
        {
            var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust287t', '{phone}'); SELECT SCOPE_IDENTITY()").ToString();
            Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, Hangup_Cause, Last_Call_Time) VALUES (@c, @m, 1, 1, @t)", new SqlParameter("@c", campaign), new SqlParameter("@m", id), new SqlParameter("@t", time));
        }
        site.Get("CampaignReport.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString() }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["From_Date"] = "05/03/2026", ["ddlFromhh"] = "17", ["ddlfrommm"] = "30", ["chkSystemDispose"] = "on", ["btnSubmit"] = "Submit" });
        Assert.Contains("<td>UNALLOCATED</td><td>1</td>", site.Html);
    }

    [Fact]
    public void DoNotCallMarksTheChosenNotDialedHangupCause()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P287d " + DateTime.Now.Ticks % 100000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C287d', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust287d', '9800028703'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, Stop_Calling, Hangup_Cause) VALUES (@c, @m, 0, 0, 1)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));

        site.Get("CampaignReport.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString() }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkNotDialed"] = "on", ["btnSubmit"] = "Submit" });
        Assert.Contains("<td>UNALLOCATED</td><td>1</td>", site.Html);
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["Campaign_Name"] = campaign, ["chkNotDialed"] = "on", ["gvtNotDialed$ctl02$chkSelect"] = "on", ["btnDoNotCallNotDialed"] = "Do Not Call" });
        var row = Site.Query($"SELECT P.SAN_DNC, M.Do_Not_Call FROM Campaign_{pid}_Mapping M JOIN Process_{pid}_Master P ON P.Master_Id = M.Customer_Id WHERE M.Customer_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal("True|True", row[0] + "|" + row[1]);
    }
}
