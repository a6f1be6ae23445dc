using System.Data.SqlClient;
using Xunit;

// 308_part: Admin/CaseAssigment.aspx searches a process's cases by phone, assignment and closing.
public class Part308Tests
{
    [Fact]
    public void FindsTheCasesOfAProcess()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        // The case dates that the schema update adds to each process's master.
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD SANAssigned_Date datetime");
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, SANAssigned_Date) VALUES ('9830800308', '2026-03-04'); INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9830800309')");
        site.Get("Admin/CaseAssigment.aspx");
        site.PostBack(new() { ["ddlProcess_Id"] = pid.ToString() }, "ddlProcess_Id");
        var html = site.PostBack(new() { ["ddlProcess_Id"] = pid.ToString(), ["rdoAssigned"] = "Assigned", ["btnSearch"] = "Search" });
        Assert.Contains("9830800308", html);
        Assert.Contains("04/03/2026", html);
        Assert.DoesNotContain("9830800309", html);
    }

    [Fact]
    public void FindsACaseByMasterIdWhenTheProcessHasASearchField()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        // Customer_Name as the process's one search field, four to a line.
        Site.Query($"UPDATE Process_Master SET Allow_Filter = 1 WHERE Pid = {pid}; UPDATE Process SET No_Of_Master_Column = 4 WHERE Pid = {pid}; ALTER TABLE Process_{pid}_Master ADD SANAssigned_Date datetime");
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9830800310'); INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9830800311'); SELECT MIN(Master_Id) FROM Process_{pid}_Master"));
        site.Get("Admin/CaseAssigment.aspx");
        site.PostBack(new() { ["ddlProcess_Id"] = pid.ToString() }, "ddlProcess_Id");
        var html = site.PostBack(new() { ["ddlProcess_Id"] = pid.ToString(), ["Master_Id"] = master.ToString(), ["btnSearch"] = "Search" });
        Assert.Contains("9830800310", html);
        Assert.DoesNotContain("9830800311", html);
    }
}
