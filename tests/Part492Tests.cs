using System.Data.SqlClient;
using Xunit;

// 492_part: Chat/Default.aspx, where a customer asks for a chat: the request is stored and the chat opens.
public class Part492Tests
{
    [Fact]
    public void StoresTheRequestAndOpensTheChat()
    {
        var name = "C" + Guid.NewGuid().ToString("N")[..10];
        var site = new Site();
        site.Get("Chat/Default.aspx");
        site.PostBack(new() { ["Request_Name"] = name, ["Request_Email_Id"] = "c@x.in", ["Request_Message"] = "need help", ["btnSend"] = "Send" });
        Assert.EndsWith("/Chat/Chat.aspx", site.Address.AbsolutePath);
        Assert.Equal("c@x.in|need help", string.Join("|", Site.Query("SELECT Request_Email_Id, Request_Message FROM Chat_Request WHERE Request_Name = @n", new SqlParameter("@n", name)).Rows[0].ItemArray));
    }

    [Fact]
    public void AnEmptyEmailIsRefused()
    {
        var name = "C" + Guid.NewGuid().ToString("N")[..10];
        var site = new Site();
        site.Get("Chat/Default.aspx");
        site.PostBack(new() { ["Request_Name"] = name, ["Request_Email_Id"] = "", ["Request_Message"] = "x", ["btnSend"] = "Send" });
        Assert.Contains("Email Id required.", site.Html);
        Assert.Null(Site.Scalar("SELECT Request_Id FROM Chat_Request WHERE Request_Name = @n", new SqlParameter("@n", name)));
    }
}
