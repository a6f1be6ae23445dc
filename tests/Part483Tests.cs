using System.Data.SqlClient;
using Xunit;

// 483_part: QA/QA_Agent_Master.aspx, the agents assigned to each quality reviewer (a user of group 'Quality Agent').
public class Part483Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void SavingAssignsTheChosenAgentToTheReviewer()
    {
        var tag = "qa" + DateTime.Now.Ticks % 1000000;
        var gid = Site.Scalar("INSERT INTO User_Mastre_Group_Rights (Group_Name) VALUES ('Quality Agent'); SELECT SCOPE_IDENTITY()");
        Site.Query("INSERT INTO Process_Rights_Group_Rights (Group_Id, Process_Id, View_Process) VALUES (@g, 1, 1)", new SqlParameter("@g", gid));
        var uid = Convert.ToString(Site.Scalar("INSERT INTO User_Master (User_Name, Disable, User_Group_Id) VALUES (@u, 0, @g); SELECT SCOPE_IDENTITY()", new SqlParameter("@u", tag), new SqlParameter("@g", gid)));
        var site = Part043Tests.SignedInAdmin();
        site.Get("QA/QA_Agent_Master.aspx");
        Assert.Contains(">" + tag + "</option>", site.Html);
        site.PostBack(new() { [P + "ddlqaAgent"] = uid, [P + "Gridview1$ctl02$ddlagent"] = "agent1", [P + "btnsave"] = "Save" });
        Assert.Contains("Record saved sucessfully", site.Html);
        Assert.Equal("agent1", Site.Scalar("SELECT Agent_Name FROM QA_Agent_Master WHERE Qa_Agent = @u", new SqlParameter("@u", uid)));
    }
}
