using System.Data.SqlClient;
using Xunit;

// 222_part: EMI_CalculatorNew.aspx (its emi_calculatornew.aspx.cs, built as its own page, where EncashFlexi.aspx
// opens it; class renamed EMI_CalculatorNew): the flexi/encash EMI calculator offers IRRNEW's rates and asks for
// the amount, the rate and the tenure before it runs sp_EMI_Calculator_new1.
public class Part222Tests
{
    [Fact]
    public void OffersTheRatesAndChecksTheInput()
    {
        var rate = Random.Shared.Next(100, 9999) / 100m;
        Site.Query("INSERT INTO IRRNEW (rate) VALUES (@r)", new SqlParameter("@r", rate));
        try
        {
            var site = new Site();
            Assert.Contains($"<option value=\"{rate:0.00}\">{rate:0.00}</option>", site.Get("EMI_CalculatorNew.aspx"));
            var form = site.Html;
            foreach (var (amount, chosen, message) in new[] { ("", "--Select--", "Kindly Fill The Amount"), ("50000", "--Select--", "Kindly Select the Interest"), ("50000", rate.ToString("0.00"), "Kindly Select the Tenure Month") })
            {
                site.Html = form;
                site.PostBack(new() { ["txtamount"] = amount, ["DDinterest"] = chosen, ["DDTenure"] = "" }, "Find_EmiSearch");
                Assert.Contains($"<span id=\"Errorlbl\">{message}</span>", site.Html);
            }
        }
        finally { Site.Query("DELETE FROM IRRNEW WHERE rate = @r", new SqlParameter("@r", rate)); }
    }
}
