using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// 324_part: TMS/ViewTicket.aspx, a TMS agent's view of one ticket: the agent locks it (and so takes it), then acts on
// it, here adding an internal note, which lands in the ticket's conversation and log.
public class Part324Tests
{
    static int Id(string sql, params SqlParameter[] p) => Convert.ToInt32(Site.Scalar(sql + "; SELECT SCOPE_IDENTITY()", p));

    [Fact]
    public void AnAgentLocksATicketAndAddsANote()
    {
        var name = "v" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw324")))[..30];
        int agent = Id("INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, IsUser) VALUES (@n, @h, 1, 0)", new SqlParameter("@n", name), new SqlParameter("@h", hash));
        int queue = Id("INSERT INTO TMS_Queue_Master (Queue_Name, isActive) VALUES (@n, 1)", new SqlParameter("@n", "Q" + name));
        Site.Query("INSERT INTO TMS_Agent_Queue_Master (Agent_Id, Queue_Id, Queue_View, Queue_Add, Queue_Edit, Queue_Move) VALUES (@a, @q, 1, 0, 0, 0)", new SqlParameter("@a", agent), new SqlParameter("@q", queue));
        int category = Id("INSERT INTO TMS_Ticket_Category_Master (TMS_Category_Name) VALUES (@n)", new SqlParameter("@n", "Cat" + name));
        Site.Query("INSERT INTO TMS_Email_Category (Queue_Id, TMS_Category_Id) VALUES (@q, @c)", new SqlParameter("@q", queue), new SqlParameter("@c", category));
        int action = Id("INSERT INTO TMS_Action_Master (Action_Name) VALUES ('Add Internal Note')");
        Site.Query("INSERT INTO TMS_Action_Rights (Agent_Id, Action_Id, Action_View) VALUES (@a, @x, 1)", new SqlParameter("@a", agent), new SqlParameter("@x", action));
        int ticket = Id("INSERT INTO TMS_Ticket_Master (Ticket_Prefix, Ticket_Suffix, Subject, Body_Text, Queue_Id, Category_Name, Start_Date, [From], Start_Mode) VALUES ('', 0, @s, 'Fan broken', @q, @c, GETDATE(), 'a@x.in', 'Email')",
            new SqlParameter("@s", "S" + name), new SqlParameter("@q", queue), new SqlParameter("@c", category));

        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw324", ["AdminLogin"] = "Login" });
        Assert.Contains("S" + name, site.Get("TMS/ViewTicket.aspx?TicketId=" + ticket));

        Assert.Contains("Ticket locked successfully by you.", site.PostBack(new() { ["imgBtnLockUnlock.x"] = "2", ["imgBtnLockUnlock.y"] = "2" }));
        var row = Site.Query("SELECT isChecked, Checked_By, Assigned_To FROM TMS_Ticket_Master WHERE Ticket_Id = @t", new SqlParameter("@t", ticket)).Rows[0];
        Assert.Equal(new object[] { true, agent, agent }, row.ItemArray);

        site.PostBack(new() { ["Ticket_Action"] = "Add Internal Note" }, "Ticket_Action");
        site.PostBack(new() { ["Ticket_Action"] = "Add Internal Note", ["Ticket_Category"] = category.ToString(), ["InternalNote_To"] = agent.ToString(), ["INSubject"] = "Note", ["INText"] = "Call the vendor", ["Button6"] = "Submit" });
        Assert.Equal("Call the vendor", Site.Scalar("SELECT Conversation FROM TMS_Conversation_Master WHERE Ticket_Id = @t AND Conversation_Type = 'Add Internal Note'", new SqlParameter("@t", ticket)));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Ticket_Log WHERE Ticket_Id = @t AND Log_Action = 'Internal Note Added'", new SqlParameter("@t", ticket))));
    }
}
