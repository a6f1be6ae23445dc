using System.Data.SqlClient;
using Xunit;

// 406_part: CallOnIVR.aspx, the calls waiting on the IVR (busy trunks with no ACD code yet), counted by DID.
public class Part406Tests
{
    [Fact]
    public void CountsBusyTrunksWithoutAcdByDid()
    {
        var did = "406" + Random.Shared.Next(1000000, 9999999);
        Site.Query("INSERT INTO Trunk_Status (trunk_no, acd_code, campaign_id, DID_No, status) VALUES ('t1', '', 1, @d, 'RINGING'), ('t2', '', 1, @d, 'CONNECTED'), ('t3', '', 1, @d, 'IDLE')",
            new SqlParameter("@d", did));
        try
        {
            var html = new Site().Get("CallOnIVR.aspx?Process=Process1");
            Assert.Matches("<td>Process1</td><td>" + did + "</td><td>2</td>", html);
            Assert.Contains("<title>\r\n\tProcess1 : Call On IVR\r\n</title>".Replace("\r\n", "\n"), html.Replace("\r\n", "\n"));
        }
        finally { Site.Query("DELETE FROM Trunk_Status WHERE DID_No = @d", new SqlParameter("@d", did)); }
    }
}
