using Xunit;

// 257_part: AgentChat.aspx (as ChatRequestStatus.aspx opens it; class renamed AgentChat), the agent's side of a web chat: its page methods show the
// customer's new messages once, to a signed-in agent only. Agents sign in only past the licence check, which the seed does not pass.
public class Part257Tests
{
    [Fact]
    public void WithoutAnAgentSessionCustomerMessagesAreNotShown()
    {
        int id = new System.Random().Next(100000, 999999);
        Site.Query($"INSERT INTO Chat_Room (Request_Id, Request_Name, Agent_Name, [Message], Message_Time, Message_Mode, rFlag) VALUES ({id}, 'Ravi', '', 'hello <b>', GETDATE(), 'Customer', 0)");
        var site = new Site();
        site.Get("AgentChat.aspx?Request_Id=" + id);
        Assert.Contains($"value=\"{id}\"", site.Html);
        Assert.Equal("{\"d\":\"\"}", site.PostJson("AgentChat.aspx/GetMsg", "{\"Id\":\"" + id + "\"}"));
        Assert.Equal(false, Site.Scalar($"SELECT rFlag FROM Chat_Room WHERE Request_Id = {id}"));
        Assert.Equal("{\"d\":\"\"}", site.PostJson("AgentChat.aspx/GetOnloadMsg", "{\"Id\":\"" + id + "\"}"));
    }
}
