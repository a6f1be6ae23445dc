using System.Data.SqlClient;
using Xunit;

// 229_part: Evladex/ValtaNoCreateLead.aspx, the IVR's answer for a number's latest call in process 20: "1" books the
// meeting as a lead in the lead system (ValtaNoLeadUrl, here Outside); any other answer sets a callback in an hour.
[Collection("Outside")]
public class Part229Tests
{
    // Process 20 (named by number in 229's and 245's code): its row, and the tables both parts' jobs use made anew.
    internal static void Process20Tables()
    {
        Part092Tests.KeepPid(20);
        Site.Table("Process_20_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20), Outcome varchar(50), LeadId varchar(50), Outcome_From_VYMO varchar(50), Failure_Reason varchar(50), ADM_Name varchar(50), ADM_Phone varchar(20), ADM_Code varchar(20)");
        Site.Table("Process_20_Log", @"Log_Id int IDENTITY(1,1) PRIMARY KEY, SrNo int, Phone_No varchar(16), Start_Time datetime, Meeting_Date_Time datetime,
            Customer_Name varchar(50), Alternate_No varchar(16), Agent_Type_log varchar(50), Agent_Potential_log varchar(50), Email varchar(80), PAN_Number varchar(20),
            Address_1 varchar(100), Address_2 varchar(100), City_Log varchar(50), State_Log varchar(50), Pincode_log varchar(10), Branch_code varchar(20), channel varchar(20),
            meeting_type varchar(20), IVR_Response varchar(10), IVR_Disposition varchar(30)");
        Site.Table("Campaign_20_Mapping", "SrNo int IDENTITY(1,1) PRIMARY KEY, Customer_Id int, Dialed bit, Call_Again_Time datetime, Call_Again_Type varchar(30)");
    }

    static (int Log, int SrNo) Call(string phone)
    {
        Process20Tables();
        var srNo = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_20_Mapping (Dialed) VALUES (1); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_20_Log (SrNo, Phone_No, Start_Time, Meeting_Date_Time, Customer_Name, City_Log) VALUES (@s, @p, GETDATE(), '2026-03-04 15:30', 'Anil', 'Pune'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@s", srNo), new SqlParameter("@p", phone)));
        return (log, srNo);
    }

    static string Phone() => "98" + Random.Shared.Next(10000000, 99999999);

    [Fact]
    public void AnswerOneCreatesTheLead()
    {
        var phone = Phone();
        var (log, _) = Call(phone);
        using (var lms = new Outside("{\"result\":\"created\"}"))
        {
            Assert.Equal("{\"result\":\"created\"}", new Site().Get($"Evladex/ValtaNoCreateLead.aspx?PhoneNo={phone}&IVRResponse=1"));
            var sent = lms.Requests.Single();
            Assert.StartsWith("/push/create-lead?client_id=", sent.Path);
            Assert.Contains("{\"code\":\"name\",\"value\":\"Anil\"}", sent.Body);
            Assert.Contains("{\"code\":\"meeting\",\"value\":{\"date\":\"2026-03-04\",\"time\":\"15:30:00:000\",\"duration_in_mins\":\"30\",\"timezone\":\"+05:30\"}}", sent.Body);
        }
        Assert.Equal("Shedluled", Site.Scalar("SELECT IVR_Disposition FROM Process_20_Log WHERE Log_Id = @l", new SqlParameter("@l", log)));
        Assert.Equal("{\"result\":\"created\"}", Site.Scalar("SELECT Response FROM ValtaNo_log WHERE PhoneNo = @p", new SqlParameter("@p", phone)));
    }

    [Fact]
    public void AnotherAnswerSetsACallback()
    {
        var phone = Phone();
        var (log, srNo) = Call(phone);
        new Site().Get($"Evladex/ValtaNoCreateLead.aspx?PhoneNo={phone}&IVRResponse=2");
        Assert.Equal("Callback", Site.Scalar("SELECT IVR_Disposition FROM Process_20_Log WHERE Log_Id = @l", new SqlParameter("@l", log)));
        var row = Site.Query("SELECT Dialed, Call_Again_Type, Call_Again_Time FROM Campaign_20_Mapping WHERE SrNo = @s", new SqlParameter("@s", srNo)).Rows[0];
        Assert.False((bool)row["Dialed"]);
        Assert.Equal("IVR Response Callback", row["Call_Again_Type"]);
        Assert.True((DateTime)row["Call_Again_Time"] > DateTime.Now.AddMinutes(50));
    }
}
