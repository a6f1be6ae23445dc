using System.Data.SqlClient;
using Xunit;

// 451_part: Evladex_ZENBEZA_cppotpvarification.aspx, the IVR's API over the plans the agent sent (ZENBEZA_IVR_Obritia):
// it reads the plan for a phone number (fixed amount for process 17), then stores the IVR's status on that row and
// on the agent's extension.
public class Part451Tests
{
    [Fact]
    public void GivesThePlanAndStoresTheStatus()
    {
        var rnd = new Random();
        string phone = "9" + rnd.Next(100000000, 999999999), ext = "7" + rnd.Next(5000000, 7000000);
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No) VALUES (@e)", new SqlParameter("@e", ext));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO ZENBEZA_IVR_Obritia (PID, PlanValue, ProductName, EMI_Tenure, Amount, ExtNo, PhoneNo, IVRLanguage) VALUES (17, '499', 'Card Protect', '12', '5988', @e, @p, 'Hindi'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@e", ext), new SqlParameter("@p", phone)));
        var site = new Site();
        Assert.Equal($"{{\"code\":\"200\",\"message\":\"success\",\"data\":{{\"id\":\"{id}\",\"PlanValue\":\"499\",\"ProductName\":\"Card Protect\",\"EMI_Tenure\":\"12\",\"Amount\":\"5988\",\"Language\":\"Hindi\",\"AmountType\":\"Fixed\"}}}}",
            site.Get("Evladex_ZENBEZA_cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=91" + phone));
        Assert.Contains("\"SUCCESS\"", site.Get($"Evladex_ZENBEZA_cppotpvarification.aspx?RequestFor=UPDATEOTPDETAIL&ID={id}&status=Verified"));
        Assert.Equal("Verified", Site.Scalar("SELECT API_Status FROM ZENBEZA_IVR_Obritia WHERE ID = @i", new SqlParameter("@i", id)));
        Assert.Equal("Verified|CPPAPI", string.Join("|", Site.Query("SELECT Admin_notification, notification_Sender FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0].ItemArray));
        Assert.Contains("No Data Found", site.Get("Evladex_ZENBEZA_cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=" + phone));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
    }
}
