using System.Data.SqlClient;
using Xunit;

// 401_part: sbicotpvarification.aspx, the IVR's API over the EMI offers the agent sent (Encash_IVR_OTP_Confirmation):
// it reads the offer for a phone number, then stores the IVR's status on that row and on the agent's extension.
public class Part401Tests
{
    [Fact]
    public void GivesTheOfferAndStoresTheStatus()
    {
        var rnd = new Random();
        string phone = "9" + rnd.Next(100000000, 999999999), ext = "7" + rnd.Next(3000000, 5000000);
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No) VALUES (@e)", new SqlParameter("@e", ext));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Encash_IVR_OTP_Confirmation (OTP, EMI_Tenure, EMI, Amount, CardLastFourDigit, IVR_Lang, ExtNo, PhoneNo) VALUES ('1234', '6', '500', '3000', '4321', 'Hindi', @e, @p); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@e", ext), new SqlParameter("@p", phone)));
        var site = new Site();
        Assert.Equal($"{{\"responseCode\":\"200\",\"responseMessage\":\"success\",\"mergeData\":{{\"id\":\"{id}\",\"tenure\":\"6\",\"purchaseAmount\":\"3000\",\"emiAmount\":\"500\",\"otp\":\"1234\",\"cardLastDigit\":\"4321\",\"lang\":\"Hindi\"}}}}",
            site.Get("sbicotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=91" + phone));
        Assert.Contains("\"SUCCESS\"", site.Get($"sbicotpvarification.aspx?RequestFor=UPDATEOTPDETAIL&ID={id}&status=Confirmed"));
        Assert.Equal("Confirmed", Site.Scalar("SELECT API_Status FROM Encash_IVR_OTP_Confirmation WHERE ID = @i", new SqlParameter("@i", id)));
        Assert.Equal("Confirmed|ENCASHAPI", string.Join("|", Site.Query("SELECT Admin_notification, notification_Sender FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0].ItemArray));
        Assert.Contains("No Data Found", site.Get("sbicotpvarification.aspx?RequestFor=GETOTPDETAIL&PhoneNo=" + phone));
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
    }
}
