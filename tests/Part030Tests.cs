using System.Data.SqlClient;
using Xunit;

// QA_TL.aspx: a quality team lead's calls of his agents, by QA status; Assign hands the checked calls to an agent
// as "TL CALL", logs the assignment and adds the audit row.
public class Part030Tests
{
    [Fact]
    public void TeamLeadAssignsACallToAnAgent()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = 'qatl30')
            BEGIN
            INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable, User_Group_Id) VALUES ('qatl30', '8C6976E5B5410415BDE908BD4DEE15', 1, 0, 0, 30)
            INSERT INTO User_Mastre_Group_Rights (Group_Id, Group_Name) VALUES (30, 'Quality TL')
            INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process, View_Report) VALUES (30, 1, 1, 1)
            INSERT INTO QA_Page_Master1 (Process_id) VALUES (1)
            INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Pid, Disable, Team_Leader_Id, Emp_Code) SELECT 'qaagent30', 'x', 1, 0, User_Id, 'E30' FROM User_Master WHERE User_Name = 'qatl30'
            END");
        int customer = Part011Tests.Process1Tables();
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float");
        Site.Query("EXEC QA_column_add '1'");
        var tl = Site.Scalar("SELECT User_Id FROM User_Master WHERE User_Name = 'qatl30'");
        Site.Query("DELETE FROM Process_1_Log WHERE Team_Leader_Id = @Tl", new SqlParameter("@Tl", tl));
        var logId = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Agent_Name, Start_Time, CallStatus, Team_Leader_Id) VALUES (@m, 'qaagent30', GETDATE(), 'Interested', @Tl); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", customer), new SqlParameter("@Tl", tl)));
        Site.Query("UPDATE Process_1_Log SET Crm_Unique_Id = CONVERT(varchar(20), Log_Id) WHERE Log_Id = @Id", new SqlParameter("@Id", logId));
        Site.Query("INSERT INTO Process_1_SubLog (Crm_Unique_Id, Durn) VALUES (@Id, 2.75)", new SqlParameter("@Id", logId.ToString()));   // minutes.seconds: 195 s

        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "qatl30", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("QA_TL.aspx");
        Assert.Contains("<td>" + logId + "</td>", site.Html);
        site.PostBack(new() { ["ddlAssignToAgent"] = "qaagent30", ["grdFarmDetails$ctl02$checkassign"] = "on", ["btnAssigns"] = "Assign" });

        var log = Site.Query("SELECT TL_Status, QA_Disposition, QA_Assign_TLAgent FROM Process_1_Log WHERE Log_Id = @Id", new SqlParameter("@Id", logId)).Rows[0];
        Assert.Equal("1", log["TL_Status"].ToString());
        Assert.Equal("TL CALL", log["QA_Disposition"]);
        Assert.Equal("qaagent30", log["QA_Assign_TLAgent"]);
        Assert.Equal("qatl30", Site.Scalar("SELECT TL FROM QA_Assign_Log_ByTL WHERE Log_Id = @Id AND Assign_To = 'qaagent30'", new SqlParameter("@Id", logId)));
        Assert.Equal("E30", Site.Scalar("SELECT CallerEMPID FROM QA_AgentDetails WHERE Log_ID = @Id", new SqlParameter("@Id", logId.ToString())));
        Assert.Equal("0:3:15", Site.Scalar("SELECT CallDuration FROM QA_AgentDetails WHERE Log_ID = @Id", new SqlParameter("@Id", logId.ToString())));
        Assert.Matches("id=\"notasign\"[^>]*>0<", site.Html);
    }
}
