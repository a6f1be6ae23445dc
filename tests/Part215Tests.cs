using Xunit;

// 215_part: cp/DispositionDetails.aspx, the campaign monitor's pop-up chart of dispositions.
public class Part215Tests
{
    [Fact]
    public void WithoutACampaignInTheSessionThePopUpCloses()
    {
        Assert.Contains("this.close();", new Site().Get("cp/DispositionDetails.aspx?ProcessId=1"));
    }
}
