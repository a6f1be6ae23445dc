using System.Data.SqlClient;
using Xunit;

// 360_part: ChatHistory.aspx, the chats (WhatsApp, Facebook, web chat, Twitter) of a process with omni-channel set up,
// each call with its messages oldest first, searched by phone number, e-mail and dates, and exported to Excel.
public class Part360Tests
{
    // Process1 with omni-channel set up and a new caller in its master; the caller's number and master id.
    static (string, int) ChatCaller()
    {
        Part011Tests.Process1Tables();
        Site.Query("IF NOT EXISTS (SELECT 1 FROM OMNI_Setup WHERE PID = 1) INSERT INTO OMNI_Setup (PID, IsActive) VALUES (1, 1)");
        Site.Table("Process_1_Omni", @"id int IDENTITY(1,1) NOT NULL, masterid int, logid int, ChatType varchar(50), msg nvarchar(550), SendBy varchar(80), session_id varchar(50), Log_Date datetime default GETDATE(), Agent_Name varchar(50), Ip varchar(20)");
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, SAN_Caller_Name) VALUES (@p, 'Chat Caller'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        return (phone, master);
    }

    [Fact]
    public void SearchShowsTheChatsOfTheNumberWithTheirMessagesInOrder()
    {
        var (phone, master) = ChatCaller();
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, CallType, CallStatus, Agent_Name) VALUES (@m, @p, GETDATE(), 'whatsapp', 'Resolved', 'agent1'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@m", master), new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Omni (masterid, logid, msg, SendBy, Log_Date) VALUES (@m, @l, 'second reply', 'agent1', '2026-01-02 10:05:00'), (@m, @l, 'first question', 'customer', '2026-01-02 10:00:00')",
            new SqlParameter("@m", master), new SqlParameter("@l", log));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ChatHistory.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["ddlProcess"] = "1", ["phone_no"] = phone, ["btnSearch"] = "Search" });
        Assert.Contains("Chat Caller " + phone, site.Html);
        Assert.Contains("whatsapp cwhatsapp", site.Html);
        Assert.Matches("customer: first question</p>\\s*<p>agent1: second reply", site.Html);
        site.PostBack(new() { ["ddlProcess"] = "1", ["phone_no"] = phone, ["btnToExcel"] = "Excel" });
        Assert.Contains("<td>first question</td>", site.Html);
        Assert.Contains("<td>whatsapp</td>", site.Html);
    }

    [Fact]
    public void AToDateAloneKeepsTheChatsOfThatDay()
    {
        var (phone, master) = ChatCaller();
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, CallType, CallStatus, Agent_Name) VALUES (@m, @p, '2026-01-02 10:00:00', 'whatsapp', 'Resolved', 'agent1'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@m", master), new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Omni (masterid, logid, msg, SendBy) VALUES (@m, @l, 'hello', 'customer')", new SqlParameter("@m", master), new SqlParameter("@l", log));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ChatHistory.aspx");
        site.PostBack(new() { ["ddlProcess"] = "1", ["phone_no"] = phone, ["txtToDate"] = "02/01/2026", ["btnSearch"] = "Search" });
        Assert.Contains("Chat Caller " + phone, site.Html);
    }
}
