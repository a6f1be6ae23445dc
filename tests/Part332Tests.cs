using Xunit;

// 332_part: duplicateData.aspx (duplicateData), the list of duplicate rows kept in the session, exported to Excel.
public class Part332Tests
{
    [Fact]
    public void ExportsTheGridToExcel()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("duplicateData.aspx");
        Assert.Contains("printExcel", site.Html);
        site.PostBack(new() { ["printExcel.x"] = "2", ["printExcel.y"] = "2" });
        // Mono's Response.End does not always stop the page, which may render after the export: the answer's type tells.
        Assert.Equal("application/vnd.xls", site.ContentType);
    }
}
