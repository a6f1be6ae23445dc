using System.Data.SqlClient;
using Xunit;

// JalraBex/downloadrecording.aspx: asks the recording service (setting JalraBexRecordingUrl) for a customer's
// recordings (process 3); with a file name, stores it and frees the customer for redialling, else marks the
// customer "File not download" with a log row.
[Collection("Outside")]
public class Part385Tests
{
    static int Customer()
    {
        Site.Table("Process_3_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), TTS_REC_URL varchar(300), TTS_SEC_REC_URL varchar(300), LEAP_AUTH_ID varchar(50), Rec_file varchar(100), sec_Rec_file varchar(100)");
        Site.Table("Process_3_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Phone_No varchar(16), Start_Time datetime, End_Time datetime, HangupCause_Code varchar(10), CallStatus varchar(50)");
        Site.Table("Campaign_3_Mapping", "Customer_Id int, Dialed int, Disposition varchar(50)");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_3_Master (Phone_No, TTS_REC_URL, LEAP_AUTH_ID) VALUES (@p, 'http://rec.example/get.php?sessionID=S1&rec_file_name=a.wav', 'AUTH1'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@p", "98" + Random.Shared.Next(10000000, 99999999)))); // a process's phone numbers are its key
        Site.Query("INSERT INTO Campaign_3_Mapping (Customer_Id, Dialed) VALUES (@id, 1)", new SqlParameter("@id", id));
        return id;
    }

    [Fact]
    public void RecordingNameIsStoredAndTheCustomerFreed()
    {
        var id = Customer();
        using var service = new Outside("{\"success\":\"true\",\"file_name\":\"a_1.wav\"}");

        Assert.StartsWith("success", new Site().Get("JalraBex/downloadrecording.aspx?MasterId=" + id));

        Assert.Equal("{\"url\":\"http://rec.example/get.php\",\"sessionID\":\"S1\",\"rec_file_name\":\"a.wav\",\"leap_Auth_Id\":\"AUTH1\"}", Assert.Single(service.Requests).Body);
        Assert.Equal("a_1.wav", Site.Scalar("SELECT Rec_file FROM Process_3_Master WHERE Master_Id = @id", new SqlParameter("@id", id)));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT Dialed FROM Campaign_3_Mapping WHERE Customer_Id = @id", new SqlParameter("@id", id))));
    }

    [Fact]
    public void WithoutAFileNameTheCustomerIsMarked()
    {
        var id = Customer();
        using var service = new Outside("{\"success\":\"false\",\"file_name\":\"\"}");

        new Site().Get("JalraBex/downloadrecording.aspx?MasterId=" + id);

        Assert.Equal("File not download", Site.Scalar("SELECT Disposition FROM Campaign_3_Mapping WHERE Customer_Id = @id", new SqlParameter("@id", id)));
        Assert.Equal("210", Convert.ToString(Site.Scalar("SELECT HangupCause_Code FROM Process_3_Log WHERE Master_Id = @id", new SqlParameter("@id", id))));
    }

    [Fact]
    public void AReplyWithoutAFileNameMarksTheCustomer()
    {
        var id = Customer();
        using var service = new Outside("{\"success\":\"false\",\"message\":\"file not found\"}");

        new Site().Get("JalraBex/downloadrecording.aspx?MasterId=" + id);

        Assert.Equal("File not download", Site.Scalar("SELECT Disposition FROM Campaign_3_Mapping WHERE Customer_Id = @id", new SqlParameter("@id", id)));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT Dialed FROM Campaign_3_Mapping WHERE Customer_Id = @id", new SqlParameter("@id", id))));
    }
}
