using System.Data.SqlClient;
using Xunit;

// leadsquad.aspx: sends a call's lead fields and notes (process 1, as the page names it) to the CRM and logs each reply.
[Collection("Outside")]
public class Part182Tests
{
    static void LeadColumns()
    {
        Part011Tests.Process1Tables("Lead_Id,Name,City,Modal_Name,Manufacture,Source,OwnerId", "Followup_Date datetime,Notes");
    }

    [Fact]
    public void LeadAndNotesAreSentAndLogged()
    {
        LeadColumns();
        var master = Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Lead_Id, Name, City) VALUES ('9811122233', 'L-77', 'Asha', 'Pune'); SELECT SCOPE_IDENTITY()");
        var log = Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, CallStatus, Notes, Followup_Date) VALUES (@m, '9811122233', 'Interested', 'call back', '2026-01-02 10:30:00'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master));
        using var crm = new Outside("{\"Status\":\"Success\"}");
        var html = new Site().Get("leadsquad.aspx?LogId=" + log);
        Assert.Contains("LeadUpdate: {&quot;Status&quot;:&quot;Success&quot;}", html);
        Assert.Contains("Lead.Update?accessKey=YOUR_ACCESS_KEY&secretKey=YOUR_SECRET_KEY&leadId=L-77", crm.Requests[0].Path);
        Assert.Contains("{\"Attribute\":\"Phone\",\"Value\":\"919811122233\"}", crm.Requests[0].Body);
        Assert.Contains("{\"Attribute\":\"mx_Follow_Up_Date\",\"Value\":\"2026-01-02 10:30:00\"}", crm.Requests[0].Body);
        Assert.Contains("\"Note\":\"call back\"", crm.Requests[1].Body);
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Gaddizo_LeadSquadLog WHERE LogId = @l AND Response = '{\"Status\":\"Success\"}'", new SqlParameter("@l", log))));
    }

    [Fact]
    public void AfternoonFollowUpIsSentInTwentyFourHourTime()
    {
        LeadColumns();
        var master = Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Lead_Id, Name, City) VALUES ('9811122244', 'L-78', 'Ravi', 'Pune'); SELECT SCOPE_IDENTITY()");
        var log = Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, CallStatus, Notes, Followup_Date) VALUES (@m, '9811122244', 'Interested', 'call back', '2026-01-02 15:30:00'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master));
        using var crm = new Outside("{\"Status\":\"Success\"}");
        new Site().Get("leadsquad.aspx?LogId=" + log);
        Assert.Contains("{\"Attribute\":\"mx_Follow_Up_Date\",\"Value\":\"2026-01-02 15:30:00\"}", crm.Requests[0].Body);
    }

    [Fact]
    public void UnknownLogIsLoggedWithoutCall()
    {
        LeadColumns();
        var logged = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Gaddizo_LeadSquadLog WHERE LogId = 987654"));
        var html = new Site().Get("leadsquad.aspx?LogId=987654");
        Assert.Contains("LeadUpdate: No record found Log_Id:987654", html);
        Assert.Equal(logged + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Gaddizo_LeadSquadLog WHERE LogId = 987654")));
    }
}
