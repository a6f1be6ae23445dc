using Xunit;

// EmailModule/EmailContent.aspx: shows one conversation of the session's process's mailbox (Email_<Pid>_Master).
public class Part085Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void ShowsTheConversationOfTheSessionsProcess()
    {
        Part011Tests.Process1Tables();
        Site.Table("Email_1_Master", "Conversation_Id int IDENTITY(1,1) NOT NULL, Conversation_Date datetime NULL, [Subject] nvarchar(max) NULL, [Conversation] nvarchar(max) NULL");
        var id = Site.Scalar("INSERT INTO Email_1_Master (Conversation_Date, Subject, Conversation) VALUES (GETDATE(), 'Part085', '<p>Refund sent 085</p>'); SELECT SCOPE_IDENTITY()");

        // The session's process is the one searched on the report screen.
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });

        Assert.Contains("<p>Refund sent 085</p>", site.Get("EmailModule/EmailContent.aspx?ID=" + id));
        Assert.DoesNotContain("Refund", new Site().Get("EmailModule/EmailContent.aspx?ID=" + id));
    }
}
