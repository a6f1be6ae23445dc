using System.Data.SqlClient;
using Xunit;

// 021_part: QA_TL1.aspx (its QA_TL.aspx.cs, another page under the class name QA_TL): a process's audits
// (BH_QA_LogDetails), by dates or else of the last hours; the grid's Logs button opens an audit's details.
public class Part021Tests
{
    [Fact]
    public void AuditsOfTheLastHoursOrOfTheDatesAndTheLogsOfOne()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name, Process_Status) VALUES (@n, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "QA21_" + Random.Shared.Next(100000, 999999))));
        var p = new SqlParameter("@p", pid);
        try
        {
            Site.Query("INSERT INTO User_Mastre_Group_Rights (Group_Id, Group_Name) VALUES (@p, 'Quality TL');" +
                       " INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable, User_Group_Id) VALUES ('qatl' + CONVERT(varchar(10), @p), 'x', 1, 0, 0, @p);" +
                       " INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process, View_Report) VALUES (@p, @p, 1, 1);" +
                       " INSERT INTO QA_Page_Master1 (Process_id) VALUES (@p);" +
                       " INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, Date_of_Audit, Log_ID, TL_Remarks) VALUES (@p, 'ag21a', 'qa21', DATEADD(hh, -2, GETDATE()), '2101', 'keep the script');" +
                       " INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, Date_of_Audit, Log_ID) VALUES (@p, 'ag21b', 'qa21', DATEADD(hh, -1, GETDATE()), '2102');" +
                       " INSERT INTO QA_AgentDetails (P_id, Agent_Name, Auditor_Name, Date_of_Audit, Log_ID) VALUES (@p, 'ag21c', 'qa21', DATEADD(dd, -3, GETDATE()), '2103')", p);
            var site = new Site();
            site.Get("QA_TL1.aspx");
            var search = site.Html;
            site.PostBack(new() { ["ddlprocess"] = pid.ToString(), ["btnsearchrecord"] = "Search" });
            Assert.Matches("<td>ag21b</td>[\\s\\S]*<td>ag21a</td>", site.Html);
            Assert.DoesNotContain("ag21c", site.Html);

            site.PostBack(new(), "grdLogDetails$ctl03$lnkViewLogs");
            Assert.Contains("<td>keep the script</td>", site.Html);
            Assert.Contains("openModal('Logs')", site.Html);

            var day = (string)Site.Scalar("SELECT CONVERT(varchar(10), DATEADD(dd, -3, GETDATE()), 103)");
            site.Html = search;
            site.PostBack(new() { ["ddlprocess"] = pid.ToString(), ["txtfromdate"] = day, ["txtTodate"] = day, ["btnsearchrecord"] = "Search" });
            Assert.Contains("<td>ag21c</td>", site.Html);
            Assert.DoesNotContain("ag21a", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM QA_AgentDetails WHERE P_id = @p; DELETE FROM QA_Page_Master1 WHERE Process_id = @p; DELETE FROM Process_Rights_Group_Rights WHERE Group_Id = @p;" +
                       " DELETE FROM User_Master WHERE User_Group_Id = @p; DELETE FROM User_Mastre_Group_Rights WHERE Group_Id = @p; DELETE FROM Process WHERE Pid = @p", new SqlParameter("@p", pid));
        }
    }
}
