using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// 218_part: TMS/Default.aspx, the ticketing home (ticket counts, assigning, bulk status).
public class Part218Tests
{
    [Fact]
    public void WithoutATicketingSignInTheHomeSendsToTheTicketingLogin()
    {
        var site = new Site();
        site.Get("TMS/Default.aspx");
        Assert.Equal("/TMS/TMSLogin.aspx", site.Address.AbsolutePath);
    }

    // The home counts the tickets of the agent's queues by their status's type.
    [Fact]
    public void TheHomeCountsTheQueuesTicketsByStatusType()
    {
        var name = "t" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw218")))[..30];
        var login = Site.Scalar("INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, Can_View_All_Ticket, IsUser) VALUES (@n, @h, 1, 1, 0); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", name), new SqlParameter("@h", hash));
        var queue = Site.Scalar("INSERT INTO TMS_Queue_Master (Queue_Name, isActive) VALUES (@n, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        var open = Site.Scalar("INSERT INTO TMS_Status_Master (Status_Name, Status_Type, isActive) VALUES (@n, 'Initial Status', 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name + "o"));
        var done = Site.Scalar("INSERT INTO TMS_Status_Master (Status_Name, Status_Type, isActive) VALUES (@n, 'Final Status', 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name + "d"));
        Site.Query("INSERT INTO TMS_Agent_Queue_Master (Agent_Id, Queue_Id, Queue_View, Queue_Add, Queue_Edit, Queue_Move) VALUES (@l, @q, 1, 0, 0, 0);" +
            " INSERT INTO TMS_Ticket_Master (Ticket_Prefix, Subject, Start_Date, Status_Id, Queue_Id) VALUES ('T', 'one', GETDATE(), @o, @q), ('T', 'two', GETDATE(), @d, @q)",
            new SqlParameter("@l", login), new SqlParameter("@q", queue), new SqlParameter("@o", open), new SqlParameter("@d", done));
        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw218", ["AdminLogin"] = "Login" });
        Assert.Equal("/TMS/Default.aspx", site.Address.AbsolutePath);
        Assert.Contains("id=\"InitialStatus\">1<", site.Html);
        Assert.Contains("id=\"FinalStatus\">1<", site.Html);
        Assert.Contains("id=\"NonFinalStatus\">0<", site.Html);
    }
}
