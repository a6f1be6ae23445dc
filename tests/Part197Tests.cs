using System.Data.SqlClient;
using Xunit;

// 197_part: windshield.aspx, the windshield API: a lead by `mobile` (with name, phone, email, category, city, area as
// process 12's fields) lands in process 12 and is queued in campaign Test, in the day's file (SrNo, call-back at CallBackDateTime).
public class Part197Tests
{
    [Fact]
    public void InsertsTheLeadAndQueuesItsCallBack()
    {
        Part092Tests.KeepPid(12);
        // Process 12's tables, made anew as process creation makes them.
        Site.Table("Process_12_Log", "Master_Id int, Start_Time datetime");
        Site.Table("Process_12_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), SAN_DNC int, LEAD_COUNT int, Customer_Name varchar(50), Alternate_number varchar(16), Email_id varchar(50), Source varchar(50), city varchar(50), Current_location varchar(50), Branch_Id int");
        Site.Table("File_12_Master", "File_Id int IDENTITY(1,1) NOT NULL, File_Name varchar(100), Inserted_On datetime, Updated_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_12_Mapping", "SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, Dialed bit, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int, Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(30), Call_Connected bit, Unique_Id varchar(50)");
        if (Site.Scalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = 'Test'") == null)
            Site.Query("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('Test', 12, 1)");
        var phone = "97" + Random.Shared.Next(10000000, 99999999);

        var site = new Site();
        Assert.Equal("Success", site.Get($"windshield.aspx?mobile=91{phone}&name=Asha&email=asha@example.com&city=Pune&area=Baner&SANFileName=WS197&SetCallBack=1&CallBackDateTime=12-24-2026%2009:15&CallAgainType=Windshield"));
        Assert.Equal("Success", site.Get($"windshield.aspx?mobile={phone}&name=Asha%20R&SANFileName=WS197"));
        var row = Site.Query("SELECT M.Customer_Name, M.Email_id, M.city, M.Current_location, M.LEAD_COUNT, M.SAN_FileName, F.File_Name, C.Call_Again_Type FROM Process_12_Master M JOIN Campaign_12_Mapping C ON C.Customer_Id = M.Master_Id JOIN File_12_Master F ON F.File_Id = C.File_Id WHERE M.Phone_No = @p", new SqlParameter("@p", phone)).Rows;
        Assert.Single(row);
        Assert.Equal($"Asha R|asha@example.com|Pune|Baner|2|WS197|EITest{DateTime.Now:yyyyddMM}.ei|Windshield", string.Join("|", row[0].ItemArray));
        Assert.Equal("Invalid mobile No.", site.Get("windshield.aspx?mobile=97x"));
    }
}
