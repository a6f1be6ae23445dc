using Xunit;

// 424_part: cp/PreviewReport1.aspx, the date-wise dialer performance preview of the search left in the session. No
// search screen in the build hands it that report ("Datewise Performance Report"); without a search it says so.
public class Part424Tests
{
    [Fact]
    public void WithoutASearchThereIsNoRecord()
    {
        var html = Part043Tests.SignedInAdmin().Get("cp/PreviewReport1.aspx?recordPerPageQ=0");
        Assert.Contains("id=\"lblMessage\">No record found<", html);
    }
}
