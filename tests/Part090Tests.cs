using System.Data.SqlClient;
using Xunit;

// QAmanager.aspx: the quality manager's calls of a process by QA status; Assign hands the checked calls to a QA
// agent and logs the assignment. Needs Process_1_Log (per-process table: Part011's fixture, with the columns QA reads).
public class Part090Tests
{
    [Fact]
    public void ManagerAssignsACallToAQaAgent()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = 'qamgr90')
            BEGIN
            INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable, User_Group_Id) VALUES ('qamgr90', '8C6976E5B5410415BDE908BD4DEE15', 0, 0, 0, 90)
            INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable, User_Group_Id) VALUES ('qaagent90', 'x', 0, 0, 0, 91)
            INSERT INTO User_Mastre_Group_Rights (Group_Id, Group_Name) VALUES (90, 'Quality Manager')
            INSERT INTO User_Mastre_Group_Rights (Group_Id, Group_Name) VALUES (91, 'Quality Agent')
            INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process, View_Report) VALUES (90, 1, 1, 1)
            INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process, View_Report) VALUES (91, 1, 1, 1)
            INSERT INTO QA_Page_Master1 (Process_id) VALUES (1)
            INSERT INTO CallStatus (Pid, Call_Status) VALUES (1, 'Interested')
            INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Pid, Disable, Emp_Code) VALUES ('agent90', 'x', 1, 0, 'E90')
            END");
        int customer = Part011Tests.Process1Tables();
        Site.Query("EXEC QA_column_add '1'");
        Site.Query("DELETE FROM Process_1_Log WHERE Agent_Name = 'agent90'");
        var logId = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Agent_Name, Start_Time, CallStatus) VALUES (@m, 'agent90', GETDATE(), 'Interested'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", customer)));

        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "qamgr90", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("QAmanager.aspx");
        var filter = new Dictionary<string, string> { ["ddlprocess"] = "1", ["ddlAgent"] = "agent90", ["ddlpaging"] = "25" };
        site.PostBack(new(filter) { ["btnsearchrecord"] = "Search" });
        Assert.Contains("<td>" + logId + "</td>", site.Html);
        Assert.Matches("id=\"notasign\"[^>]*>1<", site.Html);
        site.PostBack(new(filter) { ["ddlAssignTo"] = "qaagent90", ["grdFarmDetails$ctl02$checkassign"] = "on", ["btnAssigns"] = "Assign" });

        var log = Site.Query("SELECT Status, QA_Assign_Agent FROM Process_1_Log WHERE Log_Id = @Id", new SqlParameter("@Id", logId)).Rows[0];
        Assert.Equal("1", log["Status"].ToString());
        Assert.Equal("qaagent90", log["QA_Assign_Agent"]);
        Assert.Equal("qamgr90", Site.Scalar("SELECT Manager FROM QA_Assign_Log WHERE Log_Id = @Id AND Assign_To = 'qaagent90'", new SqlParameter("@Id", logId)));
        Assert.Matches("id=\"notasign\"[^>]*>0<", site.Html);
    }
}
