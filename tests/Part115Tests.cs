using Xunit;

// 115_part: call_details_addinfo_api.aspx answers ?querystring= (a query) with its rows as JSON.
public class Part115Tests
{
    [Fact]
    public void AnswersTheQueryAsJsonAndSaysWhatIsMissingOrWrong()
    {
        var site = new Site();
        Assert.Equal("{\"Message\":\"101\" ,\"Error\":\"\",\"Data\":[{\"n\":1150},{\"n\":1151}]}",
            site.Get("call_details_addinfo_api.aspx?querystring=" + Uri.EscapeDataString("SELECT 1150 n UNION ALL SELECT 1151 n ORDER BY n")));
        Assert.Equal("{\"Message\":\"202\" ,\"Error\":\"QueryString is required\",\"Data\":\"[]\"}", site.Get("call_details_addinfo_api.aspx"));
        Assert.StartsWith("{\"Message\":\"404\" ,\"Error\":\"", site.Get("call_details_addinfo_api.aspx?querystring=" + Uri.EscapeDataString("SELECT x FROM No_Table_115")));
    }
}
