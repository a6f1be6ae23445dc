using System.Data.SqlClient;
using Xunit;

// Evladex/AlraLio.aspx: after a call of process 1, posts the call's disposition to the partner's ticket API
// (setting AlraLioTicketUrl) and logs the answer in AlraLio_Log.
[Collection("Outside")]
public class Part102Tests
{
    // A call of process 1's first customer, on process 1's tables made anew with the given fields.
    public static int CallLog(string phone, string status, string master = "")
    {
        int customer = Part011Tests.Process1Tables(master);
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, CallStatus, SAN_SUB_Disposition, Remarks, Crm_unique_ID) VALUES (@m, @p, GETDATE(), @s, 'Hot', 'call back', @u); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@m", customer), new SqlParameter("@p", phone), new SqlParameter("@s", status), new SqlParameter("@u", Guid.NewGuid().ToString("N"))));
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
