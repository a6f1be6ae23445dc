using Xunit;

// 450_part: test1.aspx (test1), a page whose load only reads its text box.
public class Part450Tests
{
    [Fact]
    public void ThePageOpensWithItsFields()
    {
        var html = new Site().Get("test1.aspx");
        Assert.Contains("name=\"txt1\"", html);
        Assert.Contains("name=\"Totamt\"", html);
    }
}
