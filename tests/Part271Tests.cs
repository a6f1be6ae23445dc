using System.Data.SqlClient;
using Xunit;

// 271_part: ProcessInputEntry.aspx, the data-entry screen of an input form (Input_Master/Input_Detail): the form's
// master and log fields of its process, saved into Process_<pid>_Master and its call log.
public class Part271Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AnEntryIsSavedIntoTheProcess()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        // The page keeps its call list in Campaign_<campaign id>_Mapping (as all its queries name it), not the process's: the
        // campaign gets an id of its own, clear of the processes whose tables other tests make by hand (Campaign_7_Mapping ...).
        int campaign = Convert.ToInt32(Site.Scalar("SELECT CASE WHEN MAX(Campaign_Id) < 271000 THEN 271000 ELSE MAX(Campaign_Id) + 1 END FROM Campaign_Master"));
        Site.Query("SET IDENTITY_INSERT Campaign_Master ON; INSERT INTO Campaign_Master (Campaign_Id, Campaign_Name, Process_Id, Status) VALUES (@c, @n, @p, 1); SET IDENTITY_INSERT Campaign_Master OFF",
            new SqlParameter("@c", campaign), new SqlParameter("@n", "C" + pid), new SqlParameter("@p", pid));
        Part092Tests.Table($"Campaign_{campaign}_Mapping", @"SrNo int IDENTITY(1,1) NOT NULL PRIMARY KEY, Campaign_Id int, Customer_Id int, Dialed bit, Agent_Id varchar(100),
            Call_Again_Time datetime, Last_Call_Time datetime, Disposition varchar(50), No_Of_Attempts int, Call_Again_PhoneNo varchar(16), File_Id int, Last_Log_Id int");
        int input = Convert.ToInt32(Site.Scalar(@"INSERT INTO Input_Master (Input_Name, Process_Id, Display_Disposition, Display_Campaign, Display_Call_Back, Dispaly_Call_Back_No, Display_Branch,
            Display_Log, Editable_Disposition, Editable_Campaign, Editable_Call_Back, Editable_Call_Back_No, Editable_Branch, Display_Attachements) VALUES (@n, @p, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0);
            DECLARE @i int = SCOPE_IDENTITY();
            INSERT INTO Input_Detail (Input_Id, Field_Name, Input_Type, isEditable, Order_No) VALUES (@i, 'Customer_Name', 'Master', 1, 1), (@i, 'Remarks', 'Log', 1, 1);
            INSERT INTO Input_Disposition (Input_Id, Disposition) VALUES (@i, 'Interested');
            SELECT @i", new SqlParameter("@n", "In" + pid), new SqlParameter("@p", pid)));
        site.Get($"ProcessInputEntry.aspx?InputId={input}&ProcessId={pid}&CampaignId={campaign}&MasterId=0");
        site.PostBack(new() { [P + "Phone_No"] = "9800027127", [P + "Customer_Name"] = "Meera", [P + "Remarks"] = "first call", [P + "ddlCallStatus"] = "Interested",
            [P + "ddlCampaign"] = campaign.ToString(), [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record Saved Successfully!!", site.Html);
        Assert.Equal("Meera", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Phone_No = '9800027127'"));
        Assert.Equal("first call", Site.Scalar($"SELECT Remarks FROM Process_{pid}_Log WHERE CallStatus = 'Interested'"));
    }
}
