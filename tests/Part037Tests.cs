using System.Data.SqlClient;
using Xunit;

// 037_part: SampleFileLog.aspx: the header of a process's sample log file (phone_no, the process's log fields
// but I-Frames, the call columns), exported in the chosen format.
public class Part037Tests
{
    internal static Site SignInAdmin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void ExportsTheProcessLogHeader()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE Process_Id = 1 AND User_Id = '1' AND Import_Data = 'True') INSERT INTO Process_Rights (Process_Id, User_Id, Import_Data) VALUES (1, '1', 'True');" +
            "IF NOT EXISTS (SELECT 1 FROM Process_Log WHERE Pid = 1 AND Field_Name = @f) INSERT INTO Process_Log (Pid, Field_Name, Field_Length, Field_Type) VALUES (1, @f, 50, 'Varchar');" +
            "IF NOT EXISTS (SELECT 1 FROM Process_Log WHERE Pid = 1 AND Field_Name = 'Frame1') INSERT INTO Process_Log (Pid, Field_Name, Field_Length, Field_Type) VALUES (1, 'Frame1', 0, 'I-Frame')",
            new SqlParameter("@f", "Customer_Name"));
        var site = SignInAdmin();
        site.Get("SampleFileLog.aspx");
        site.PostBack(new() { ["ddlProcessName"] = "1", ["FileFormat"] = "--Select--" }, "ddlProcessName");
        Assert.Contains("Process_1_Log", site.Html);
        var csv = site.PostBack(new() { ["ddlProcessName"] = "1", ["FileFormat"] = ".csv", ["btnGetFile"] = "Get File" });
        Assert.StartsWith("phone_no,", csv);
        Assert.Contains(",customer_name,", csv);
        Assert.DoesNotContain("frame1", csv);
        Assert.Contains("agent_name,callstatus,SAN_Sub_Disposition,start_time,pick_time,end_time", csv);
    }
}
