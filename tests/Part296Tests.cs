using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 296_part: the report branches of Admin/Report.aspx built from its report.aspx.cs beside the AMS charts of 086: the IP
// phone, conference and file reports that Admin/IPPhoneLogReport.aspx, Admin/ConferenceLogReport.aspx and
// Admin/FileReports.aspx open. The report engine is a stand-in that shows no rows: a report that ran ends with the
// viewer sized, an Excel export names the report file chosen, a failed query prints its error.
public class Part296Tests
{
    const string P = Part043Tests.P;
    const string Viewer = "<div id=\"CrystalReportViewer1\" style=\"width:1000px;\">";

    // The report window that the search page's script opens.
    static string OpenReport(Site site) => site.Get("Admin/" + Regex.Match(site.Html, @"window\.open\('([^']*)'").Groups[1].Value);

    static void IPSearch(Site site, string fromDate, string reportType, string reportTo) =>
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "txtExtentionNo"] = "2960", [P + "ddlExtFrom"] = ">=", [P + "txtToExtentionNo"] = "2969", [P + "ddlExtTo"] = "<=",
            [P + "FromDate"] = fromDate, [P + "FromHour"] = "17", [P + "FromMinut"] = "30", [P + "rbReportType"] = reportType, [P + "ReportTo"] = reportTo,
            [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });

    [Fact]
    public void IPPhoneReportRunsTheChosenType()
    {
        Site.Query("DELETE FROM IPPhone_Log WHERE Ext_No LIKE '296%'; INSERT INTO IPPhone_Log (Log_Date, Ext_No, Agent_Name, Campaign_Id, Process_Id, XLite_Status, Computer_Name) "
            + "VALUES ('2026-03-05 17:45', '2961', 'ag296a', 1, 1, 'Login', 'pc1'), ('2026-03-05 18:10', '2962', 'ag296b', 1, 1, 'Logout', 'pc2')");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/IPPhoneLogReport.aspx");
        IPSearch(site, "05/03/2026", "Date Wise", "Screen");
        Assert.Contains(Viewer, OpenReport(site));
        site.Get("Admin/IPPhoneLogReport.aspx");
        IPSearch(site, "05/03/2026", "Extension Wise Summary", "Excel");
        Assert.Contains("IPPhoneReports/ExtensionWiseSummary.rpt' cannot be exported", OpenReport(site));
        site.Get("Admin/IPPhoneLogReport.aspx");
        IPSearch(site, "35/03/2026", "Extension Wise", "Screen");
        var html = OpenReport(site);
        Assert.Contains("out of range", html);
        Assert.DoesNotContain(Viewer, html);
    }

    [Fact]
    public void ConferenceReportRunsTheChosenType()
    {
        Site.Query("DELETE FROM Conference_Call WHERE Room_No = 'R296'; INSERT INTO Conference_Call (Room_No, Position, Caller_Id, Joinee, Channel, Start_Time, Duration) "
            + "VALUES ('R296', 1, '9800029601', 'J1', 'SIP/296a', '2026-03-06 10:00', 40), ('R296', 2, '9800029602', 'J2', 'SIP/296b', '2026-03-06 10:05', 70)");
        var site = Part043Tests.SignedInAdmin();
        foreach (var (type, toDate, ran) in new[] { ("CallerIdWiseSummery", "06/03/2026", true), ("Log", "36/03/2026", false) })
        {
            site.Get("Admin/ConferenceLogReport.aspx");
            site.PostBack(new() { ["Room_No"] = "R296", ["StartDate_From"] = "06/03/2026", ["StartDate_To"] = toDate, ["StartDate_ToHH"] = "18", ["StartDate_ToMM"] = "30",
                ["rbReportType"] = type, ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
            Assert.Contains($"window.open('Report.aspx?ConferenceReportName={type}&", site.Html);
            var html = OpenReport(site);
            Assert.Equal(ran, html.Contains(Viewer));
            Assert.Equal(!ran, html.Contains("out of range"));
        }
    }

    [Fact]
    public void FileReportRunsForTheProcessFiles()
    {
        var site = Part043Tests.SignedInAdmin();
        string name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(site, name);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name + "C"), new SqlParameter("@p", pid));
        foreach (var file in new[] { "a296.csv", "b296.csv" })
        {
            var id = Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name, Inserted_On, isActive, Mark_For_Deletion) VALUES (@f, '2026-03-07', 1, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@f", file));
            Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (@c, 1, @i, 1)", new SqlParameter("@c", campaign), new SqlParameter("@i", id));
        }
        site = Part043Tests.SignedInAdmin();
        site.Get("Admin/FileReports.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "ReportType"] = "File Wise", [P + "From_Date"] = "01/03/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains($"window.open('Report.aspx?ProcessId={pid}&FromDate=01/03/2026&ToDate=&FileReports=FileReport&ReportName=File Wise'", site.Html);
        Assert.Contains(Viewer, OpenReport(site));
    }

    // Registers the report types that the search pages list (taken away again by the test: Part278 reads the list empty).
    static void Registered(string type, params string[] names)
    {
        foreach (var name in names)
            if (Site.Scalar("SELECT 1 FROM Registered_Report_Master WHERE Report_Type = @t AND Report_Name = @n", new SqlParameter("@t", type), new SqlParameter("@n", name)) == null)
                Site.Query("INSERT INTO Registered_Report_Master (Report_Type, Report_Name, Order_No, Report_Status) VALUES (@t, @n, 296, 1)", new SqlParameter("@t", type), new SqlParameter("@n", name));
    }

    // The CDR reports of Admin/ACDReports.aspx and the AMS campaign summaries of Admin/AMSLogReport.aspx run their
    // procedures (getDateWiseCDR, getAgentCDRSummary, ..., getAMSCampaignSummary) over the searched calls and states.
    [Fact]
    public void CdrAndAmsCampaignReportsRunTheirProcedures()
    {
        var cdr = new[] { "Date Wise CDR", "Extension Wise CDR", "Agent CDR Summary", "Extension CDR Summary", "Called End Summary", "Datewise Performance Report", "Datewise Performance Report Type 2", "Group Abandon" };
        var ams = new[] { "Campaign Summary", "Campaign Date Wise Summary" };
        Registered("ACD/CDR", cdr);
        Registered("AMS", ams);
        Site.Query("INSERT INTO CDR (Start_Time, Acd_Time, Agent_Time, End_Time, Phone_No, Called_No, Durn, out_in, Agent_Name) VALUES ('2026-03-04 10:05', '2026-03-04 10:05:10', '2026-03-04 10:05:30', '2026-03-04 10:08:30', '2961', '9829600001', 3, 'In', 'ag296a');" +
            "INSERT INTO AMS_Log (Log_Date, End_Time, Extention_No, Agent_Name, State, Pid, Campaign_Id) VALUES ('2026-03-04 09:00', '2026-03-04 13:00', '2961', 'ag296a', 'Login', 1, 1)");
        var site = Part043Tests.SignedInAdmin();
        try
        {
            foreach (var name in cdr)
            {
                site.Get("Admin/ACDReports.aspx");
                site.PostBack(new() { [P + "rbReportType"] = name, [P + "FromDate"] = "04/03/2026", [P + "ToDate"] = "04/03/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
                Assert.Contains(Viewer, OpenReport(site));
            }
            // Time Wise: the hourly group report, in slots of the minutes chosen (getACDReportHourly).
            site.Get("Admin/ACDReports.aspx");
            site.PostBack(new() { [P + "rbReportType"] = "Group Abandon", [P + "rbTimeWise"] = "(Hourly)" }, P + "rbTimeWise");
            site.PostBack(new() { [P + "rbReportType"] = "Group Abandon", [P + "rbTimeWise"] = "(Hourly)", [P + "Duration"] = "30", [P + "FromDate"] = "04/03/2026", [P + "ToDate"] = "04/03/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
            Assert.Contains("ReportName=Group Abandon(Hourly)&", site.Html);
            Assert.Contains(Viewer, OpenReport(site));
            foreach (var name in ams)
            {
                site.Get("Admin/AMSLogReport.aspx");
                site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "rbReportType"] = name, [P + "FromDate"] = "04/03/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
                Assert.Contains(Viewer, OpenReport(site));
            }
        }
        finally { Site.Query("DELETE FROM Registered_Report_Master WHERE Order_No = 296"); }
    }

    // The AMS agent summaries of Admin/AMSLogReport.aspx over two agents' states and calls: by campaign (both campaign
    // summaries) and with the agents' calls from CDR ('Agent Summary CDR', whose report adds a total row); the figures are
    // the procedures' over the conditions that the search shows, since the report engine shows no rows. A date out of
    // range prints the error instead of the report.
    [Fact]
    public void AmsAgentSummariesSumTheAgentsStatesAndCalls()
    {
        var ams = new[] { "Agent Campaign Summary", "Campaign Wise Agent Summary", "Agent Summary CDR" };
        Registered("AMS", ams);
        // A break of 10 minutes out of the 5 allowed (over time), by the first agent.
        var brk = Site.Scalar("INSERT INTO Agent_Break_Master (Break_Name, Break_Time) VALUES ('Tea296', 5); SELECT SCOPE_IDENTITY()");
        Site.Query("DELETE FROM AMS_Log WHERE Agent_Name LIKE 'ams296%'; DELETE FROM CDR WHERE Agent_Name LIKE 'ams296%';"
            + "INSERT INTO AMS_Log (Log_Date, End_Time, Extention_No, Agent_Name, State, Pid, Campaign_Id, Break_Id) VALUES ('2026-03-09 09:00', '2026-03-09 09:00', '2965', 'ams296a', 'Login', 1, 1, 0),"
            + " ('2026-03-09 09:00', '2026-03-09 09:10', '2965', 'ams296a', 'Idle', 1, 1, 0), ('2026-03-09 09:10', '2026-03-09 09:15', '2965', 'ams296a', 'Incoming', 1, 1, 0),"
            + " ('2026-03-09 09:15', '2026-03-09 09:25', '2965', 'ams296a', 'Break', 1, 1, @b), ('2026-03-09 10:00', '2026-03-09 10:03', '2966', 'ams296b', 'Manual', 1, 1, 0),"
            + " ('2026-03-09 10:03', '2026-03-09 10:03:30', '2966', 'ams296b', 'On Hold', 1, 1, 0);"
            + "INSERT INTO CDR (start_time, acd_time, agent_time, end_time, phone_no, out_in, agent_name, call_type) VALUES ('2026-03-09 09:10', '2026-03-09 09:10', '2026-03-09 09:10:05', '2026-03-09 09:15', '2965', 'In', 'ams296a', 0),"
            + " ('2026-03-09 09:40', '2026-03-09 09:40', NULL, '2026-03-09 09:40:30', '2965', 'In', 'ams296a', 0), ('2026-03-09 10:00', NULL, NULL, '2026-03-09 10:03', '2966', 'Out', 'ams296b', 1),"
            + " ('2026-03-09 10:05', NULL, NULL, '2026-03-09 10:05:10', '2966', 'Out', 'ams296b', -1)", new SqlParameter("@b", brk));
        var site = Part043Tests.SignedInAdmin();
        string Search(string name, string date)
        {
            site.Get("Admin/AMSLogReport.aspx");
            site.PostBack(new() { [P + "txtExtentionNo"] = "2965", [P + "ddlExtFrom"] = ">=", [P + "txtToExtentionNo"] = "2966", [P + "ddlExtTo"] = "<=", [P + "FromDate"] = date,
                [P + "ToDate"] = date, [P + "rbReportType"] = name, [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
            return System.Net.WebUtility.HtmlDecode(Regex.Match(site.Html, "id=\"ctl00_ContentPlaceHolder1_lblMessage\">(.*?)</span>").Groups[1].Value);
        }
        try
        {
            string shown = "";
            foreach (var name in ams)
            {
                shown = Search(name, "09/03/2026");
                Assert.Contains(Viewer, OpenReport(site));
            }
            int cdr = shown.IndexOf(" AND CDR.");
            string Rows(System.Data.DataTable t, params string[] columns) =>
                string.Join(";", t.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(",", columns.Select(c => r[c]))));
            Assert.Equal("ams296a,Campaign1,1,300,0,600;ams296b,Campaign1,0,0,180,0", Rows(Site.Query("getAMSAgentSummaryCampaignWise @c", new SqlParameter("@c", shown[..cdr])),
                "Agent_Name", "Campaign_Name", "Call_Ansd", "Incoming_Talk_Time", "Outgoing_Talk_Time", "Break_Time"));
            Assert.Equal("ams296a,2,1,1,0,0,0,600,1,1,1500;ams296b,0,0,0,2,1,30,0,0,0,210", Rows(Site.Query("getAMSAgentSummaryWithCDR @sSQlCondition1 = @a, @sSQlCondition2 = @b",
                new SqlParameter("@a", shown[..cdr]), new SqlParameter("@b", shown[cdr..])), "Agent_Name", "Call_Offered", "Call_Ansd", "Call_Abnd", "Outgoing_Call",
                "CallConnected_Outgoing", "Hold_Time", "Break_Time", "Login_Count", "Total_Break2", "Total_Time"));
            Search("Agent Summary CDR", "39/03/2026");
            var html = OpenReport(site);
            Assert.Contains("out of range", html);
            Assert.DoesNotContain(Viewer, html);
        }
        finally { Site.Query("DELETE FROM Registered_Report_Master WHERE Order_No = 296; DELETE FROM Agent_Break_Master WHERE Break_Id = @b", new SqlParameter("@b", brk)); }
    }
}
