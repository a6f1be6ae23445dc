using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// TMS/UserNewTicket.aspx: a ticketing agent opens a new ticket in the agent's default queue. The seed licenses no TMS
// module, so the page stops there and tells the browser to close.
public class Part518Tests
{
    [Fact]
    public void UnlicensedModuleClosesTheNewTicketScreen()
    {
        var name = "n" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw518")))[..30];
        Site.Query(@"INSERT INTO TMS_Queue_Master (Queue_Name, isActive) VALUES (@n, 1);
            INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, Can_Assign_Ticket, IsUser, Default_Queue) VALUES (@n, @h, 1, 1, 1, SCOPE_IDENTITY())",
            new SqlParameter("@n", name), new SqlParameter("@h", hash));
        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw518", ["AdminLogin"] = "Login" });
        site.Get("TMS/UserNewTicket.aspx");
        Assert.Contains("this.close();", site.Html);
    }

    // Without a sign-in, a customer id in the address doesn't open the screen: the visitor is sent to the sign-in.
    [Fact]
    public void CustomerIdWithoutSignInGoesToTheSignIn()
    {
        var site = new Site();
        site.Get("TMS/UserNewTicket.aspx?CustomerId=1&ProcessId=1");
        Assert.EndsWith("/TMS/TMSLogin.aspx", site.Address.AbsolutePath, StringComparison.OrdinalIgnoreCase);
    }
}
