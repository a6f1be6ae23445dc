using System.Data.SqlClient;
using Xunit;

// 513_part: ImportLogReport.aspx builds the import log report of a campaign for the report preview (the admin
// preview cp/PreviewReport.aspx shows it).
public class Part513Tests
{
    [Fact]
    public void ReportsTheImportsOfTheChosenCampaign()
    {
        Part011Tests.Process1Tables();
        var file = "F" + Guid.NewGuid().ToString("N")[..10] + ".csv";
        Site.Query("INSERT INTO Import_Log (Log_Date, File_Name, User_Id, Campaign_Id, Branch_Id, Record_Updated, Duplicate_Record) VALUES (GETDATE(), @f, 1, 1, 0, 7, 2)", new SqlParameter("@f", file));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLogReport.aspx");
        site.PostBack(new() { ["Process_Name"] = "1" }, "Process_Name");
        site.PostBack(new() { ["Process_Name"] = "1", ["Campaign_Name"] = "1" }, "Campaign_Name");
        site.PostBack(new() { ["Process_Name"] = "1", ["Campaign_Name"] = "1", ["User_Name"] = "1", ["FromDate"] = DateTime.Now.ToString("dd/MM/yyyy"), ["btnSubmit"] = "Submit" });
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", site.Html);
        var report = site.Get("cp/PreviewReport.aspx?recordPerPageQ=0");
        Assert.Matches($"<td>{file}</td><td>admin</td><td>None</td><td>Campaign1</td><td>7</td><td>2</td>", report);
    }
}
