using Xunit;

// GenerateReportSQL.aspx: the admin picks a process's reports and, after confirming with the admin password,
// downloads them as a SQL script.
public class Part122Tests
{
    static string id;

    static Site PickReport()
    {
        Site.Query("IF NOT EXISTS (SELECT Report_Id FROM Report_Master WHERE Report_Name = 'PART122 REPORT') INSERT INTO Report_Master (Report_Name, Pid, Report_Query) VALUES ('PART122 REPORT', 1, 'SELECT ''x''')");
        id = Site.Scalar("SELECT Report_Id FROM Report_Master WHERE Report_Name = 'PART122 REPORT'").ToString();
        Site.Query("DELETE FROM Report_Details WHERE Report_Id = " + id);
        Site.Query("INSERT INTO Report_Details (Report_Id, Field_Name, Display_Name, Order_No) VALUES (" + id + ", 'Phone_No', 'Phone', 1)");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("GenerateReportSQL.aspx");
        site.PostBack(new() { ["ddlProcess_Name"] = "1" }, "ddlProcess_Name");
        site.PostBack(new() { ["ddlProcess_Name"] = "1", ["lstReport_Name"] = id, ["btnSubmit"] = "Submit" });
        return site;
    }

    [Fact]
    public void ChosenReportIsScripted()
    {
        var site = PickReport();
        var sql = site.PostBack(new() { ["ddlProcess_Name"] = "1", ["lstReport_Name"] = id, ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        Assert.StartsWith("------------------------------------------Report Master PART122 REPORT", sql);
        Assert.Contains("'PART122 REPORT',1,'", sql);
        Assert.Contains("'Phone_No','", sql);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        var site = PickReport();
        site.PostBack(new() { ["ddlProcess_Name"] = "1", ["lstReport_Name"] = id, ["Admin_Password"] = "wrong", ["btnConfirmOk"] = "OK" });
        Assert.Contains("Invalid Password.Unable to update software.", site.Html);
    }
}
