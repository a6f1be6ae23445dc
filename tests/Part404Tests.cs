using System.Data.SqlClient;
using System.Net;
using Xunit;

// 404_part: Evladex/netcore.aspx: sends a lead of process 2 (its code names pid 2) with its last call's status to the mailing API.
[Collection("Outside")]
public class Part404Tests
{
    [Fact]
    public void SendsTheLeadWithItsLastCallStatusAndLogsTheReply()
    {
        Part092Tests.Process2Tables("LeadId,LeadStatus", "HangupCause_Code,SAN_Sub_Disposition,SUB_Sub_Disposition");
        var lead = "L" + Guid.NewGuid().ToString("N")[..8];
        var mid = Convert.ToInt32(Site.Scalar("INSERT INTO Process_2_Master (Phone_No, LeadId, LeadStatus) VALUES ('9876500404', @l, 'Hot'); SELECT SCOPE_IDENTITY()", new SqlParameter("@l", lead)));
        Site.Query("INSERT INTO Process_2_Log (Master_Id, Start_Time, CallStatus, SAN_Sub_Disposition) VALUES (@m, GETDATE(), 'Interested', 'Demo')", new SqlParameter("@m", mid));

        using var api = new Outside("{\"status\":\"ok\"}");
        Assert.StartsWith("{\"status\":\"ok\"}", new Site().Get("Evladex/netcore.aspx?MasterId=" + mid));
        var sent = WebUtility.UrlDecode(api.Requests.Single().Path);
        Assert.StartsWith("/API/mailing/?type=contact&activity=Add&data=", sent);
        Assert.Contains($"<Unique_id>{lead}</Unique_id>", sent);
        Assert.Contains("<ID>51</ID><Value>Hot</Value></RECORD><RECORD><ID>52</ID><Value>Interested</Value></RECORD><RECORD><ID>53</ID><Value>Demo</Value>", sent);
        Assert.Equal("{\"status\":\"ok\"}", Site.Scalar("SELECT Response FROM OTP_Sales_API_LOG WHERE MasterId = @m", new SqlParameter("@m", mid)));
        Assert.Equal("No data found", new Site().Get("Evladex/netcore.aspx?MasterId=" + (mid + 100000)));
    }
}
