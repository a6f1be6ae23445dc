using Xunit;

// 153_part: Admin/AutoGenerateNo.aspx exports the 54 numbers that differ from a mobile number in one of its last six digits.
public class Part153Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AMobileNumberGivesItsNeighboursAsExcel()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AutoGenerateNo.aspx");
        site.PostBack(new() { [P + "MobileNo"] = "9876543210", [P + "btnGenerateNo"] = "Go" });
        Assert.Contains("9876543211", site.Html);
        Assert.Contains("9876043210", site.Html);
        Assert.DoesNotContain("9806543210", site.Html);
        Assert.Equal(54, System.Text.RegularExpressions.Regex.Matches(site.Html, @"<td>\d{10}</td>").Count);
    }

    [Fact]
    public void AShortNumberIsRefused()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AutoGenerateNo.aspx");
        site.PostBack(new() { [P + "MobileNo"] = "98765", [P + "btnGenerateNo"] = "Go" });
        Assert.Contains("Mobil No not valid", site.Html);
    }
}
