using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

// 150_part: Radiate/RadiateGetDetails.aspx, the CRM's look-up of a number's calls in process 1 between two dates:
// each call's disposition with its recording (CDR) as JSON.
public class Part150Tests
{
    [Fact]
    public void ACallIsListedWithItsRecording()
    {
        int logId = Part102Tests.CallLog("9800011111", "Interested", "tuser_reg_id varchar(50)");
        Site.Query("UPDATE Process_1_Log SET campaign_id = 1 WHERE Log_Id = @id; UPDATE Process_1_Master SET tuser_reg_id = 'R77' WHERE Master_Id = (SELECT Master_Id FROM Process_1_Log WHERE Log_Id = @id)", new SqlParameter("@id", logId));
        var crm = Site.Scalar("SELECT Crm_unique_ID FROM Process_1_Log WHERE Log_Id = @id", new SqlParameter("@id", logId));
        Site.Query("INSERT INTO CDR (Start_Time, Phone_No, durn, cCrm_unique_ID, rec_file) VALUES (GETDATE(), '9800011111', 42, @u, 'r1.wav')", new SqlParameter("@u", crm));
        string day = DateTime.Now.ToString("yyyy-MM-dd");

        var calls = JArray.Parse(new Site().Get($"Radiate/RadiateGetDetails.aspx?FromDate={day}&ToDate={day}&PhoneNo=9800011111"));
        var call = calls.Single(c => (string)c["Id"] == logId.ToString());
        Assert.Equal("SUCCESS", (string)call["status"]);
        Assert.Equal("Interested", (string)call["call_disposition"]);
        Assert.Equal("Hot", (string)call["call_Sub_disposition"]);
        Assert.Equal("R77", (string)call["tuser_reg_id"]);
        Assert.Equal("42", ((string)call["recording_duration"]).Split('.')[0]);
        Assert.EndsWith("/" + DateTime.Now.ToString("yyyyMMdd") + "/r1.wav", (string)call["recording_url"]);

        Assert.Equal("ToDate is not a date", (string)JArray.Parse(new Site().Get($"Radiate/RadiateGetDetails.aspx?FromDate={day}&ToDate=31-12&PhoneNo=9800011111"))[0]["status"]);
    }

    [Fact]
    public void ACallIsFoundByTheUsersRegistrationId()
    {
        int logId = Part102Tests.CallLog("9800011112", "Interested", "tuser_reg_id varchar(50)");
        string reg = "U" + logId;
        Site.Query("UPDATE Process_1_Master SET tuser_reg_id = @r WHERE Master_Id = (SELECT Master_Id FROM Process_1_Log WHERE Log_Id = @id); INSERT INTO CDR (Start_Time, Phone_No, durn, cCrm_unique_ID, rec_file) SELECT GETDATE(), '9800011112', 30, Crm_unique_ID, 'u1.wav' FROM Process_1_Log WHERE Log_Id = @id",
            new SqlParameter("@r", reg), new SqlParameter("@id", logId));
        string day = DateTime.Now.ToString("yyyy-MM-dd");

        var calls = JArray.Parse(new Site().Get($"Radiate/RadiateGetDetails.aspx?FromDate={day}&ToDate={day}&UserId={reg}"));
        Assert.Equal("Interested", (string)calls.Single(c => (string)c["Id"] == logId.ToString())["call_disposition"]);
    }
}
