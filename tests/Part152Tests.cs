using Xunit;

// 152_part: Radiate/AuthIdApi.aspx writes the id that Sp_GetAuthId hands out.
public class Part152Tests
{
    [Fact]
    public void EachCallGetsANewAuthId()
    {
        string first = new Site().Get("Radiate/AuthIdApi.aspx"), second = new Site().Get("Radiate/AuthIdApi.aspx");
        Assert.True(Guid.TryParse(first.Trim(), out _), first);
        Assert.NotEqual(first, second);
    }
}
