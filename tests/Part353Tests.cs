using System.Data.SqlClient;
using Xunit;

// 353_part: TortaTro/NextINCAfterSave.aspx, which posts the call named in its query string as JSON to the call-log
// service (NextINCCallLogUrl, here Outside) and logs what it sent and got in NextINC_API_LOG.
[Collection("Outside")]
public class Part353Tests
{
    [Fact]
    public void PostsTheCallAndLogsTheReply()
    {
        var logId = "353" + Guid.NewGuid().ToString("N")[..6];
        string page;
        using (var service = new Outside("{\"status\":\"saved\"}"))
        {
            page = new Site().Get("TortaTro/NextINCAfterSave.aspx?sr_id=SR1&unique_id=U1&ServiceType=Repair&Process_Name=P&Campaign_Name=C&SkillType=S&agent_name=agent1"
                + "&Ext_No=101&CalledNo=9800035300&CalledType=OUT&Connected=1&did_no=0&Duration=42&Rec_file=r.wav&DisconnectedBy=Agent&Log_Id=" + logId + "&PId=1");
            var sent = service.Requests.Single();
            Assert.Equal("/Call_log/api/Home/AddDetails", sent.Path);
            Assert.Contains("\"CalledNo\":\"9800035300\"", sent.Body);
        }
        Assert.Contains("{\"status\":\"saved\"}", page);
        var row = Site.Query("SELECT Json_Data, APIResponse, PID FROM NextINC_API_LOG WHERE Log_Id = @l", new SqlParameter("@l", logId)).Rows[0];
        Assert.Contains("\"sr_id\":\"SR1\"", row["Json_Data"].ToString());
        Assert.Equal("{\"status\":\"saved\"}", row["APIResponse"].ToString());
        Assert.Equal("1", row["PID"].ToString());
    }
}
