using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 417_part: Qa/Default2.aspx, the QA reports screen: its lists (auditors, team leads, agents, QA processes) come from a
// page method, the DQR report's query is handed to the spreadsheet export, and FetchReport runs the chosen report
// (QA_*_Report, week-wise ones when the QA setup says so) over the audits of a process.
public class Part417Tests
{
    [Fact]
    public void ListsAndHandsTheDqrReportToTheExport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Qa/Default2.aspx");
        Assert.Contains("id=\"lblWeekWise\">0<", site.Html);
        var lists = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.Linq.JObject.Parse(site.PostJson("Qa/Default2.aspx/BindDropdown", "{}"))["d"].ToString());
        Assert.Equal("101", lists["message"].ToString());
        Assert.Equal(4, ((Newtonsoft.Json.Linq.JObject)lists["data"]).Count);

        var reply = site.PostJson("Qa/Default2.aspx/excelSession", "{\"tlid\":\"\",\"agentid\":\"agent1\",\"qaid\":\"\",\"from\":\"2026-12-01\",\"to\":\"2026-12-13\",\"reporttype\":\"DQR\",\"Process_id\":\"1\",\"month\":\"\"}");
        Assert.Contains("101", reply);
        site.Get("PreviewReportExcel.aspx");
        Assert.Equal("exec QA_DQR_Report '','agent1','','2026-12-01','2026-12-13','DQR','1','1'", Site.Scalar("SELECT ExceL_Query FROM EXCEL_FILE_LOG WHERE uid = (SELECT MAX(uid) FROM EXCEL_FILE_LOG)"));
    }

    // The QA setup's week-wise switch as a test needs it, put back afterwards (the row made if there was none).
    static void WithWeekWise(bool weekWise, Action run)
    {
        bool made = Site.Scalar("SELECT 1 FROM QA_Setup_Master") == null;
        var before = made ? null : Site.Scalar("SELECT is_showreport_weekwise FROM QA_Setup_Master");
        if (made) Site.Query("INSERT INTO QA_Setup_Master (show_report) VALUES ('')");
        Site.Query("UPDATE QA_Setup_Master SET is_showreport_weekwise = @w", new SqlParameter("@w", weekWise));
        try { run(); }
        finally
        {
            if (made) Site.Query("DELETE FROM QA_Setup_Master");
            else Site.Query("UPDATE QA_Setup_Master SET is_showreport_weekwise = @w", new SqlParameter("@w", before ?? DBNull.Value));
        }
    }

    static void Audit(int pid, string agent, string day, int score, int logId = 0) =>
        Site.Query("INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, TLname, Date_of_Audit, Log_ID, External_Performance, Fatal_Error_Call) VALUES (@p, @a, 'qa417', 'tl417', @d, @l, @s, 0)",
            new SqlParameter("@p", pid), new SqlParameter("@a", agent), new SqlParameter("@d", day), new SqlParameter("@l", logId.ToString()), new SqlParameter("@s", score));

    static JToken Fetch(Site site, string report, int pid, string from = "", string to = "", string month = "") =>
        JObject.Parse(JObject.Parse(site.PostJson("Qa/Default2.aspx/FetchReport", new JObject { ["tlid"] = "", ["agentid"] = "", ["qaid"] = "", ["from"] = from, ["to"] = to,
            ["reporttype"] = report, ["Process_id"] = pid.ToString(), ["month"] = month }.ToString()))["d"].ToString());

    [Fact]
    public void WeekWiseAgentReportScoresEachAgentByWeek()
    {
        int pid = 41700000 + Random.Shared.Next(99999);
        Audit(pid, "ravi417", "2026-03-02", 80);
        Audit(pid, "ravi417", "2026-03-09", 60);
        Audit(pid, "ravi417", "2026-03-10", 70);
        Audit(pid, "sita417", "2026-03-23", 95);
        Audit(pid, "sita417", "2026-04-01", 10);
        var site = Part043Tests.SignedInAdmin();
        WithWeekWise(true, () =>
        {
            var rows = Fetch(site, "AgentWise", pid, month: "2026-03")["data"]["Table"];
            Assert.Equal("ravi417|80|65||70", string.Join("|", rows[0]["Agent_Name"], rows[0]["Week1"], rows[0]["Week2"], rows[0]["Week4"], rows[0]["Month_Score"]));
            Assert.Equal("sita417||95|95", string.Join("|", rows[1]["Agent_Name"], rows[1]["Week1"], rows[1]["Week4"], rows[1]["Month_Score"]));
            Assert.Equal("404", (string)Fetch(site, "AgentWise", pid, month: "March")["message"]);
        });
    }

    // A sale is an audit of a call whose disposition is the process's lead disposition (QualityPageMaster's setting).
    [Fact]
    public void SaleWiseReportSplitsEachAgentsSalesFromOtherCalls()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "Q417" + Guid.NewGuid().ToString("N")[..8]);
        Site.Query("INSERT INTO QA_Page_Master1 (Process_id, Lead_Disposition) VALUES (@p, 'Sale')", new SqlParameter("@p", pid));
        int Call(string status) => Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Start_Time, CallStatus) VALUES (0, '2026-03-02', @s); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", status)));
        Audit(pid, "ravi417", "2026-03-03", 90, Call("Sale"));
        Audit(pid, "ravi417", "2026-03-04", 50, Call("Not Interested"));
        Audit(pid, "ravi417", "2026-03-05", 70, Call("Sale"));
        Audit(pid, "sita417", "2026-03-05", 40, Call("Call Back"));
        WithWeekWise(false, () =>
        {
            var rows = Fetch(admin, "SaleWise", pid, "2026-03-01", "2026-03-31")["data"]["Table"];
            Assert.Equal("ravi417|2|80|1|50", string.Join("|", rows[0]["Agent_Name"], rows[0]["Sale_Audits"], rows[0]["Sale_Score"], rows[0]["NonSale_Audits"], rows[0]["NonSale_Score"]));
            Assert.Equal("sita417|0||1|40", string.Join("|", rows[1]["Agent_Name"], rows[1]["Sale_Audits"], rows[1]["Sale_Score"], rows[1]["NonSale_Audits"], rows[1]["NonSale_Score"]));
        });
    }
}
