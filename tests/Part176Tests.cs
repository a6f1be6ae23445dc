using Xunit;

// 176_part: FullEmail.aspx, one mail of Email_Conversation_Master shown in full.
public class Part176Tests
{
    [Fact]
    public void ShowsTheWholeMailAndNothingForAnIdThatIsNoNumber()
    {
        var id = Site.Scalar("INSERT INTO Email_Conversation_Master (Conversation_Date, Account_Id, [From], [To], [Subject], Conversation) VALUES (GETDATE(), 0, 'ravi176@example.com', 'desk@example.com', 'Invoice <176>', '<p>Please send invoice 176.</p>'); SELECT SCOPE_IDENTITY()");
        var html = new Site().Get("FullEmail.aspx?ID=" + id);
        Assert.Contains("<span id=\"lblFromEMail\">ravi176@example.com</span>", html);
        Assert.Contains("Invoice &lt;176&gt;", html);
        Assert.Contains("<p>Please send invoice 176.</p>", html);
        Assert.Contains("<span id=\"lblSrNo\"></span>", new Site().Get("FullEmail.aspx?ID=176x"));
    }
}
