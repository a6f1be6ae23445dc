using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 240_part: fenterix.aspx (fenterix): posts a call log of process 1 with its lead and recording to the CRM's webhook
// (FenterixWebhookUrl, here the Outside listener) and keeps request and answer in INSTA_LOG.
[Collection("Outside")]
public class Part240Tests
{
    [Fact]
    public void TheCallIsPostedToTheWebhookAndLogged()
    {
        Part011Tests.Process1Tables("Contact_Name,Email_id,Lead_Owner_Agent,Online_Marketing_Source,Other_Marketing_Source,Centre_Location,City_Location," +
            "Product_Interested_in,Number_of_Seats,Scheduled_Visit_Date,Visit_Done,Customer_of_Ask_Price,IO_Quoted_Price,Competitor_we_Lost_the_Client_to,Reason_we_lost_to_Competitor", "DID_No,LastIvrDigits");
        Site.Table("Process_1_SubLog", "Crm_Unique_Id varchar(50), Durn float, rec_file");
        var uid = Guid.NewGuid().ToString("N")[..12];
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Contact_Name, City_Location) VALUES ('9800000240', 'Meera', 'Pune'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, CallStatus, Crm_unique_Id, DID_No, LastIvrDigits) VALUES (@m, '9800000240', GETDATE(), 'Visit Booked', @u, '2240', '31'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master), new SqlParameter("@u", uid)));
        Site.Query("INSERT INTO Process_1_SubLog (Crm_Unique_Id, rec_file) VALUES (@u, '/rec/240.wav')", new SqlParameter("@u", uid));

        using var crm = new Outside("{\"status\":\"success\"}");
        var site = new Site();
        site.Get("fenterix.aspx?LogId=" + log);
        Assert.Equal("{\"status\":\"success\"}", site.Html);
        var sent = JObject.Parse(crm.Requests.Single().Body);
        Assert.Equal(("Meera", "Pune", "/rec/240.wav", "Visit Booked", "2240", "3"), ((string)sent["Contact_Name"], (string)sent["City_Location"], (string)sent["RecordingURL"], (string)sent["Callstatus"], (string)sent["DIDnumber"], (string)sent["IVRResponse"]));
        Assert.Equal(site.Html, Site.Scalar("SELECT Response FROM INSTA_LOG WHERE Log_Id = @l", new SqlParameter("@l", log)));
    }
}
