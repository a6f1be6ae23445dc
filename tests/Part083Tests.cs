using System.Data.SqlClient;
using Xunit;

// Lorsanex/lorsanexapi.aspx: posts a call's disposition (process 1's master and log row) to the insurer's lead
// system (LorsanexApiUrl, here Outside) and logs request and reply in Zentatro_APILog.
[Collection("Outside")]
public class Part083Tests
{
    [Fact]
    public void PostsTheDispositionAndLogsTheReply()
    {
        Part011Tests.Process1Tables("leadId,Phon_No,Email_ID,Address_1,state,city,Policy_Name,Plan_Type,language,circle,pincode,members," +
            "noOfChildren,age,Sum_Insured,Net_Premium,isWorkable,nonworkableReason,competitionFlag,competitorCompany,parentLeadId,isDuplicate");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, leadId, Phon_No, Customer_Name) VALUES ('9808300083', 'L083', '9808300083', 'Meera'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, Agent_Name) VALUES (@m, GETDATE(), 'Interested', 'agent1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));

        using (var insurer = new Outside("{\"status\":\"success\"}"))
        {
            new Site().Get("Lorsanex/lorsanexapi.aspx?LogId=" + log);
            var sent = insurer.Requests.Single();
            Assert.Equal("POST", sent.Method);
            Assert.Contains("\"leadId\":\"L083\"", sent.Body);
            Assert.Contains("\"CallStatus\":\"Interested\"", sent.Body);
        }
        var row = Site.Query("SELECT Request, Response FROM Zentatro_APILog WHERE LogId = @l", new SqlParameter("@l", log)).Rows[0];
        Assert.Contains("\"agentname\":\"agent1\"", row["Request"].ToString());
        Assert.Equal("{\"status\":\"success\"}", row["Response"].ToString());
    }
}
