using System.Data.SqlClient;
using Xunit;

// 412_part: PRIDALINAfterSave.aspx hands a lead whose last call ended "Windshield Experts" (process 22, as the code
// names it) to the partner's lead URL and logs the hand-over in InsertURL.
[Collection("Outside")]
public class Part412Tests
{
    [Fact]
    public void HandsTheLeadOverAndLogsIt()
    {
        Site.Table("Process_22_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Name_Of_Caller varchar(50), Vehicle_Registration_Number_MCL varchar(20)");
        Site.Table("Process_22_Log", "Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int, CallStatus varchar(50), Start_Time datetime");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_22_Master (Phone_No, Name_Of_Caller, Vehicle_Registration_Number_MCL) VALUES ('9800041200', 'Ravi', 'MH12AB1234'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_22_Log (Master_Id, CallStatus, Start_Time) VALUES (@m, 'Windshield Experts', GETDATE())", new SqlParameter("@m", master));
        using var api = new Outside("OK");
        Assert.Contains("Registration_number=MH12AB1234", new Site().Get($"PRIDALINAfterSave.aspx?MasterId={master}"));
        var sent = api.Requests.Single();
        Assert.Contains("PhoneNo=9800041200&Customer_name=Ravi&Registration_number=MH12AB1234", sent.Path);
        var row = Site.Query("SELECT URL_HIT_STATUS, error_msg, CustMbNo FROM InsertURL WHERE Master_ID = @m", new SqlParameter("@m", master.ToString())).Rows[0];
        Assert.Equal(true, row[0]);
        Assert.Equal("OK", row[1]);
        Assert.Equal("9800041200", row[2]);
    }

    [Fact]
    public void RejectsAMasterIdThatIsNoNumber()
    {
        Assert.StartsWith("Invalid Master Id !!", new Site().Get("PRIDALINAfterSave.aspx?MasterId=1x"));
    }
}
