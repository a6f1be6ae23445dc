using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 502_part: QA/QualityMonitoringForm.aspx, the QA auditor's form for one call of a process: the call's details, the
// process's audit questions by parameter, and the audit saved (QA_AgentDetails, its answers, the call marked audited).
public class Part502Tests
{
    const string P = "ctl00$ContentPlaceHolder1$TabContainer1$TabPanel1$";

    [Fact]
    public void SavesTheAuditOfACall()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T" + Guid.NewGuid().ToString("N")[..10]);
        string param = "G" + Guid.NewGuid().ToString("N")[..8];
        var p = new SqlParameter("@p", pid);
        bool made = Site.Scalar("SELECT 1 FROM QA_Setup_Master") == null;
        if (made) Site.Query("INSERT INTO QA_Setup_Master (disposition, rating_selection) VALUES ('Quality Approve,Quality Reject', 'Yes')");
        Site.Query($"EXEC QA_column_add '{pid}'; INSERT INTO Process_Rights (Process_Id, User_Id, View_Report) VALUES (@p, '1', 'True');" +
            "INSERT INTO QA_Page_Master1 (Process_id, Qa_Rec_type) VALUES (@p, '1'); INSERT INTO QA_Parameter_Master (parameter_Name, Order_By) VALUES (@n, 1);" +
            "INSERT INTO QA_Page_Master (Process_id, parameter_Name, status, Question, Weightage) VALUES (@p, @n, 'Non Fatal', 'Greeted the customer?', 10)", p, new SqlParameter("@n", param));
        var log = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Agent_Name, Start_Time, Duration) VALUES (0, '9800012345', 'agent1', GETDATE(), 42); SELECT SCOPE_IDENTITY()"));
        try
        {
            admin.Get($"QA/QualityMonitoringForm.aspx?pid={pid}&Log_id={log}");
            Assert.Contains("Greeted the customer?", admin.Html);
            Assert.Contains("value=\"agent1\"", admin.Html);
            var row = P + "GridView1$ctl02$GridView2$ctl02$";
            admin.PostBack(new() { [P + "txtcustomername"] = "Ravi", [row + "Agents_Grade"] = "7", [row + "Rating"] = "Yes", [row + "QA_comment"] = "fine",
                ["ctl00$ContentPlaceHolder1$imgBtnSave.x"] = "2", ["ctl00$ContentPlaceHolder1$imgBtnSave.y"] = "2" });
            Assert.Contains("Record saved sucessfully!!", admin.Html);
            var audit = Site.Query("SELECT Q_id, Agent_Name, Customer_Name, Mobile FROM QA_AgentDetails WHERE P_id = @p AND Log_ID = @l", new SqlParameter("@p", pid), new SqlParameter("@l", log.ToString())).Rows[0];
            Assert.Equal("agent1|Ravi|9800012345", $"{audit[1]}|{audit[2]}|{audit[3]}");
            // the agent's grade is the one keyed in (7 of the question's 10), not its applicable weightage (10.00)
            Assert.Equal($"[{param}]|[Greeted the customer?]|7|Yes|fine", string.Join("|", Site.Query("SELECT Parameter_Name, Question, Agents_Grade, rating, QA_comment FROM QA_MonitoringFormDetails WHERE Q_id = @q", new SqlParameter("@q", audit[0])).Rows[0].ItemArray));
            Assert.Equal("1", Convert.ToString(Site.Scalar($"SELECT Status FROM Process_{pid}_Log WHERE Log_Id = {log}")));
        }
        finally { if (made) Site.Query("DELETE FROM QA_Setup_Master"); }
    }

    // The Search tab lists the audits of the call (QA_LogDetails); an audit's Logs button shows it by parameter, its answers, the
    // call's QA assignments and the team lead's remarks (QA_LogDetailsWithQ_ID).
    [Fact]
    public void SearchTabListsTheCallsAuditsAndOpensTheirLogs()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T" + Guid.NewGuid().ToString("N")[..10]);
        var p = new SqlParameter("@p", pid);
        Site.Query($"EXEC QA_column_add '{pid}'; INSERT INTO Process_Rights (Process_Id, User_Id, View_Report) VALUES (@p, '1', 'True'); INSERT INTO QA_Page_Master1 (Process_id, Qa_Rec_type) VALUES (@p, '1')", p);
        var log = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Agent_Name, Start_Time) VALUES (0, '9800050201', 'agent1', GETDATE()); SELECT SCOPE_IDENTITY()"));
        int Audit(string auditor, int score, string remarks) => Convert.ToInt32(Site.Scalar("INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, Date_of_Audit, Log_ID, External_Performance, TL_Remarks)" +
            " VALUES (@p, 'agent1', @a, GETDATE(), @l, @s, @r); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid), new SqlParameter("@a", auditor), new SqlParameter("@l", log.ToString()),
            new SqlParameter("@s", score), new SqlParameter("@r", (object)remarks ?? DBNull.Value)));
        Audit("qa502a", 60, null);
        int q = Audit("qa502b", 75, "Slow opening, coach");
        Site.Query("INSERT INTO QA_MonitoringFormDetails (Q_id, P_id, Parameter_Name, Status, Question, Weightage, Applicable_Weightage, Agents_Grade, rating, Order_No) VALUES" +
            " (@q, @p, '[Opening]', '[Non Fatal]', '[Greeted the customer?]', '10', '10', '0', 'No', 0), (@q, @p, '[Opening]', '[Non Fatal]', '[Said the name?]', '5', '5', '5', 'Yes', 1);" +
            "INSERT INTO QA_Assign_Log (Log_Id, Process_ID, Manager, Assign_To, Assign_date) VALUES (@l, @p, 'mgr502', 'qa502b', GETDATE())",
            new SqlParameter("@q", q), new SqlParameter("@p", pid), new SqlParameter("@l", log));

        admin.Get($"QA/QualityMonitoringForm.aspx?pid={pid}&Log_id={log}");
        admin.PostBack(new() { ["__EVENTARGUMENT"] = "1" }, "ctl00$ContentPlaceHolder1$TabContainer1");
        Assert.Contains($"<td>{q}</td><td>", admin.Html);
        Assert.Contains("<td>qa502a</td>", admin.Html);
        admin.PostBack(new(), "ctl00$ContentPlaceHolder1$grdLogDetails$ctl02$lnkViewLogs");
        Assert.Contains("<td>Opening</td><td>15.00</td><td>15.00</td><td>5.00</td>", admin.Html);
        Assert.Contains("<td>Greeted the customer?</td><td>Non Fatal</td><td>10</td><td>10</td><td>0</td><td>No</td>", admin.Html);
        Assert.Contains("<td>mgr502</td><td>qa502b</td>", admin.Html);
        Assert.Contains("<td>Slow opening, coach</td>", admin.Html);
    }
}
