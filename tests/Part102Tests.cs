using System.Data.SqlClient;
using Xunit;

// Evladex/AlraLio.aspx: after a call of process 1, posts the call's disposition to the partner's ticket API
// (setting AlraLioTicketUrl) and logs the answer in AlraLio_Log.
[Collection("Outside")]
public class Part102Tests
{
    // Process 1's call log with the columns that the after-call pages read.
    public static int CallLog(string phone, string status)
    {
        Part011Tests.Process1Tables();
        foreach (var c in new[] { "CallStatus varchar(50)", "SAN_SUB_Disposition varchar(50)", "Remarks varchar(200)", "Crm_unique_ID varchar(50)" })
            if (Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_1_Log' AND COLUMN_NAME = @c", new SqlParameter("@c", c.Split(' ')[0])) == null)
                Site.Query("ALTER TABLE Process_1_Log ADD " + c);
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, CallStatus, SAN_SUB_Disposition, Remarks, Crm_unique_ID) VALUES (1, @p, GETDATE(), @s, 'Hot', 'call back', @u); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@p", phone), new SqlParameter("@s", status), new SqlParameter("@u", Guid.NewGuid().ToString("N"))));
    }

    [Fact]
    public void CallIsPostedAndTheAnswerLogged()
    {
        var id = CallLog("9800022222", "Interested");
        using var api = new Outside("{\"Status\":\"Created\"}");

        var html = new Site().Get("Evladex/AlraLio.aspx?Log_Id=" + id);

        Assert.Equal("{\"Status\":\"Created\"}", html);
        var sent = Assert.Single(api.Requests);
        Assert.Equal("/api/Retailer/AddDormantRetailerTicket", sent.Path);
        Assert.Equal("{\"Mobile_Number\":\"9800022222\",\"Disposition\":\"Interested\",\"Sub_Disposition\":\"Hot\",\"Remarks\":\"call back\"}", sent.Body);
        Assert.Equal("{\"Status\":\"Created\"}", Site.Scalar("SELECT Resp FROM AlraLio_Log WHERE Log_Id = @id", new SqlParameter("@id", id)));
    }
}
