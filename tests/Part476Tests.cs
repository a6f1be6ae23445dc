using Xunit;

// CallerForm.aspx: the complaint/feedback form of a customer record; opened without a record it says so.
// (Its lists come from the dealer system's linked server and it needs an agent's session: not reachable here.)
public class Part476Tests
{
    [Fact]
    public void WithoutARecordSaysSo()
    {
        var html = new Site().Get("CallerForm.aspx");
        Assert.Contains("<span id=\"lblError\">Master_Id not found</span>", html);
    }
}
