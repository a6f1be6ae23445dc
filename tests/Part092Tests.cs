using System.Data.SqlClient;
using Xunit;

// rendaro.aspx (092_part/src/shuttlapi.aspx.cs): a lead pushed as JSON lands in process 2 and is queued in its
// campaign 1. Needs Process_2_Master, File_2_Master, Campaign_2_Mapping (per-process tables, made here as process
// creation would). The body goes as text/plain: Mono takes a JSON post to an .aspx for a page-method call.
public class Part092Tests
{
    const string Lead = "{\"Phone_No\":\"9876500092\",\"Name\":\"Ravi\",\"Email\":\"ravi@example.com\",\"Primary_Phone\":\"9876500092\",\"Secondary_Phone\":\"\",\"Priority\":\"PRIO\",\"Stage\":\"New\",\"Groups\":\"North\",\"Region\":\"Delhi\",\"Alternatenumber\":\"\",\"Referred_Phone_No\":\"\",\"Referred_Name\":\"\"}";

    static string Post(string json) => new Site().Post("rendaro.aspx", new StringContent(json));

    // Process 2, which jobs' code names by number: its row is kept so that process creation never takes pid 2; its tables
    // are made anew, with the fields of the test's own page (master, log, mapping: column lists as Site.Table takes them).
    internal static void Process2Tables(string master = "", string log = "", string mapping = "")
    {
        KeepPid(2);
        Site.Table("Process_2_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), SAN_DNC int, Name varchar(50), Email varchar(50), Primary_Phone varchar(16), Alternatenumber varchar(16), Priority varchar(5), Stage varchar(50), Groups varchar(50), Region varchar(50), Referred_Phone_No varchar(16), Referred_Name varchar(50)", master);
        Site.Table("Process_2_Log", "Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int, SrNo int, Phone_No varchar(16), Campaign_Id int, Start_Time datetime, End_Time datetime, CallStatus varchar(50), Remarks varchar(100)", log);
        Site.Table("File_2_Master", "File_Id int IDENTITY(1,1) NOT NULL, File_Name varchar(100), Inserted_On datetime, Updated_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_2_Mapping", "SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, Dialed bit, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int, Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(30), Call_Connected bit, Unique_Id varchar(50)", mapping);
    }

    // A process row with this pid (for a fixed-pid job's tables), where missing.
    internal static void KeepPid(int pid)
    {
        if (Site.Scalar("SELECT Pid FROM Process WHERE Pid = @p", new SqlParameter("@p", pid)) == null)
            Site.Query("SET IDENTITY_INSERT Process ON; INSERT INTO Process (Pid, Process_Name) VALUES (@p, @n); SET IDENTITY_INSERT Process OFF",
                new SqlParameter("@p", pid), new SqlParameter("@n", "Process" + pid));
    }

    [Fact]
    public void LeadIsStoredAndQueued()
    {
        Process2Tables();

        Assert.Contains("\"response_code\":\"112\"", Post(Lead.Replace("PRIO", "25")));
        Assert.Contains("\"response_code\":\"200\"", Post(Lead.Replace("PRIO", "3")));

        var row = Site.Query("SELECT Master_Id, Name, Region FROM Process_2_Master WHERE Phone_No = '9876500092'").Rows[0];
        Assert.Equal("Ravi", row["Name"]);
        Assert.Equal("Delhi", row["Region"]);
        Assert.Equal("9876500092", Site.Scalar("SELECT Call_Again_PhoneNo FROM Campaign_2_Mapping WHERE Campaign_Id = 1 AND Customer_Id = @Id", new SqlParameter("@Id", row["Master_Id"])));
        // Email, Stage, Alternatenumber and the referrer may be left out.
        Assert.Contains("\"response_code\":\"200\"", Post("{\"Phone_No\":\"9876500093\",\"Name\":\"Asha\",\"Primary_Phone\":\"9876500093\",\"Priority\":\"3\",\"Groups\":\"North\",\"Region\":\"Delhi\"}"));
    }
}
