using System.Data.SqlClient;
using Xunit;

// 423_part: CallTransfer.aspx/OmniLog, the page method that gives the chat messages (Process_N_Omni) of a call log entry.
public class Part423Tests
{
    [Fact]
    public void GivesTheMessagesOfTheLogEntry()
    {
        int log = Random.Shared.Next(100000000, 999999999);
        Site.Query("INSERT INTO Process_1_Omni (LogId, ChatType, Msg, SendBy) VALUES (@l, 'WHATSAPP', 'hello', 'customer'), (@l, 'WHATSAPP', 'how can I help', 'agent1')", new SqlParameter("@l", log));
        var site = new Site();

        var messages = site.PostJson("CallTransfer.aspx/OmniLog", "{\"LogId\":\"" + log + "\",\"PId\":\"1\"}");
        Assert.Contains("\\\"msg\\\":\\\"hello\\\"", messages);
        Assert.Contains("\\\"msg\\\":\\\"how can I help\\\"", messages);
        Assert.Equal("{\"d\":\"101\"}", site.PostJson("CallTransfer.aspx/OmniLog", "{\"LogId\":\"" + (log + 1) + "\",\"PId\":\"1\"}"));
        Site.Query("DELETE FROM Process_1_Omni WHERE LogId = @l", new SqlParameter("@l", log));
    }
}
