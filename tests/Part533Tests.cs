using System.Data.SqlClient;
using Xunit;

// TrunkStatus.aspx: the trunks' live state, filtered by the link's query (here DID and status).
public class Part533Tests
{
    [Fact]
    public void ListsTheTrunksOfTheDidAndStatus()
    {
        var did = "533" + Random.Shared.Next(1000000, 9999999);
        Site.Query("INSERT INTO Trunk_Status (trunk_no, acd_code, campaign_id, DID_No, caller_id, status, start_time) VALUES ('T533a', '', 1, @d, '9853300001', 'Incoming', GETDATE()), ('T533b', '', 1, @d, '9853300002', 'Idle', GETDATE())",
            new SqlParameter("@d", did));
        try
        {
            var all = new Site().Get("TrunkStatus.aspx?DIDNo=" + did + "&Status=All");
            Assert.Contains("T533a", all);
            Assert.Contains("T533b", all);
            var idle = new Site().Get("TrunkStatus.aspx?DIDNo=" + did + "&Status=Idle");
            Assert.DoesNotContain("T533a", idle);
            Assert.Contains("9853300002", idle);
            Assert.Contains("Currently No Busy Trunk found.", new Site().Get("TrunkStatus.aspx?DIDNo=" + did + "&Status=Dialing"));
        }
        finally { Site.Query("DELETE FROM Trunk_Status WHERE DID_No = @d", new SqlParameter("@d", did)); }
    }
}
