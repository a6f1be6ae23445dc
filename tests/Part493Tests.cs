using System.Data.SqlClient;
using Xunit;

// 493_part: Evladex/ZENBEZA/cppotpvarification.aspx, the IVR's API: it reads the OTP details the agent sent for a
// phone number, then stores the IVR's status on that row and on the agent's extension.
public class Part493Tests
{
    [Fact]
    public void GivesTheOtpDetailAndStoresTheStatus()
    {
        var rnd = new Random();
        string phone = "9" + rnd.Next(100000000, 999999999), ext = "7" + rnd.Next(7000000, 9999999);
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No) VALUES (@e)", new SqlParameter("@e", ext));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO ZENBEZA_IVR_OTP_Confirmation (LOG_Date, OTP, PlanType, Amount, ExtNo, PhoneNo, IVRLanguage) VALUES (GETDATE(), '4321', 'Gold', '999', @e, @p, 'Hindi'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@e", ext), new SqlParameter("@p", phone)));
        var site = new Site();
        var detail = site.Get("Evladex/ZENBEZA/cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=91" + phone);
        Assert.Contains($"\"status\":\"200\",\"msg\":\"success\",\"Data\":{{\"ID\":\"{id}\",\"PlanType\":\"Gold\"", detail);
        Assert.Contains("\"Language\":\"Hindi\",\"OTP\":\"4321\"", detail);
        Assert.Contains("\"SUCCESS\"", site.Get($"Evladex/ZENBEZA/cppotpvarification.aspx?RequestFor=UPDATEOTPDETAIL&ID={id}&status=Verified"));
        Assert.Equal("Verified", Site.Scalar("SELECT API_Status FROM ZENBEZA_IVR_OTP_Confirmation WHERE ID = @i", new SqlParameter("@i", id)));
        Assert.Equal("Verified|CPPAPI", string.Join("|", Site.Query("SELECT Admin_notification, notification_Sender FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0].ItemArray));
        Assert.Contains("No Data Found", site.Get("Evladex/ZENBEZA/cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=" + phone));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
    }
}
