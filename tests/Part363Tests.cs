using Xunit;

// 363_part: SearchCouponDetails.aspx, whose page methods look up, block and resend customers' vouchers at the voucher
// service (VoucherApiUrl, here Outside) and log each call in GarriVia_API_Log.
[Collection("Outside")]
public class Part363Tests
{
    [Fact]
    public void SearchAsksTheVoucherServiceAndLogsItsAnswer()
    {
        var mobile = "97" + Random.Shared.Next(10000000, 99999999);
        string page;
        using (var vouchers = new Outside("{\"ResultType\":\"Success\",\"VOUCHERNO\":\"V363\"}"))
        {
            page = new Site().PostJson("SearchCouponDetails.aspx/SearchCouponDetail", "{\"MobileNumber\":\"" + mobile + "\",\"Email\":\"\",\"CouponCode\":\"C363\"}");
            var sent = vouchers.Requests.Single();
            Assert.Equal("/api/voucher/SearchCouponDetail", sent.Path);
            Assert.Equal("MobileNumber=" + mobile + "&Email=&CouponCode=C363", sent.Body);
        }
        Assert.Contains("V363", page);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM GarriVia_API_Log WHERE Action = 'call SearchCouponDetail API' AND Push_Data LIKE @p",
            new System.Data.SqlClient.SqlParameter("@p", "MobileNumber=" + mobile + "%"))));
    }
}
