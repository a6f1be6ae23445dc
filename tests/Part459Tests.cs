using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// 459_part: TMS/TMSSearchTickets.aspx: the signed-in ticketing agent searches tickets by number, phone, dates, status...
public class Part459Tests
{
    // A found ticket's number (Ticket_Prefix + '' + Ticket_Id + '' + Ticket_Suffix, an int column) isn't run by the
    // SQL Server stand-in yet (text + int goes to its date arithmetic), so only the search without a match is run here.
    [Fact]
    public void SearchWithoutAMatchSaysNoRecordFound()
    {
        var name = "t" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw459")))[..30];
        Site.Query("INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, Can_View_All_Ticket) VALUES (@n, @h, 1, 1)", new SqlParameter("@n", name), new SqlParameter("@h", hash));

        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw459", ["AdminLogin"] = "Login" });
        site.Get("TMS/TMSSearchTickets.aspx");
        Assert.Contains("name=\"Ticket_Status\"", site.Html);
        site.PostBack(new() { ["Phone_No"] = "9" + Random.Shared.Next(100000000, 999999999) + "0", ["btnSearch"] = "Search" });
        Assert.Contains("0 Record(s) found.", site.Html);
    }
}
