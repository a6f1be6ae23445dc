using System.Data.SqlClient;
using Xunit;

// 269_part: emi_calculator.aspx (its emi_calculator.aspx.cs, built as its own page at its file's
// name; class renamed emi_calculator): the EMI calculator offers IRR's rates and asks for
// the amount, the rate and the tenure before it runs sp_EMI_Calculator, then shows the EMI and its monthly breakup.
public class Part269Tests
{
    [Fact]
    public void OffersTheRatesAndChecksTheInput()
    {
        var rate = Random.Shared.Next(100, 9999) / 100m;
        Site.Query("INSERT INTO IRR (rate) VALUES (@r)", new SqlParameter("@r", rate));
        try
        {
            var site = new Site();
            Assert.Contains($"<option value=\"{rate:0.00}\">{rate:0.00}</option>", site.Get("emi_calculator.aspx"));
            var form = site.Html;
            foreach (var (amount, chosen, message) in new[] { ("", "--Select--", "Kindly Fill The Amount"), ("50000", "--Select--", "Kindly Select the Interest"), ("50000", rate.ToString("0.00"), "Kindly Select the Tenure Month") })
            {
                site.Html = form;
                site.PostBack(new() { ["txtamount"] = amount, ["DDinterest"] = chosen, ["DDTenure"] = "" }, "Find_EmiSearch");
                Assert.Contains($"<span id=\"Errorlbl\">{message}</span>", site.Html);
            }
        }
        finally { Site.Query("DELETE FROM IRR WHERE rate = @r", new SqlParameter("@r", rate)); }
    }

    // 120000 at 12% a year over 12 months: the results panel shows the EMI, the simple interest and the monthly breakup down
    // to a closing balance of nought.
    [Fact]
    public void WorksOutTheEmi()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM IRR WHERE rate = 12) INSERT INTO IRR (rate) VALUES (12)");
        var site = new Site();
        site.Get("emi_calculator.aspx");
        site.PostBack(new() { ["txtamount"] = "120000", ["DDinterest"] = "12.00", ["DDTenure"] = "12" }, "Find_EmiSearch");
        Assert.Contains("<span id=\"lblsimInterest\">14400.00</span>", site.Html);
        Assert.Contains("<span id=\"lblemi\">10661.85</span>", site.Html);
        Assert.Contains("<td>12</td><td>10556.29</td><td>10661.85</td><td>105.56</td><td>10556.29</td><td>0.00</td>", site.Html);
    }
}
