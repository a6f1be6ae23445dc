using Xunit;

// 579_part: Evladex/dordevosmsapi.aspx takes the gateway's call with a phoneNo and answers with an empty page.
public class Part579Tests
{
    [Fact]
    public void AnswersTheGatewaysCall()
    {
        Assert.Equal("", new Site().Get("Evladex/dordevosmsapi.aspx?phoneNo=9812345579").Trim());
    }
}
