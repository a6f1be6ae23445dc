using Xunit;

// 257_part: AgentChat.aspx (as ChatRequestStatus.aspx opens it; class renamed AgentChat), the agent's side of a web chat: its page methods show the customer's new messages once.
public class Part257Tests
{
    [Fact]
    public void NewCustomerMessagesComeOnceThenAreMarkedShown()
    {
        int id = new System.Random().Next(100000, 999999);
        Site.Query($"INSERT INTO Chat_Room (Request_Id, Request_Name, Agent_Name, [Message], Message_Time, Message_Mode, rFlag) VALUES ({id}, 'Ravi', '', 'hello <b>', GETDATE(), 'Customer', 0)");
        var site = new Site();
        site.Get("AgentChat.aspx?Request_Id=" + id);
        Assert.Contains($"value=\"{id}\"", site.Html);
        string first = site.PostJson("AgentChat.aspx/GetMsg", "{\"Id\":\"" + id + "\"}");
        Assert.Contains("Ravi", first);
        Assert.Contains("hello", first);
        Assert.Equal(true, Site.Scalar($"SELECT rFlag FROM Chat_Room WHERE Request_Id = {id}"));
        Assert.Equal("{\"d\":\"\"}", site.PostJson("AgentChat.aspx/GetMsg", "{\"Id\":\"" + id + "\"}"));
    }
}
