using Xunit;

// 305_part: LORDELIA/LORDELIAWebPage.aspx, a plain form whose entries the page keeps across post-backs.
public class Part305Tests
{
    [Fact]
    public void KeepsTheEntriesOnPostBack()
    {
        var site = new Site();
        site.Get("LORDELIA/LORDELIAWebPage.aspx");
        var html = site.PostBack(new() { ["TFN"] = "1800305305", ["RadioButtonList1"] = "Yes", ["CheckBox1"] = "on" });
        Assert.Contains("value=\"1800305305\"", html);
        Assert.Matches("value=\"Yes\" checked=\"checked\"|checked=\"checked\" value=\"Yes\"", html);
    }
}
