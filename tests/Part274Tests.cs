using System.Data.SqlClient;
using Xunit;

// npfloeadpushapi.aspx: pushes a call's lead (process 1's master and log row) to the admissions portal
// (NpfLeadPushUrl, here Outside) and logs request, key masked, and reply in NoPaperForm_log.
[Collection("Outside")]
public class Part274Tests
{
    [Fact]
    public void PushesTheLeadAndLogsTheReply()
    {
        Part011Tests.Process1Tables("source,NAME_OF_STUDENT,EMAIL_ID,state,city,Campus,Course,Specialisation");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, NAME_OF_STUDENT, EMAIL_ID, Course) VALUES ('9808300274', 'Ravi', 'r@x.in', 'MBA'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time) VALUES (@m, GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        string reply;
        using (var portal = new Outside("{\"status\":\"ok274\"}"))
        {
            reply = new Site().Get("npfloeadpushapi.aspx?LogId=" + log);
            var sent = portal.Requests.Single();
            Assert.Contains("\"name\":\"Ravi\"", sent.Body);
            Assert.Contains("\"phone\":\"9808300274\"", sent.Body);
            Assert.Contains("\"dynamic_course\":\"MBA\"", sent.Body);
        }
        Assert.StartsWith("{\"status\":\"ok274\"}", reply);
        var row = Site.Query("SELECT TOP 1 Request, response FROM NoPaperForm_log WHERE response = @r ORDER BY Id DESC", new SqlParameter("@r", "{\"status\":\"ok274\"}")).Rows[0];
        Assert.Contains("\"key\":\"***\"", row["Request"].ToString());
    }
}
