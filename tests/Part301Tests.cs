using System.Data.SqlClient;
using Xunit;

// 301_part: Evladex/EvladexAftersave.aspx, the after-save hook that adds the contact to the mailing service
// (EvladexMailingUrl, the stand-in on 127.0.0.1:8091) and writes its reply.
[Collection("Outside")]
public class Part301Tests
{
    [Fact]
    public void TheContactIsAddedAtTheMailingService()
    {
        // Process ids start past 1000 here, so the customer's process 12 tables are made as the hook reads them.
        Site.Table("Process_12_Master", "Master_Id int");
        Site.Table("Process_12_Log", "Master_Id int, Start_Time datetime");
        using var mailing = new Outside("{\"result\":\"added\"}");

        var html = new Site().Get("Evladex/EvladexAftersave.aspx?MasterId=1");

        Assert.StartsWith("{\"result\":\"added\"}", html);
        var path = Assert.Single(mailing.Requests).Path;
        Assert.StartsWith("/API/mailing/?type=contact&activity=Add&data=", path);
        Assert.Contains("ListMember", Uri.UnescapeDataString(path));
    }
}
