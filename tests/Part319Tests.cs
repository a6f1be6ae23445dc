using System.Data.SqlClient;
using Xunit;

// Evladex/RecordingSearch.aspx: the call log of a process with its recordings, by day and unique id.
public class Part319Tests
{
    [Fact]
    public void SearchListsTheProcessCallsOfThoseDays()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report) VALUES (@p, 1, 1, 1)", new SqlParameter("@p", pid));
        Site.Query($"INSERT INTO Process_{pid}_Log (Phone_No, Agent_Name, Start_Time, Unique_Id, Crm_unique_Id) VALUES ('9811100001', 'agent1', '2026-03-10 11:00', 'U1', 'rec1')");
        Site.Query($"INSERT INTO Process_{pid}_Log (Phone_No, Agent_Name, Start_Time, Unique_Id, Crm_unique_Id) VALUES ('9811100002', 'agent1', '2026-03-12 11:00', 'U2', 'rec2')");
        site.Get("Evladex/RecordingSearch.aspx");
        site.PostBack(new() { ["ddlprocess"] = pid.ToString() }, "ddlprocess");
        site.PostBack(new() { ["ddlprocess"] = pid.ToString(), ["txtfromdate"] = "10/03/2026", ["txttodate"] = "11/03/2026", ["btnSearch"] = "Search" });
        Assert.Contains("9811100001", site.Html);
        Assert.DoesNotContain("9811100002", site.Html);
        site.PostBack(new() { ["ddlprocess"] = pid.ToString(), ["txtfromdate"] = "10/03/2026", ["txttodate"] = "12/03/2026", ["txtuniqueid"] = "U9", ["btnSearch"] = "Search" });
        Assert.Contains("No record found", site.Html);
    }
}
