using Xunit;

// Admin/Report.aspx: the AMS chart and its display options (chart type, 3D, legend, size, values), kept over
// post-backs. The per-report data needs Session AMSsearchQuery, which no page in the build sets yet.
public class Part086Tests
{
    [Fact]
    public void ChartTakesTheChosenSize()
    {
        var site = new Site();
        site.Get("Admin/Report.aspx");
        Assert.Contains("<option selected=\"selected\" value=\"Column\">Column</option>", site.Html);
        site.PostBack(new() { ["ddlChartType"] = "Pie", ["rblInclinationAngle"] = "30", ["chartWidth"] = "450", ["chartHeight"] = "90" }, "chartWidth");
        Assert.Matches("id=\"Chart1\"[^>]*width:450px", site.Html);
        Assert.DoesNotMatch("id=\"Chart1\"[^>]*height:90px", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"Pie\">Pie</option>", site.Html);
    }
}
