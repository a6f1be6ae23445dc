using System.Data.SqlClient;
using Xunit;

// 303_part: Admin/TicketStatus.aspx lists a process's incoming mails and assigns them to mail agents.
public class Part303Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // A process whose mail tables an account with incoming mail makes (as in Part207Tests), with the
    // assignment fields that this page reads and writes on the mail table.
    static int MailProcess(Site site, string name)
    {
        int pid = Part074Tests.CreateProcess(site, name);
        site.Get("EmailAccounts.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Email_Id"] = name + "@example.com", [P + "Process_Id"] = pid.ToString(), [P + "Display_Name"] = name, [P + "User_Name"] = name,
            [P + "Password"] = "pw", [P + "POP3_Server"] = "127.0.0.1", [P + "SMTP_Server"] = "127.0.0.1", [P + "Enable_Incoming_Email"] = "on", [P + "Security_Protocol"] = "Tls",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Site.Query($"ALTER TABLE Email_{pid}_Master ADD AssignTo varchar(50), AssignBy varchar(50), Assigned_On datetime, IsJunk bit, Follow_Up_Date datetime");
        return pid;
    }

    [Fact]
    public void AssignsASearchedMailToAnAgent()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = MailProcess(site, name);
        Site.Query($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject]) VALUES (GETDATE(), 'In', 303, 'asha@example.com', 'Refund please')");
        var agent = "mail" + name;
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Disable, Answer_Email) VALUES (@a, 0, 1)", new SqlParameter("@a", agent));

        site.Get("Admin/TicketStatus.aspx");
        site.PostBack(new() { ["ddlProcess"] = pid.ToString(), ["mailSubject"] = "Refund", ["btnSearch0"] = "Search" });
        Assert.Contains("Refund please", site.Html);
        site.PostBack(new() { ["ddlProcess"] = pid.ToString(), ["GVEmailInbox$ctl02$Assigned_To"] = agent, ["btnUpdate"] = "Update" });
        Assert.Contains("1 Record(s) update sucessfully", site.Html);
        var row = Site.Query($"SELECT AssignTo, AssignBy FROM Email_{pid}_Master").Rows[0];
        Assert.Equal(agent, row["AssignTo"]);
        Assert.Equal("admin", row["AssignBy"]);
    }

    [Fact]
    public void AStartDateAloneFindsThatDaysMails()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = MailProcess(site, name);
        Site.Query($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject]) VALUES ('2026-03-05 10:30', 'In', 303, 'asha@example.com', 'Late delivery')");

        site.Get("Admin/TicketStatus.aspx");
        site.PostBack(new() { ["ddlProcess"] = pid.ToString(), ["Conversation_Date"] = "05/03/2026", ["btnSearch0"] = "Search" });
        Assert.Contains("Late delivery", site.Html);
    }
}
