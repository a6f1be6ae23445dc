using System.Data.SqlClient;
using Xunit;

// 482_part: IxneBex/PremiumCalculator.aspx, the premium of an insurance product for the chosen sum, family size and age.
public class Part482Tests
{
    [Fact]
    public void ChosenProductSumFamilyAndAgeShowThePremium()
    {
        var product = "Health" + DateTime.Now.Ticks % 1000000;
        Site.Query("INSERT INTO Star_Product_Master VALUES (@p, '500000', '2A', '18-35', '12345'), (@p, '300000', '1A', '36-45', '999')", new SqlParameter("@p", product));
        var site = new Site();
        site.Get("IxneBex/PremiumCalculator.aspx");
        site.PostBack(new() { ["ddlProductList"] = product }, "ddlProductList");
        Assert.Contains("<option value=\"300000\">300000</option>", site.Html);
        site.PostBack(new() { ["ddlProductList"] = product, ["ddlSum_Insured"] = "500000", ["ddlFamily_Size"] = "2A", ["ddlAge_Group"] = "18-35" }, "ddlAge_Group");
        Assert.Contains("value=\"12345\" name=\"txtPremium\"", site.Html);
    }
}
