using Xunit;

// 252_part: omniwebhook.aspx, the chat channel's webhook that hands a customer's message to the agent's connection.
public class Part252Tests
{
    [Fact]
    public void APostedMessageIsHandedOn()
    {
        var html = new Site().PostJson("omniwebhook.aspx", "{\"SenderNo\":\"9800011111\",\"msg\":\"hello\",\"ContentType\":\"Text\",\"Connection_Id\":\"c1\"}");
        Assert.Equal("{\"ErrorMessage\":\"success\",\"ErrorCode\":\"200\"}", html);
    }

    [Fact]
    public void OnlyPostIsTaken()
    {
        Assert.Equal("{\"ErrorMessage\":\"only Post method allowed\",\"ErrorCode\":\"201\"}", new Site().Get("omniwebhook.aspx"));
    }
}
