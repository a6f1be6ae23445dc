using System.Data.SqlClient;
using Xunit;

// 126_part: Admin/PBXMaster1.aspx, the admin screen of the registration types, their codes and colours (VW_Registration_Master).
public class Part126Tests
{
    [Fact]
    public void SavesATypeWithItsCodeAndColourOnceOnly()
    {
        var type = "Reg " + Guid.NewGuid().ToString("N")[..6];
        var admin = Part043Tests.SignedInAdmin();
        Assert.Contains("Record saved sucessfully!!", Part042Tests.AddAndSave(admin, "Admin/PBXMaster1.aspx", new() { ["RegistrationType"] = type, ["RegistrationCode"] = "R126", ["Color"] = "00FF00" }));
        Assert.Contains("Record already Exists.", Part042Tests.AddAndSave(admin, "Admin/PBXMaster1.aspx", new() { ["RegistrationType"] = type, ["RegistrationCode"] = "R127" }));
        var rows = Site.Query("SELECT RegistrationCode, Color FROM VW_Registration_Master WHERE Registration_Type = @t", new SqlParameter("@t", type));
        Assert.Equal("R126|00FF00", string.Join("|", Assert.Single(rows.Rows.Cast<System.Data.DataRow>()).ItemArray));
    }
}
