using System.Data.SqlClient;
using Xunit;

// leadsquad.aspx: sends a call's lead fields and notes (process 1, as the page names it) to the CRM and logs each reply.
[Collection("Outside")]
public class Part182Tests
{
    static void LeadColumns()
    {
        Part011Tests.Process1Tables();
        foreach (var (table, column) in new[] { ("Process_1_Master", "Lead_Id"), ("Process_1_Master", "Name"), ("Process_1_Master", "City"), ("Process_1_Master", "Modal_Name"),
            ("Process_1_Master", "Manufacture"), ("Process_1_Master", "Source"), ("Process_1_Master", "OwnerId"), ("Process_1_Log", "Followup_Date"),
            ("Process_1_Log", "CallStatus"), ("Process_1_Log", "SAN_Sub_Disposition"), ("Process_1_Log", "Notes") })
            if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + table + "' AND COLUMN_NAME = '" + column + "'").Rows.Count == 0)
                Site.Query("ALTER TABLE " + table + " ADD " + column + (column == "Followup_Date" ? " datetime" : " varchar(100)"));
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
    public void UnknownLogIsLoggedWithoutCall()
    {
        LeadColumns();
        var logged = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Gaddizo_LeadSquadLog WHERE LogId = 987654"));
        var html = new Site().Get("leadsquad.aspx?LogId=987654");
        Assert.Contains("LeadUpdate: No record found Log_Id:987654", html);
        Assert.Equal(logged + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Gaddizo_LeadSquadLog WHERE LogId = 987654")));
    }
}
