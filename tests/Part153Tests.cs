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
        // The download is the grid's table; on Mono, Response.End does not always stop the page, whose HTML may follow it.
        var xls = site.Html.Substring(0, site.Html.IndexOf("</table>") + 8);
        Assert.Contains("9876543211", xls);
        Assert.Contains("9876043210", xls);
        Assert.DoesNotContain("9806543210", xls);
        Assert.Equal(54, System.Text.RegularExpressions.Regex.Matches(xls, @"<td>\d{10}</td>").Count);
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
