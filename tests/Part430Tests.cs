using System.Data.SqlClient;
using Xunit;

// Left.aspx: the menu, cut by section from Menu_Master; the admin (not super admin) sees registered modules only.
public class Part430Tests
{
    [Fact]
    public void AdminSeesRegisteredMenusAndMaintenanceLinks()
    {
        var tag = Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Menu_Master(Form_Url, Menu_Name, Menu_Type, Order_No, RegisteredModule) VALUES(@u1, @n1, 'Transaction', 1, 1), (@u2, @n2, 'Transaction', 1, 0)",
            new SqlParameter("@u1", "On" + tag + ".aspx"), new SqlParameter("@n1", "On" + tag), new SqlParameter("@u2", "Off" + tag + ".aspx"), new SqlParameter("@n2", "Off" + tag));
        var anonymous = new Site();
        anonymous.Get("Left.aspx");
        Assert.EndsWith("/LoginMessage.aspx", anonymous.Address.AbsolutePath);
        var site = Part043Tests.SignedInAdmin();
        site.Get("Left.aspx");
        Assert.Contains($"<a href=\"On{tag}.aspx\" target=\"main\">On{tag}</a>", site.Html);
        Assert.DoesNotContain("Off" + tag, site.Html);
        Assert.Contains(">Update</a>", site.Html);
        Assert.DoesNotContain(">Registration</a>", site.Html);
    }
}
