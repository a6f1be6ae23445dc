using Xunit;

// 504_EmailModule: EmailModule/FullEmail.aspx shows one mail of the process chosen on the ticket screen, marks it
// read, and sets its follow-up date.
public class Part504Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // A new process with a mail account (its mail tables), chosen on the ticket screen by its Inbox button.
    public static int MailProcess(Site site)
    {
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(site, name);
        // An account with incoming mail makes the process's mail tables (as in Part207Tests).
        site.Get("EmailAccounts.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Email_Id"] = name + "@example.com", [P + "Process_Id"] = pid.ToString(), [P + "Display_Name"] = name, [P + "User_Name"] = name,
            [P + "Password"] = "pw", [P + "POP3_Server"] = "127.0.0.1", [P + "SMTP_Server"] = "127.0.0.1", [P + "Enable_Incoming_Email"] = "on", [P + "Security_Protocol"] = "Tls",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        // Fields a row on the agent's screens, as the process master sets them.
        Site.Query($"UPDATE Process SET no_of_master_column = 3 WHERE Pid = {pid}");
        // The follow-up and junk fields that the mail pages read and write on the mail table.
        Site.Query($"ALTER TABLE Email_{pid}_Master ADD Follow_Up_Date datetime, Assign_To_Br varchar(50), IsJunk bit");
        site.Get("Admin/TicketStatus.aspx");
        site.PostBack(new() { ["ddlProcess"] = pid.ToString(), ["btnInbox"] = "Inbox" });
        return pid;
    }

    [Fact]
    public void ShowsAMailAndSetsItsFollowUp()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = MailProcess(site);
        var id = Convert.ToInt32(Site.Scalar($"INSERT INTO Email_{pid}_Master (Conversation_Date, Conversation_Sub_Type, Ticket_Id, [From], [Subject], rFlag) VALUES (GETDATE(), 'In', 504, 'asha@example.com', 'Refund <now>', 0); SELECT SCOPE_IDENTITY()"));

        site.Get("EmailModule/FullEmail.aspx?ID=" + id);
        Assert.Contains("Refund &lt;now&gt;", site.Html);
        Assert.True(Convert.ToBoolean(Site.Scalar($"SELECT rFlag FROM Email_{pid}_Master WHERE Conversation_Id = {id}")));
        site.PostBack(new() { ["FollowupDate"] = "25/12/2026", ["btnFollowup"] = "Ok" });
        Assert.Contains("Followup add successfully", site.Html);
        Assert.Equal(new DateTime(2026, 12, 25), Convert.ToDateTime(Site.Scalar($"SELECT Follow_Up_Date FROM Email_{pid}_Master WHERE Conversation_Id = {id}")).Date);
    }
}
