using Xunit;

// 213_part: Chat/Chat.aspx, the customer's side of a web chat, where Chat/Default.aspx sends the customer with the
// request in the session: the customer's messages are stored, the agent's new ones come once, and on opening the
// page (GetMsgOnLoad) the whole conversation shows, the customer's first message and own lines as "Me".
public class Part213Tests
{
    [Fact]
    public void CustomerChatsWithTheAgent()
    {
        var name = "C" + Guid.NewGuid().ToString("N")[..10];
        var site = new Site();
        site.Get("Chat/Default.aspx");
        site.PostBack(new() { ["Request_Name"] = name, ["Request_Email_Id"] = "c@x.in", ["Request_Message"] = "card blocked", ["btnSend"] = "Send" });
        var id = System.Text.RegularExpressions.Regex.Match(site.Html, "id=\"lblId\" name=\"lblId\" value=\"(\\d+)\"").Groups[1].Value;
        Assert.NotEqual("", id);
        site.PostJson("Chat/Chat.aspx/writeMsg", "{\"Msg\":\"error 51\",\"Id\":\"" + id + "\"}");
        Assert.Equal(name + "|Customer", string.Join("|", Site.Query($"SELECT Request_Name, Message_Mode FROM Chat_Room WHERE Request_Id = {id} AND [Message] = 'error 51'").Rows[0].ItemArray));
        Site.Query($"INSERT INTO Chat_Room (Request_Id, Request_Name, Agent_Name, [Message], Message_Time, Message_Mode, rFlag) VALUES ({id}, '', 'Ravi', 'please wait', GETDATE(), 'Agent', 0)");

        Assert.Contains("Ravi : \\u003c/b\\u003e", site.PostJson("Chat/Chat.aspx/GetMsg", "{\"Id\":\"" + id + "\"}"));
        Assert.Equal("{\"d\":\"\"}", site.PostJson("Chat/Chat.aspx/GetMsg", "{\"Id\":\"" + id + "\"}"));
        var all = site.PostJson("Chat/Chat.aspx/GetMsgOnLoad", "{\"Id\":\"" + id + "\"}");
        Assert.Matches("Me : .*card blocked.*Me .*error 51.*bubblewhite.*Ravi .*please wait", all);
    }
}
