using System.Data.SqlClient;
using Xunit;

// 246_part: LANROMEX/mgageserviceresponse.aspx, the SMS gateway's delivery report: stored, and set on the record of
// process 190 that the SMS was sent for (SMS_Log.MID), with a log entry.
public class Part246Tests
{
    // Process 190's master and log, with the fields its customer's pages read (ratings, dealer), and SMS_Log's MID.
    internal static void Process190Tables()
    {
        Site.Table("Process_190_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20), SMS_Response varchar(100), Dealer_Code varchar(20), ServiceExperience varchar(5), PerformanceSA2 varchar(5),"
            + " Promise_Delievery_Time varchar(5), Cleanliness varchar(5), Service_Process varchar(5), Dealer_Facility varchar(5), Quality_Of_Service varchar(5), JDP_Time_Promise varchar(5), FRFT varchar(5)");
        Site.Table("Process_190_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime, End_Time datetime, CallType varchar(20), CallStatus varchar(50), Agent_Name varchar(50)");
        Site.Query("IF COL_LENGTH('SMS_Log', 'MID') IS NULL ALTER TABLE SMS_Log ADD MID int");
    }

    [Fact]
    public void AReportIsStoredAndSetOnTheRecord()
    {
        Process190Tables();
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_190_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO SMS_Log (Log_Date, Phone_No, SMS_Message, MID) VALUES (GETDATE(), @p, 'Rate us', @m)", new SqlParameter("@p", phone), new SqlParameter("@m", id));

        Assert.Equal("OK", new Site().Get("LANROMEX/mgageserviceresponse.aspx?mnumber=91" + phone + "&carrierstatus=DELIVRD&submitdt=2026-01-01"));
        Assert.Equal("DELIVRD", Site.Scalar("SELECT SMS_Response FROM Process_190_Master WHERE Master_Id = @m", new SqlParameter("@m", id)));
        Assert.Equal("SMS Feedback", Site.Scalar("SELECT CallStatus FROM Process_190_Log WHERE Master_Id = @m", new SqlParameter("@m", id)));
        Assert.Equal("DELIVRD", Site.Scalar("SELECT Response FROM Mgage_response WHERE Phone_No = @p", new SqlParameter("@p", phone)));
    }
}
