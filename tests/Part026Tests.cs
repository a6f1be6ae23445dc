using Xunit;

// extcrm.aspx: Dial sends the agent's app a push (through the push service) to call the number.
[Collection("Outside")]
public class Part026Tests
{
    [Fact]
    public void DialPushesTheCallToTheAgentsDevice()
    {
        Site.Query("UPDATE Company_Setup SET Auth_Key = 'K26', Sender_Id = 'S26'; UPDATE Admin_Agent_Master SET Device_Id = 'DEVICE26' WHERE Agent_Name = 'agent1'");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = 'agent1') INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES ('agent1', 1)");
        using var push = new Outside("{\"success\":1}");
        var site = new Site();
        site.Get("extcrm.aspx");
        site.PostBack(new() { ["AgentName"] = "agent1", ["Phone_No"] = "9876543210", ["btnDial"] = "Dial" });
        Assert.Contains("<span id=\"lblmsg\">{\"success\":1}</span>", site.Html);
        var sent = Assert.Single(push.Requests);
        Assert.Equal("/fcm/send", sent.Path);
        Assert.Equal("key=K26", sent.Headers["Authorization"]);
        Assert.Contains("\"to\":\"DEVICE26\"", sent.Body);
        Assert.Contains("\"phone\":\"9876543210\"", sent.Body);
        Assert.Contains("\"campaign_Id\":\"1\"", sent.Body);
    }
}
