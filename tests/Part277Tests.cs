using System.Data.SqlClient;
using Xunit;

// cp/ChangePassword.aspx: the signed-in user changes the password; the old one must match, the old hash is logged.
public class Part277Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static string Change(Site site, string oldPwd, string newPwd)
    {
        site.Get("cp/ChangePassword.aspx");
        return site.PostBack(new() { [P + "txtOldPassword"] = oldPwd, [P + "txtNewPassword"] = newPwd, [P + "txtConfirmPassword"] = newPwd, [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
    }

    [Fact]
    public void PasswordChangesOnlyWithTheOldOne()
    {
        var site = Part043Tests.SignedInAdmin();
        Assert.Contains("Please recheck old password", Change(site, "wrong", "other1"));
        var pwd = Site.Scalar("SELECT User_Pwd FROM User_Master WHERE User_Id = 1");
        int logs = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Password_Log WHERE Login_Id = '1'"));
        try
        {
            Assert.Contains("Password has been changed succesfully", Change(site, "admin", "admin277"));
            Assert.NotEqual(pwd, Site.Scalar("SELECT User_Pwd FROM User_Master WHERE User_Id = 1"));
            Assert.Equal(pwd, Site.Scalar("SELECT TOP 1 Password FROM Password_Log WHERE Login_Id = '1' ORDER BY Log_Date DESC"));
            Assert.Equal(logs + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Password_Log WHERE Login_Id = '1'")));
        }
        finally { Site.Query("UPDATE User_Master SET User_Pwd = @p WHERE User_Id = 1", new SqlParameter("@p", pwd)); }
    }
}
