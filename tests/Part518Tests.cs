using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// TMS/UserNewTicket.aspx: a ticketing agent opens a ticket in the agent's default queue; the ticket's first conversation
// goes to the address of the chosen category. The seed licenses no TMS module, so the page also tells the browser to
// close (the post-back itself is served).
public class Part518Tests
{
    [Fact]
    public void NewTicketIsStoredWithItsConversation()
    {
        var name = "n" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw518")))[..30];
        var ids = Site.Query(@"INSERT INTO TMS_Queue_Master (Queue_Name, isActive) VALUES (@n, 1);
            DECLARE @q int = SCOPE_IDENTITY();
            INSERT INTO TMS_Email_Accounts (Display_Name, Email_Id) VALUES ('Desk', 'desk518@example.com');
            INSERT INTO TMS_Queue_EmailAccount (Queue_Id, Account_Id) VALUES (@q, SCOPE_IDENTITY());
            INSERT INTO TMS_Ticket_Category_Master (TMS_Category_Name) VALUES (@n);
            DECLARE @c int = SCOPE_IDENTITY();
            INSERT INTO TMS_Email_Category (Queue_Id, TMS_Category_Id, Email) VALUES (@q, @c, 'cat518@example.com');
            INSERT INTO TMS_Status_Master (Status_Name, Status_Type, Order_No, isActive) VALUES ('Open', 'Initial Status', 1, 1);
            DECLARE @s int = SCOPE_IDENTITY();
            INSERT INTO TMS_Priority_Master (Priority_Name, Order_No, isActive) VALUES ('High', 1, 1);
            DECLARE @p int = SCOPE_IDENTITY();
            INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, Can_Assign_Ticket, IsUser, Default_Queue) VALUES (@n, @h, 1, 1, 1, @q);
            SELECT @q, @c, @s, @p", new SqlParameter("@n", name), new SqlParameter("@h", hash)).Rows[0];
        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw518", ["AdminLogin"] = "Login" });
        site.Get("TMS/UserNewTicket.aspx");
        Assert.Contains("this.close();", site.Html);
        site.PostBack(new() { ["Ticket_Body_Text"] = "", ["BtnSave"] = "Save" });
        Assert.Contains("Conversation required for a new ticket.", site.Html);
        site.PostBack(new() { ["Ticket_Category"] = ids[1].ToString(), ["Ticket_Status"] = ids[2].ToString(), ["Ticket_Priority"] = ids[3].ToString(),
            ["Customer_PhoneNo"] = "9833300001", ["Subject"] = "Fan broken", ["Ticket_Body_Text"] = "Please repair", ["BtnSave"] = "Save" });
        var ticket = Site.Query("SELECT Ticket_Id, Subject, Phone_No FROM TMS_Ticket_Master WHERE Queue_Id = @q", new SqlParameter("@q", ids[0])).Rows[0];
        Assert.Contains($"Ticket No.{ticket[0]} created successfully", site.Html);
        Assert.Equal(name, Convert.ToString(ticket[1]));
        Assert.Equal("9833300001", Convert.ToString(ticket[2]));
        var conv = Site.Query("SELECT [From], [To], Subject, Conversation FROM TMS_Conversation_Master WHERE Ticket_Id = @t AND Conversation_Type = 'Incoming Call'", new SqlParameter("@t", ticket[0])).Rows[0];
        Assert.Equal("Desk<desk518@example.com>", Convert.ToString(conv[0]));
        Assert.Equal("cat518@example.com", Convert.ToString(conv[1]));
        Assert.Equal("Fan broken", Convert.ToString(conv[2]));
        Assert.Equal("Please repair", Convert.ToString(conv[3]));
    }
}
