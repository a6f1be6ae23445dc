using System.Data.SqlClient;
using Xunit;

// 498_part: DataManagement3.aspx, where the admin finds a record of a process by phone number and edits the fields
// of an entry (a set of master and log fields from the process entry master).
public class Part498Tests
{
    [Fact]
    public void UpdatesTheMasterAndLogFieldsOfAnEntry()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T" + Guid.NewGuid().ToString("N")[..10]);
        var p = new SqlParameter("@p", pid);
        var entry = Convert.ToString(Site.Scalar("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (@p, '1', 'True');" +
            "INSERT INTO Entry_Master (Entry_Name, Pid) VALUES ('Fix', @p); SELECT SCOPE_IDENTITY()", p));
        string phone = "9" + new Random().Next(100000000, 999999999);
        var master = Site.Scalar($"INSERT INTO Entry_Details (Entry_Id, Field_Name, Entry_Type) VALUES ({entry}, 'Customer_Name', 'Master'), ({entry}, 'Remarks', 'Log');" +
            $"INSERT INTO Process_{pid}_Master (Phone_No, Branch_Id, Customer_Name) VALUES (@ph, 0, 'Old'); SELECT SCOPE_IDENTITY()", new SqlParameter("@ph", phone));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Remarks) VALUES (@m, @ph, 'old')", new SqlParameter("@m", Convert.ToInt32(master)), new SqlParameter("@ph", phone));
        admin.Get("DataManagement3.aspx");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlEntryName"] = entry, ["txtPhoneNo"] = phone }, "txtPhoneNo");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlEntryName"] = entry, ["txtPhoneNo"] = phone, ["Customer_Name"] = "New", ["Remarks"] = "new", ["btnUpdate"] = "Update" });
        Assert.Contains("Records Updated Sucessfully !!", admin.Html);
        Assert.Equal("New", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Phone_No = @ph", new SqlParameter("@ph", phone)));
        Assert.Equal("new", Site.Scalar($"SELECT Remarks FROM Process_{pid}_Log WHERE Phone_No = @ph", new SqlParameter("@ph", phone)));
    }

    // A combo box field and a text box field of a type other than Varchar (here Text) are saved as chosen and typed.
    [Fact]
    public void SavesAComboBoxAndATextFieldOfAnEntry()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T" + Guid.NewGuid().ToString("N")[..10]);
        var entry = Convert.ToString(Site.Scalar("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (@p, '1', 'True');" +
            "UPDATE Process_Master SET Control_Type = 'Combo Box', Combo_Value = 'Old,New' WHERE Pid = @p AND Field_Name = 'Customer_Name';" +
            "UPDATE Process_Log SET Field_Type = 'Text' WHERE Pid = @p AND Field_Name = 'Remarks';" +
            "INSERT INTO Entry_Master (Entry_Name, Pid) VALUES ('Fix', @p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)));
        string phone = "9" + new Random().Next(100000000, 999999999);
        var master = Site.Scalar($"INSERT INTO Entry_Details (Entry_Id, Field_Name, Entry_Type) VALUES ({entry}, 'Customer_Name', 'Master'), ({entry}, 'Remarks', 'Log');" +
            $"INSERT INTO Process_{pid}_Master (Phone_No, Branch_Id, Customer_Name) VALUES (@ph, 0, 'Old'); SELECT SCOPE_IDENTITY()", new SqlParameter("@ph", phone));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Remarks) VALUES (@m, @ph, 'old')", new SqlParameter("@m", Convert.ToInt32(master)), new SqlParameter("@ph", phone));
        admin.Get("DataManagement3.aspx");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlEntryName"] = entry, ["txtPhoneNo"] = phone }, "txtPhoneNo");
        admin.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlEntryName"] = entry, ["txtPhoneNo"] = phone, ["Customer_Name"] = "New", ["Remarks"] = "called back", ["btnUpdate"] = "Update" });
        Assert.Contains("Records Updated Sucessfully !!", admin.Html);
        Assert.Equal("New", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Phone_No = @ph", new SqlParameter("@ph", phone)));
        Assert.Equal("called back", Site.Scalar($"SELECT Remarks FROM Process_{pid}_Log WHERE Phone_No = @ph", new SqlParameter("@ph", phone)));
    }
}
