using System.Data.SqlClient;
using Xunit;

// 267_part: Admin/AMSLogGraph.aspx (as the admin menu names it; its AMSLogReport.aspx.cs, the AMS graph search, built
// as its own page, class renamed Admin_AMSLogGraph): the search's condition on AMS_Log (agents, caller, times) goes to
// Session["AMSsearchQuery"], which the AMS charts of Admin/Report.aspx (086_part) read, and the chart opens.
public class Part267Tests
{
    [Fact]
    public void SearchHandsItsConditionToTheCharts()
    {
        string id = Random.Shared.Next(100000, 999999).ToString(), a1 = "ga" + id, a2 = "gb" + id;
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Disable) VALUES (@a, 0); INSERT INTO Admin_Agent_Master (Agent_Name, Disable) VALUES (@b, 0)", new SqlParameter("@a", a1), new SqlParameter("@b", a2));
        var site = Part043Tests.SignedInAdmin();
        Assert.Contains("Object reference not set", site.Get("Admin/Report.aspx?ReportType=AgentDateWiseSummary"));
        site.Get("Admin/AMSLogGraph.aspx");
        const string P = Part043Tests.P;
        var form = Site.Hidden(site.Html).Select(f => new KeyValuePair<string, string>(f.Key, f.Value)).ToList();
        form.AddRange(new[] { (P + "ddlAgentName", a1), (P + "ddlAgentName", a2), (P + "txtCaller", "98" + id), (P + "rbReportType", "Agent Date Wise Summary"), (P + "imgBtnSearch.x", "2"), (P + "imgBtnSearch.y", "2") }.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
        site.Post("Admin/AMSLogGraph.aspx", new FormUrlEncodedContent(form));
        Assert.Contains($"AND Ams_Log.Caller_Id >='98{id}' AND ( Ams_Log.Agent_Name ='{a1}' OR Ams_Log.Agent_Name ='{a2}')", site.Html);
        Assert.Contains("window.open('Report.aspx?ReportType=AgentDateWiseSummary&StartTime=", site.Html);
        Assert.DoesNotContain("Object reference not set", site.Get("Admin/Report.aspx?ReportType=AgentDateWiseSummary"));
    }
}
