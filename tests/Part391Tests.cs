using System.Data.SqlClient;
using Xunit;

// 391_part: what its copy of CallTransfer adds, moved into the built class (391_part/src/CallTransfer.OmniLogAndEvvatra.aspx.cs): the
// OmniLog page method gives a call's chat/social messages from the process's Omni table ("101" when there are none,
// "401" when the process has no such table). Its Evvatra calls on break run behind the agent sign-in.
public class Part391Tests
{
    [Fact]
    public void GivesTheMessagesOfTheCall()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P391_" + Random.Shared.Next(100000, 999999))));
        Site.Query($"CREATE TABLE Process_{pid}_Omni (id int IDENTITY(1,1) NOT NULL, masterid int, logid int, ChatType varchar(50), msg nvarchar(550), SendBy varchar(80), Log_Date datetime DEFAULT GETDATE())");
        Site.Query($"INSERT INTO Process_{pid}_Omni (masterid, logid, ChatType, msg, SendBy) VALUES (1, 71, 'WhatsApp', 'hello', 'Customer'); INSERT INTO Process_{pid}_Omni (masterid, logid, ChatType, msg, SendBy) VALUES (1, 71, 'WhatsApp', 'how can I help', 'agent1'); INSERT INTO Process_{pid}_Omni (masterid, logid, ChatType, msg, SendBy) VALUES (1, 72, 'Chat', 'other call', 'Customer')");
        var site = new Site();
        var json = site.PostJson("CallTransfer.aspx/OmniLog", "{\"LogId\":\"71\",\"PId\":\"" + pid + "\"}");
        Assert.Matches("hello.*how can I help", json);
        Assert.DoesNotContain("other call", json);
        Assert.Equal("{\"d\":\"101\"}", site.PostJson("CallTransfer.aspx/OmniLog", "{\"LogId\":\"99\",\"PId\":\"" + pid + "\"}"));
        Assert.Equal("{\"d\":\"401\"}", site.PostJson("CallTransfer.aspx/OmniLog", "{\"LogId\":\"71\",\"PId\":\"" + (pid + 100000) + "\"}"));
    }
}
