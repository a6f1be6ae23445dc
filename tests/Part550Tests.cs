using System.Data.SqlClient;
using Xunit;

// 550_part: ReportScheduler.aspx (ReportScheduler), the scheduled mailed reports: a new one is saved with its
// process, query, recipients and time; a query that would change data is refused.
public class Part550Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static (Site, string) AddForm(string query)
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1) INSERT INTO Process_Rights(Process_Id,User_Id) VALUES(1,1);"
            + "UPDATE Process_Rights SET View_Report = 'True' WHERE User_Id = 1 AND Process_Id = 1;"
            + "IF NOT EXISTS (SELECT 1 FROM Email_Accounts WHERE Email_Id = 'reports550@example.com') INSERT INTO Email_Accounts (Process_Id, Email_Id, isDefault) VALUES (1, 'reports550@example.com', 0)");
        var acc = Convert.ToString(Site.Scalar("SELECT Account_Id FROM Email_Accounts WHERE Email_Id = 'reports550@example.com'"));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ReportScheduler.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        var name = "Report" + Guid.NewGuid().ToString("N")[..8];
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Email_Acc"] = acc, [P + "Report_Name"] = name, [P + "Mail_To"] = "a@b.in", [P + "Mail_Body"] = "see",
            [P + "Report_Query"] = query, [P + "Schedule_Time"] = "09:00", [P + "IsActive"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        return (site, name);
    }

    [Fact]
    public void SavingAReportStoresIt()
    {
        var (site, name) = AddForm("SELECT Agent_Name FROM Admin_Agent_Master");
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Pid, Report_Query, Schedule_Time, IsActive FROM Report_Schedular_Master WHERE Report_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("1", Convert.ToString(row["Pid"]));
        Assert.Equal("09:00", Convert.ToString(row["Schedule_Time"]));
        Assert.True(Convert.ToBoolean(row["IsActive"]));
    }

    [Fact]
    public void AQueryThatChangesDataIsRefused()
    {
        var (site, name) = AddForm("DELETE FROM Admin_Agent_Master");
        Assert.Contains("dangerious keywords not allowed.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Report_Schedular_Master WHERE Report_Name = @n", new SqlParameter("@n", name))));
    }
}
