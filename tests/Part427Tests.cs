using Xunit;

// Admin/ACDGraphReport.aspx: the ACD chart and its display options, kept over post-backs. Its data needs Session
// ACDGRaphCondition, set by Admin/ACDGraph.aspx (403_part), not in the build yet.
public class Part427Tests
{
    [Fact]
    public void ChartTakesTheChosenTypeAndSize()
    {
        var site = new Site();
        site.Get("Admin/ACDGraphReport.aspx");
        Assert.Contains("<option selected=\"selected\" value=\"Column\">Column</option>", site.Html);
        site.PostBack(new() { ["ddlChartType"] = "Line", ["rblInclinationAngle"] = "60", ["chartWidth"] = "80", ["chartHeight"] = "320" }, "chartHeight");
        Assert.Matches("id=\"Chart1\"[^>]*height:320px", site.Html);
        Assert.DoesNotMatch("id=\"Chart1\"[^>]*width:80px", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"Line\">Line</option>", site.Html);
    }
}
