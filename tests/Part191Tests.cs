using System.Data.SqlClient;
using Xunit;

// 191_part: gailaftersave.aspx, which posts the saved call of Process 1 (its code names pid 1) to the after-save service.
[Collection("Outside")]
public class Part191Tests
{
    [Fact]
    public void TheNewestLogOfTheCallIsPosted()
    {
        // Process 1's tables (the code names pid 1), with the fields it reads.
        Part011Tests.Process1Tables("Email_id,Ticket_id,Ticket_Status,QueueName,Content,Subject,Category,CustomerName", "Agentid,Agent_PhoneNo");
        var phone = "98" + DateTime.Now.Ticks % 100000000;
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Email_id, Ticket_id, CustomerName) VALUES (@p, 'asha@example.com', 'TK191', 'Asha'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Agentid) VALUES (@m, 'old'); INSERT INTO Process_1_Log (Master_Id, Agentid, Agent_PhoneNo) VALUES (@m, 'agent1', '101')", new SqlParameter("@m", master));

        using var service = new Outside("{\"d\":{\"ResponseCode\":\"101\"}}");
        new Site().Get("gailaftersave.aspx?MasterId=" + master);
        var sent = Assert.Single(service.Requests);
        Assert.Equal("/gail/aftersave", sent.Path);
        Assert.Contains($"\"Phoneno\":\"{phone}\",\"EmailID\":\"asha@example.com\",\"Ticketid\":\"TK191\"", sent.Body);
        Assert.Contains("\"Call_Transfer_Agent_ID\":\"agent1\",\"Call_transfer_to_Agent_PhoneNo\":\"101\"", sent.Body);
    }
}
