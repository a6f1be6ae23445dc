using System.Data.SqlClient;
using Xunit;

// 472_part: ivr_blast_insertrecordttsres.aspx, the IVR blast's lead API: each posted lead (with its TTS recording)
// goes into process 3's campaign 7, its recording download is queued in InsertURL at the lead type's priority
// (setting JalraBexDownloadRecordingUrl), and the answer for each lead is logged in JALRABEX_TTS_LOG.
public class Part472Tests
{
    [Fact]
    public void LeadsAreTakenAndTheirDownloadQueued()
    {
        Site.Table("Process_3_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), SAN_DNC bit,"
            + " LEAP_AUTH_ID varchar(50), GLUSR_USR_ID varchar(50), LEAD_TYPE varchar(20), Rec_file varchar(100), san_unique_id varchar(50), TTS_REC_URL varchar(300), TTS_ID varchar(50),"
            + " OFFER_ID varchar(50), TTS_LANG varchar(20), TTS_SEC_REC_URL varchar(300)");
        Site.Table("File_3_Master", "File_Id int IDENTITY(1,1) PRIMARY KEY, File_Name varchar(200), Inserted_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_3_Mapping", "Customer_Id int, Campaign_Id int, Dialed int, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int,"
            + " Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(30), Call_Connected bit, Unique_Id varchar(30)");
        if (Site.Scalar("SELECT 1 FROM jalrabex_ivr_calling WHERE Lead_Type = '472'") == null)
            Site.Query("INSERT INTO jalrabex_ivr_calling (Lead_Type, Priority) VALUES ('472', 4)");
        string id = "T" + Guid.NewGuid().ToString("N")[..10], bad = id + "b", phone = "98" + Random.Shared.Next(10000000, 99999999);
        string lead(string auth, string mobile) => $"{{\"LEAP_AUTH_ID\":\"{auth}\",\"GLUSR_USR_ID\":\"U1\",\"Primary_Mobile\":\"{mobile}\",\"LEAD_TYPE\":\"472\",\"CALLBACK_DATETIME\":\"\",\"TTS_REC_URL\":\"http://tts.example/a.wav\",\"TTS_ID\":\"7\",\"OFFER_ID\":\"O9\",\"TTS_LANG\":\"hi\"}}";

        var answer = new Site().PostJson("ivr_blast_insertrecordttsres.aspx", "[" + lead(id, "91" + phone) + "," + lead(bad, "98x") + "]");

        Assert.StartsWith("[{\"response\":\"Success\",\"responseType\":\"insert\",\"LEAP_AUTH_ID\":\"" + id + "\"},{\"response\":\"Invalid Phone No.\",\"responseType\":\"Failed\",\"LEAP_AUTH_ID\":\"" + bad + "\"}]", answer);
        var master = Site.Query("SELECT Master_Id, Phone_No, TTS_REC_URL, OFFER_ID, TTS_LANG FROM Process_3_Master WHERE LEAP_AUTH_ID = @i", new SqlParameter("@i", id)).Rows[0];
        Assert.Equal(new object[] { phone, "http://tts.example/a.wav", "O9", "hi" }, master.ItemArray.Skip(1));
        Assert.Equal(7, Convert.ToInt32(Site.Scalar("SELECT Campaign_Id FROM Campaign_3_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", master["Master_Id"]))));
        Assert.Equal(4, Convert.ToInt32(Site.Scalar("SELECT Priority FROM InsertURL WHERE Url = @u", new SqlParameter("@u", "http://127.0.0.1:8080/JalraBex/downloadrecording.aspx?MasterId=" + master["Master_Id"]))));
        Assert.Null(Site.Scalar("SELECT Master_Id FROM Process_3_Master WHERE LEAP_AUTH_ID = @i", new SqlParameter("@i", bad)));
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM JALRABEX_TTS_LOG WHERE LEAP_AUTH_ID IN (@i, @b)", new SqlParameter("@i", id), new SqlParameter("@b", bad))));
    }

    // A lead posted without a callback time is queued with none (NULL), not with an empty one.
    [Fact]
    public void ALeadWithoutACallbackTimeIsQueuedWithNone()
    {
        Site.Table("Process_3_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), SAN_DNC bit,"
            + " LEAP_AUTH_ID varchar(50), GLUSR_USR_ID varchar(50), LEAD_TYPE varchar(20), Rec_file varchar(100), san_unique_id varchar(50), TTS_REC_URL varchar(300), TTS_ID varchar(50),"
            + " OFFER_ID varchar(50), TTS_LANG varchar(20), TTS_SEC_REC_URL varchar(300)");
        Site.Table("File_3_Master", "File_Id int IDENTITY(1,1) PRIMARY KEY, File_Name varchar(200), Inserted_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_3_Mapping", "Customer_Id int, Campaign_Id int, Dialed int, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int,"
            + " Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(30), Call_Connected bit, Unique_Id varchar(30)");
        string id = "T" + Guid.NewGuid().ToString("N")[..10], phone = "98" + Random.Shared.Next(10000000, 99999999);

        var answer = new Site().PostJson("ivr_blast_insertrecordttsres.aspx", $"[{{\"LEAP_AUTH_ID\":\"{id}\",\"GLUSR_USR_ID\":\"U1\",\"Primary_Mobile\":\"{phone}\",\"LEAD_TYPE\":\"472\",\"TTS_REC_URL\":\"http://tts.example/a.wav\",\"TTS_ID\":\"7\",\"OFFER_ID\":\"O9\"}}]");

        Assert.StartsWith("[{\"response\":\"Success\",\"responseType\":\"insert\"", answer);
        var mapping = Site.Query("SELECT Call_Again_Time FROM Campaign_3_Mapping WHERE Customer_Id = (SELECT Master_Id FROM Process_3_Master WHERE LEAP_AUTH_ID = @i)", new SqlParameter("@i", id));
        Assert.Equal(DBNull.Value, mapping.Rows[0][0]);
    }
}
