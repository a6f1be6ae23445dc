using System.Data.SqlClient;
using Xunit;

// 262_part: RestoreArchive.aspx, brings a process's archived customers back into its master table.
public class Part262Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void RestoringWithTheAdminPasswordBringsBackTheArchivedCustomers()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "R" + System.Guid.NewGuid().ToString("N")[..8]);
        string archive = $"Process_{pid}_Archive_20260101";
        Site.Query($"CREATE TABLE {archive} (Master_Id int, Phone_No varchar(16), Branch_Id int, SAN_InsertDate datetime, SAN_FileName varchar(70), Customer_Name varchar(50), Log_Id int, SrNo int, Campaign_Id int, Customer_Id int, Dialed bit, Agent_Id varchar(100), Call_Again_Time datetime, Last_Call_Time datetime, Disposition varchar(50), No_Of_Attempts int, Do_Not_Call bit, Call_Again_PhoneNo varchar(16), Last_HangupCause_Code int, Stop_Calling bit, Last_Log_Id int, File_Id int, File_Name varchar(200), Campaign_Name varchar(100))");
        Site.Query($"INSERT INTO {archive} VALUES (501, '9811100000', 0, GETDATE(), 'old.csv', 'Meena', 7, 901, 1, 501, 1, NULL, NULL, NULL, 'Sale', 1, 0, NULL, NULL, 0, 7, 77, 'old.csv', 'Campaign1'),"
            + " (502, '9811100002', 0, GETDATE(), 'old.csv', 'Ravi', 8, 902, 1, 502, 1, NULL, NULL, NULL, 'Sale', 1, 0, NULL, NULL, 0, 8, 77, 'old.csv', 'Campaign1')");
        site.Get("RestoreArchive.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        Assert.Contains($"value=\"{archive}\"", site.Html);
        var form = new System.Collections.Generic.Dictionary<string, string> { [P + "Process_Name"] = pid.ToString(), [P + "Archive_Date"] = archive };
        site.PostBack(new(form) { [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        site.PostBack(new(form) { [P + "Admin_Password"] = "wrong", [P + "btnOk"] = "OK" });
        Assert.Contains("Invalid Password", site.Html);
        site.PostBack(new(form) { [P + "Admin_Password"] = "admin", [P + "btnOk"] = "OK" });
        Assert.Contains("2 record(s) restorted into master", site.Html);
        Assert.Equal("Meena", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = 501"));
        Assert.Equal(1, Site.Query($"SELECT SrNo FROM Campaign_{pid}_Mapping WHERE SrNo = 901 AND Disposition = 'Sale'").Rows.Count);
    }
}
