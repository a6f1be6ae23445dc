using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// 200_part: TMS/TMSLogin.aspx, the ticketing sign-in: checks the hashed password, stamps the last login and opens the TMS.
public class Part200Tests
{
    [Fact]
    public void AgentSignsInWithTheHashedPassword()
    {
        var name = "t" + Guid.NewGuid().ToString("N")[..10];
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw200")))[..30];
        int manager = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Login_Master (Login_Name, Login_Password, isActive, Can_Assign_Ticket, IsUser) VALUES (@n, @h, 1, 1, 0); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", name), new SqlParameter("@h", hash)));
        Site.Query("INSERT INTO TMS_Login_Master (Login_Name, Manager_Id, isActive) VALUES (@n, @m, 1)", new SqlParameter("@n", name + "r"), new SqlParameter("@m", manager));

        var site = new Site();
        site.Get("TMS/TMSLogin.aspx");
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "wrong", ["AdminLogin"] = "Login" });
        Assert.Contains("Please check invalid User Name or Password.", site.Html);
        site.PostBack(new() { ["TMSUserName"] = name, ["TMSPassword"] = "pw200", ["AdminLogin"] = "Login" });
        Assert.Equal("/TMS/Default.aspx", site.Address.AbsolutePath);
        var handedOver = new Site();
        handedOver.Get("TMS/TMSLogin.aspx?Action=login&LoginId=" + name + "&Password=pw200");
        Assert.Equal("/TMS/Default.aspx", handedOver.Address.AbsolutePath);
        Assert.NotNull(Site.Scalar("SELECT Last_Login FROM TMS_Login_Master WHERE Login_Id = @i AND Last_Login IS NOT NULL", new SqlParameter("@i", manager)));
    }
}
