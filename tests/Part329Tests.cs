using Xunit;

// 329_part: Calltransfer.aspx (Calltransfer), the agent's call page; with no process chosen it says so.
public class Part329Tests
{
    [Fact]
    public void WithoutAProcessTheCallPageSaysSo()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Calltransfer.aspx");
        Assert.Contains("Process Not Found !!", site.Html);
    }
}
