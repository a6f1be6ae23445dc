using Xunit;

// 323_part: Admin/ViewPrint.aspx, the print view of confirmed orders chosen on another page (Session str_masterid/str_orderid).
public class Part323Tests
{
    [Fact]
    public void WithoutAChoiceThePrintViewOpensEmpty()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ViewPrint.aspx");
        Assert.Contains("id=\"form1\"", site.Html);
    }
}
