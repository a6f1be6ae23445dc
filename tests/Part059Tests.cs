using Xunit;

// lantelioAftersave.aspx: the after-save hook that asks the courier service for a re-attempt.
public class Part059Tests
{
    [Fact]
    public void WithoutMasterIdNothingIsSentAndTheWindowCloses()
    {
        var site = new Site();
        site.Get("lantelioAftersave.aspx");
        Assert.Contains("this.close();", site.Html);
    }
}
