using System.Data.SqlClient;
using Xunit;

// 583_part: TalriTo/LeadPush.aspx takes a lead pushed by the partner (JSON, Basic authorization), saves it in
// process 35 (as the code names it), queues it in campaign 40 and logs the call.
public class Part583Tests
{
    // Process 35's tables as the partner's pages read and write them, made anew.
    internal static void Process35Tables()
    {
        Site.Table("Process_35_Master", @"Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(70), SAN_DNC bit,
                name varchar(100), email varchar(100), alt_mobile_1 varchar(20), alt_email_1 varchar(100), never_call varchar(10), mobile_is_bogus varchar(10), product varchar(50),
                network varchar(50), category varchar(50), source varchar(50), created_on datetime, OS varchar(50), ip_address varchar(50), device varchar(50),
                product_sudo_url varchar(200), sProcess varchar(50), city varchar(50), state varchar(50), preferred_mobile varchar(20), scheduled_time datetime,
                medical_appointment_time datetime, equote_number varchar(50), appointment_centre varchar(100), bought_insurer varchar(100), Agent_Name varchar(50)");
        Site.Table("File_35_Master", "File_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, File_Name varchar(200), Inserted_On datetime, Updated_On datetime, isActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_35_Mapping", @"SrNo int IDENTITY(1,1) NOT NULL PRIMARY KEY, Campaign_Id int, Customer_Id int, Dialed bit, No_Of_Attempts int, Do_Not_Call bit,
                Stop_Calling bit, File_Id int, Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(30), Call_Connected bit, Unique_Id varchar(30)");
        Site.Table("Process_35_Log", "Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int, Start_Time datetime, CallStatus varchar(50), SAN_Sub_Disposition varchar(100)");
    }

    static string Push(string auth, string json) => new Site().Post("TalriTo/LeadPush.aspx", new StringContent(json), auth);

    static string Lead(string phone) => "{\"mobile\":\"" + phone + "\",\"name\":\"D'Souza\",\"email\":\"d@x.in\",\"alt_mobile_1\":\"\",\"alt_email_1\":\"\",\"never_call\":false," +
        "\"mobile_is_bogus\":false,\"product\":\"term\",\"marketing_params\":{\"network\":\"direct\",\"category\":\"c\",\"source\":\"web\"},\"user_agent\":{\"city\":\"Pune\"},\"process\":\"sales\"}";

    [Fact]
    public void SavesAndQueuesThePushedLead()
    {
        Process35Tables();
        var phone = "95" + Random.Shared.Next(10000000, 99999999);
        Assert.Equal("{\"response\":\"SUCCESS\"}", Push("Basic YOUR_AUTH_TOKEN", Lead(phone)));
        var row = Site.Query("SELECT Master_Id, name, city, SAN_FileName FROM Process_35_Master WHERE Phone_No = @p", new SqlParameter("@p", phone)).Rows[0];
        Assert.Equal(new object[] { "D'Souza", "Pune", "External Interface" }, row.ItemArray.Skip(1).ToArray());
        Assert.Equal("External API", Site.Scalar("SELECT Call_Again_Type FROM Campaign_35_Mapping WHERE Campaign_Id = 40 AND Customer_Id = @m", new SqlParameter("@m", row[0])));
        Assert.Equal("SUCCESS", Site.Scalar("SELECT Response FROM TalriTo_Log WHERE Phone_No = @p AND RequestFor = 'Lead Push'", new SqlParameter("@p", phone)));

        // A lead without the optional alternate mobile and e-mail is saved too.
        var other = "95" + Random.Shared.Next(10000000, 99999999);
        Assert.Equal("{\"response\":\"SUCCESS\"}", Push("Basic YOUR_AUTH_TOKEN", Lead(other).Replace("\"alt_mobile_1\":\"\",\"alt_email_1\":\"\",", "")));
        Assert.Equal("D'Souza", Site.Scalar("SELECT name FROM Process_35_Master WHERE Phone_No = @p", new SqlParameter("@p", other)));
    }

    [Fact]
    public void AWrongAuthorizationSavesNothing()
    {
        Process35Tables();
        var phone = "95" + Random.Shared.Next(10000000, 99999999);
        Assert.Equal("{\"response\":\"Authorization header not match\"}", Push("Basic other", Lead(phone)));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Process_35_Master WHERE Phone_No = @p", new SqlParameter("@p", phone))));
    }
}
