using Xunit;

// 551_part: GarriVia.aspx (GarriVia), the voucher look-up: a search asks both voucher services (VoucherApiSecondUrl
// and VoucherApiUrl, here Outside), lists the vouchers found and logs each call in GarriVia_API_Log; a wrong mobile
// number is refused before any call. (The per-voucher actions need an agent's session, which the licence check stops.)
[Collection("Outside")]
public class Part551Tests
{
    const string Answer = "{\"ResultType\":\"Success\",\"Message\":\"Records found successfully\",\"response_data\":{\"VoucherDetail\":[{\"VOUCHERNAME\":\"Gift\",\"VOUCHERNO\":\"VNO551\",\"STATUS\":\"Active\",\"PROGRAMNAME\":\"Prog\",\"VOUCHERGUID\":\"G551\",\"VOUCHERID\":\"1\"}]}}";

    [Fact]
    public void SearchListsTheVouchersOfBothServices()
    {
        var mobile = "98" + Random.Shared.Next(10000000, 99999999);
        var site = new Site();
        using (var vouchers = new Outside(Answer))
        {
            site.Get("GarriVia.aspx");
            site.PostBack(new() { ["MobileNo"] = mobile, ["btnSearch"] = "Search" });
            Assert.Equal(new[] { "/api/voucher2/postvoucherdtlsearch", "/api/voucher/postvoucherdtlsearch" }, vouchers.Requests.Select(r => r.Path));
        }
        Assert.Contains("<td>VNO551</td>", site.Html);
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM GarriVia_API_Log WHERE Action = 'call postvoucherdtlsearch API' AND Push_Data LIKE @p",
            new System.Data.SqlClient.SqlParameter("@p", "MobileNumber=" + mobile + "%"))));
    }

    [Fact]
    public void AShortMobileNumberIsRefused()
    {
        var site = new Site();
        using var vouchers = new Outside(Answer);
        site.Get("GarriVia.aspx");
        site.PostBack(new() { ["MobileNo"] = "98765", ["btnSearch"] = "Search" });
        Assert.Contains("Please provide valid Mobile No !!", site.Html);
        Assert.Empty(vouchers.Requests);
    }

    static string Vouchers(string message, params string[] numbers) => "{\"ResultType\":\"Success\",\"Message\":\"" + message + "\",\"response_data\":{\"VoucherDetail\":["
        + string.Join(",", numbers.Select(n => "{\"VOUCHERNAME\":\"Gift\",\"VOUCHERNO\":\"" + n + "\",\"STATUS\":\"Active\",\"PROGRAMNAME\":\"Prog\",\"VOUCHERGUID\":\"G" + n + "\"}")) + "]}}";

    [Fact]
    public void VouchersOfTheSecondServiceThatTheFirstHasNotAreListedWithTheFirstOnes()
    {
        var mobile = "98" + Random.Shared.Next(10000000, 99999999);
        var site = new Site();
        using (new Outside(Vouchers("Records found successfully", "VNO5511", "VNO5512"), "http://127.0.0.1:8091/api/voucher2/"))
        using (new Outside(Vouchers("Records found successfully", "VNO5513"), "http://127.0.0.1:8091/api/voucher/"))
        {
            site.Get("GarriVia.aspx");
            site.PostBack(new() { ["MobileNo"] = mobile, ["btnSearch"] = "Search" });
        }
        foreach (var n in new[] { "VNO5511", "VNO5512", "VNO5513" }) Assert.Contains("<td>" + n + "</td>", site.Html);
    }

    [Fact]
    public void ASuccessAnswerIsListedWhateverTheCaseOfItsMessage()
    {
        var site = new Site();
        using (new Outside(Vouchers("Records found", "VNO5514")))
        {
            site.Get("GarriVia.aspx");
            site.PostBack(new() { ["MobileNo"] = "98" + Random.Shared.Next(10000000, 99999999), ["btnSearch"] = "Search" });
        }
        Assert.Contains("<td>VNO5514</td>", site.Html);
        Assert.DoesNotContain("No record found !!", site.Html);
    }
}
