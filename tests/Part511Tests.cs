using Xunit;

// 511_CallBack: CallTransfer.aspx (CallTransfer), the agent's call page; with no process chosen it says so.
public class Part511Tests
{
    [Fact]
    public void WithoutAProcessTheCallPageSaysSo()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransfer.aspx");
        Assert.Contains("Process Not Found !!", site.Html);
    }
}
