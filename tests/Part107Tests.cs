using System.Data.SqlClient;
using Xunit;

// PNSAPI.aspx: after a call of process 1, tells the partner (setting PNSCallEndUrl) how the customer's last call
// ended, from the dialer's CDR row, and logs the call in APIlog.
[Collection("Outside")]
public class Part107Tests
{
    [Fact]
    public void LastCallIsReportedFromItsCdrRow()
    {
        var id = Part102Tests.CallLog("9800033333", "Interested");
        var master = 900000 + id; // a master id that no other test's call row holds
        Site.Query("UPDATE Process_1_Log SET Master_Id = @m WHERE Log_Id = @id", new SqlParameter("@m", master), new SqlParameter("@id", id));
        // The dialer's CDR carries the call's direction.
        if (Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'CDR' AND COLUMN_NAME = 'out_in'") == null)
            Site.Query("ALTER TABLE CDR ADD out_in varchar(3)");
        Site.Query("INSERT INTO CDR (start_time, acd_time, agent_time, end_time, out_in, cCrm_unique_ID) SELECT DATEADD(ss, -75, GETDATE()), GETDATE(), GETDATE(), GETDATE(), 'Out', Crm_unique_ID FROM Process_1_Log WHERE Log_Id = @id", new SqlParameter("@id", id));
        using var partner = new Outside("OK");

        var html = new Site().Get("PNSAPI.aspx?MasterId=" + master);

        Assert.StartsWith("OK", html);
        Assert.Equal($"/Controllers/PNStoBLcallEndAPI.php?status=Answered&crtObjectId={id}&call_duration=75&hangup_det=system", Assert.Single(partner.Requests).Path);
        var log = Site.Query("SELECT Log_id, Responce FROM APIlog WHERE Master_id = @m", new SqlParameter("@m", master.ToString()));
        Assert.Equal(id.ToString(), log.Rows[0]["Log_id"]);
        Assert.Equal("OK", log.Rows[0]["Responce"]);
    }
}
