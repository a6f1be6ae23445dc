using System.Data.SqlClient;
using Xunit;

// SearchPhoneNo.aspx: finds a phone number in a process's master, campaign mapping and call log.
public class Part011Tests
{
    // Process 1's own tables, made anew (whatever an earlier test left in them) with the columns the process master gives
    // every process and the fields Customer_Name, Remarks, SANAssigned_Date, plus the fields of the test's own pages
    // (master, log: column lists as Site.Table takes them); one customer of file a.csv who was called once, whose
    // Master_Id it returns; the admin's rights on process 1, and no field rows of process 1 (Process_Master, Process_Log)
    // but those the test adds.
    public static int Process1Tables(string master = "", string log = "")
    {
        Site.Table("Process_1_Master", @"Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_EMAIL_ID varchar(80), SAN_Caller_Name varchar(30),
                Branch_Id int NOT NULL DEFAULT 0, SAN_InsertDate datetime, SAN_FileName varchar(70), IsDNC bit, SANClose_Date datetime, SAN_DNC bit, SAN_Unique_Id varchar(50),
                IsEdited bit, Customer_Name varchar(50), SANAssigned_Date datetime, Client_Name varchar(100), Email_Address varchar(100), Client_Location varchar(100)", master);
        Site.Table("File_1_Master", @"File_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, File_Name varchar(200), Inserted_On datetime, Updated_On datetime, isActive bit,
                Mark_For_Deletion bit, File_Priority int, Retain_CallBack bit, Valid_Up_To datetime");
        Site.Table("Campaign_1_Mapping", @"SrNo int IDENTITY(1,1) NOT NULL PRIMARY KEY, Campaign_Id int, Customer_Id int, Dialed bit, Agent_Id varchar(100), Call_Again_Time datetime,
                Last_Call_Time datetime, Disposition varchar(50), No_Of_Attempts int, Do_Not_Call bit, DNC_Reason varchar(150), Call_Connected bit, Unique_Id varchar(30),
                Call_Again_PhoneNo varchar(16), Hangup_Cause int, Stop_Calling bit, File_Id int, Last_Log_Id int, LastIVRDigit varchar(15), Data_Churn_Counter int,
                Call_Again_Type varchar(30), Callback_Last_DialTime datetime, Callbackdial_on_Hold bit, Map_To_Agent bit");
        Site.Table("Process_1_Log", @"Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int, SrNo int, Phone_No varchar(16), Extention_No varchar(10), Agent_Name varchar(50),
                Team_Leader_Id int, Start_Time datetime, Pick_Time datetime, End_Time datetime, Duration decimal(10,2), CallType char(50), CallStatus varchar(50),
                SAN_Sub_Disposition varchar(100), Campaign_Id int, Unique_Id varchar(30), Call_Connected bit, Call_Count int, Callback_Set_Time datetime, Crm_unique_Id varchar(50), Remarks varchar(50)", log);
        return Convert.ToInt32(Site.Scalar(@"DELETE FROM Process_Master WHERE Pid = 1; DELETE FROM Process_Log WHERE Pid = 1; DELETE FROM Process_Rights WHERE Process_Id = 1 AND User_Id = 1;
            INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (1, 1, 1, 1, 1, 1);
            INSERT INTO Process_1_Master (Phone_No, Customer_Name) VALUES ('9800011111', 'Asha');
            DECLARE @m int = SCOPE_IDENTITY();
            INSERT INTO File_1_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('a.csv', 1, 0);
            INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, @m, SCOPE_IDENTITY(), 0);
            INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time) VALUES (@m, '9800011111', GETDATE());
            SELECT @m"));
    }

    public static Site Admin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void SearchShowsTheCustomerTheMappingAndTheCalls()
    {
        Process1Tables();
        var site = Admin();
        site.Get("SearchPhoneNo.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["ddlProcessName"] = "1", ["txtPhoneNo"] = "9800011111", ["imgBtnSearch.x"] = "3", ["imgBtnSearch.y"] = "3" });
        Assert.Contains("<td>Asha</td>", site.Html);
        Assert.Contains("<td>a.csv</td>", site.Html);
        Assert.Matches("id=\"lblLog_Id\">\\d+<", site.Html);

        site.PostBack(new() { ["ddlProcessName"] = "1", ["txtPhoneNo"] = "9811111111", ["imgBtnSearch.x"] = "3", ["imgBtnSearch.y"] = "3" });
        Assert.Contains("0 record found in Master Table.", site.Html);
    }
}
