using System.Data.SqlClient;
using Xunit;

// 238_part: cppotpvarification.aspx (its cppotpvarification.aspx.cs, built as its own page beside 493's
// Evladex/ZENBEZA one), the IVR's API over the flexi EMI offers: it reads the OTP details the agent sent for a phone
// number, then stores the IVR's status on that row and on the agent's extension.
public class Part238Tests
{
    [Fact]
    public void GivesTheFlexiOtpDetailAndStoresTheStatus()
    {
        string phone = "9" + Random.Shared.Next(100000000, 999999999), ext = "7" + Random.Shared.Next(1000000, 3000000);
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No) VALUES (@e)", new SqlParameter("@e", ext));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Flexi_IVR_OTP_Confirmation (OTP, EMI_Tenure, EMI, Amount, CardLastFourDigit, ExtNo, PhoneNo) VALUES ('5511', '6', '1700', '10000', '4242', @e, @p); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@e", ext), new SqlParameter("@p", phone)));
        var site = new Site();
        Assert.Equal($"{{\"status_code\":\"200\",\"status_message\":\"success\",\"parameter\":{{\"ID\":\"{id}\",\"EMI_Tenure\":\"6\",\"Amount\":\"10000\",\"EMI\":\"1700\",\"OTP\":\"5511\",\"CardLastFourDigit\":\"4242\"}}}}",
            site.Get("cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=91" + phone));
        Assert.Contains("\"SUCCESS\"", site.Get($"cppotpvarification.aspx?RequestFor=UPDATEOTPDETAIL&ID={id}&status=Verified"));
        Assert.Equal("Verified", Site.Scalar("SELECT API_Status FROM Flexi_IVR_OTP_Confirmation WHERE ID = @i", new SqlParameter("@i", id)));
        Assert.Equal("Verified|FLEXIAPI", string.Join("|", Site.Query("SELECT Admin_notification, notification_Sender FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0].ItemArray));
        Assert.Contains("No Data Found", site.Get("cppotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=" + phone));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
    }
}
