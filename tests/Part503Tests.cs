using Xunit;

// 503_part: Admin/ThresholdMessageBox.aspx shows the msg it is given, as plain text.
public class Part503Tests
{
    [Fact]
    public void ShowsTheMessageEncoded()
    {
        var html = new Site().Get("Admin/ThresholdMessageBox.aspx?msg=" + Uri.EscapeDataString("Queue <b>over</b> 5"));
        Assert.Contains("<strong>Queue &lt;b&gt;over&lt;/b&gt; 5</strong>", html);
    }
}
