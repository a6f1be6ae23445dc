using Xunit;

// CareButton_API.aspx: a tractor's push button puts its owner's number in process 125's call-back queue.
public class Part016Tests
{
    static string Push(string query) => new Site().Get("CareButton_API.aspx?" + query);

    [Fact]
    public void PushOfAKnownButtonQueuesItsNumber()
    {
        Site.Table("Process_125_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), IMEI varchar(30), Longitude varchar(30), latitude varchar(30), Running_Hours varchar(30), Push_Date varchar(30), GSM_no varchar(16), Dealer_Phone varchar(16)");
        Site.Table("File_125_Master", "File_Id int IDENTITY(1,1) NOT NULL, File_Name varchar(100), Inserted_On datetime, Updated_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_125_Mapping", "SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, Dialed bit, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int, Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(50), Call_Connected bit, Unique_Id varchar(30)");
        if (Site.Scalar("SELECT GSM_NO FROM CareButtonMapping WHERE IMEI_NO = 'IMEI16'") == null)
            Site.Query("INSERT INTO CareButtonMapping (IMEI_NO, GSM_NO, Tractorsr_no, DealerNo) VALUES ('IMEI16', '9800016016', 'TR16', '9800044444')");
        Assert.Equal("invalid IMEI NO !!!", Push("imei=NOPE&dt=2026-12-13&lat=28.6&lng=77.2&hr=120"));
        Assert.Equal("Push button date Required !!", Push("imei=IMEI16"));
        Assert.Equal("SUCCESS", Push("imei=IMEI16&dt=2026-12-13&lat=28.6&lng=77.2&hr=120"));
        Assert.Equal("120", Site.Scalar("SELECT Running_Hours FROM Process_125_Master WHERE Phone_No = '9800016016'"));
        Assert.Equal("9800016016", Site.Scalar("SELECT Call_Again_PhoneNo FROM Campaign_125_Mapping m JOIN Process_125_Master p ON p.Master_Id = m.Customer_Id WHERE p.IMEI = 'IMEI16'"));
    }
}
