using System.Data.SqlClient;
using Xunit;

// 407_part: QA_Agent.aspx, a QA agent's calls assigned to him, counted by QA status; a status button shows those calls.
public class Part407Tests
{
    [Fact]
    public void QaAgentSeesHisAssignedCallsByStatus()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = 'qaag407')
            BEGIN
            INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable, User_Group_Id) VALUES ('qaag407', '8C6976E5B5410415BDE908BD4DEE15', 0, 0, 0, 407), ('qamgr407', 'x', 0, 0, 0, 408)
            INSERT INTO User_Mastre_Group_Rights (Group_Id, Group_Name) VALUES (407, 'Quality Agent'), (408, 'Quality Manager')
            INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process, View_Report) VALUES (407, 1, 1, 1), (408, 1, 1, 1)
            INSERT INTO QA_Page_Master1 (Process_id) VALUES (1)
            END");
        int customer = Part011Tests.Process1Tables();
        Site.Query("EXEC QA_column_add '1'");
        Site.Query("DELETE FROM Process_1_Log WHERE QA_Assign_Agent = 'qaag407'");
        var logId = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Agent_Name, Start_Time, CallStatus, QA_Assign_Agent, QA_Disposition) VALUES (@m, 'agent1', GETDATE(), 'Interested', 'qaag407', 'QUALITY HOLD'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", customer)));

        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "qaag407", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("QA_Agent.aspx");
        Assert.Contains("<td>" + logId + "</td>", site.Html);
        Assert.Matches("id=\"total\"[^>]*>1<", site.Html);
        Assert.Matches("id=\"QualityHold\"[^>]*>1<", site.Html);
        Assert.Matches("id=\"notasign\"[^>]*>0<", site.Html);
        site.PostBack(new() { ["ddlprocess"] = "1", ["ddlpaging"] = "25" }, "notasign");
        Assert.DoesNotContain("<td>" + logId + "</td>", site.Html);
        site.PostBack(new() { ["ddlprocess"] = "1", ["ddlpaging"] = "25" }, "QualityHold");
        Assert.Contains("<td>" + logId + "</td>", site.Html);
    }
}
