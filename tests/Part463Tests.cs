using System.Data.SqlClient;
using Xunit;

// 463_part: Calltransfer1.aspx/RedialImNo, the page method of 329's call page that redials a call the agent ended short
// (its CDR row: durn up to .15, Reason 'agent'). With no number given it dials the real number behind the session's masked
// one, which the callback service (setting JalrabexActualNumberUrl) gives (GetCallBackNoFromJalrabex, each look-up logged in
// IM_GetActulaNo_Api_Log).
[Collection("Outside")]
public class Part463Tests
{
    [Fact]
    public void RedialsAShortAgentEndedCallOnTheRealNumberBehindTheMaskedOne()
    {
        var ext = "463" + Random.Shared.Next(1000, 9999);
        var crm = "CRM" + ext;
        Site.Query("DELETE FROM IM_GetActulaNo_Api_Log WHERE PhoneNo = '9812345678'; INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES (@e, 1); INSERT INTO CDR (start_time, durn, Reason, cCrm_unique_ID) VALUES (GETDATE(), 0.10, 'agent', @c)",
            new SqlParameter("@e", ext), new SqlParameter("@c", crm));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Calltransfer1.aspx?Caller_Id=0187654321"); // the call's masked number, 9812345678, kept in the session
        string Redial(string crmId) => site.PostJson("Calltransfer1.aspx/RedialImNo", "{\"sExtentionNo\":\"" + ext + "\",\"PhoneNo\":\"\",\"AgentName\":\"agent1\",\"Pid\":\"1\",\"CampaignId\":\"1\",\"CRMUID\":\"" + crmId + "\"}");
        string found, unknown, longCall;
        using (var service = new Outside("{\"CODE\":\"200\",\"ACTUAL_NUMBER\":\"9800046301\"}"))
        {
            found = Redial(crm);
            longCall = Redial(crm + "X");
            Assert.Equal("/webservice/getActualNumber.php", service.Requests[0].Path);
            Assert.Contains("\"MobileNo\":\"9812345678\"", service.Requests[0].Body);
        }
        using (new Outside("{\"CODE\":\"404\"}"))
            unknown = Redial(crm);
        var state = Site.Query("SELECT CRM_State, Called_No FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        var log = Site.Query("SELECT Resp FROM IM_GetActulaNo_Api_Log WHERE PhoneNo = '9812345678' ORDER BY Id");
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM AMS_Log WHERE Extention_No = @e; DELETE FROM CDR WHERE cCrm_unique_ID = @c; DELETE FROM IM_GetActulaNo_Api_Log WHERE PhoneNo = '9812345678'",
            new SqlParameter("@e", ext), new SqlParameter("@c", crm));

        Assert.Equal("{\"d\":\"success\"}", found);
        Assert.Equal("Manual", state.Rows[0]["CRM_State"]);
        Assert.Equal("9800046301", state.Rows[0]["Called_No"]);
        Assert.Equal("{\"d\":\"OOR\"}", longCall);
        Assert.Equal("{\"d\":\"PNF\"}", unknown);
        Assert.Equal(3, log.Rows.Count);
        Assert.Equal("{\"CODE\":\"404\"}", log.Rows[2]["Resp"]);
    }
}
