using System.Data.SqlClient;
using Xunit;

// 357_part: ImportLog.aspx, which imports call-log rows from an Excel/CSV file (read through the OLE DB stand-in,
// stubs/OleDb) into a process's log table, for the numbers that are leads of the chosen campaign.
public class Part357Tests
{
    [Fact]
    public void ChoosingAProcessListsItsLogFieldsToMap()
    {
        Part011Tests.Process1Tables();
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLog.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["ddlProcessName"] = "1" }, "ddlProcessName");
        Assert.Contains(">Process_1_Log<", site.Html);
        foreach (var field in new[] { "phone_no", "agent_name", "callstatus", "start_time", "end_time" })
            Assert.Contains("value=\"" + field + "\"", site.Html);
    }

    [Fact]
    public void SaveWithoutAProcessAsksForOne()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLog.aspx");
        site.PostBack(new() { ["imgBtnSave.x"] = "1", ["imgBtnSave.y"] = "1" });
        Assert.Contains("Process name required.", site.Html);
    }

    [Fact]
    public void ImportLogsTheCampaignsCallsAndRefusesAnEmptyFile()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "L357" + Guid.NewGuid().ToString("N")[..8]);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 0); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "L357_" + pid), new SqlParameter("@p", pid)));
        foreach (var phone in new[] { "9835700001", "9835700002" })
            Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES (@ph, 'Lead'); INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id) VALUES (@c, SCOPE_IDENTITY(), 0)",
                new SqlParameter("@ph", phone), new SqlParameter("@c", cid));
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE Process_Id = @p AND User_Id = 1) INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, Import_Data) VALUES (@p, 1, 1, 1)", new SqlParameter("@p", pid));

        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLog.aspx");
        var form = new Dictionary<string, string> { ["ddlProcessName"] = pid.ToString() };
        site.PostBack(form, "ddlProcessName");
        form["ddlCampaign"] = cid.ToString();
        site.PostBack(form, "ddlCampaign");
        form["ImportFromType"] = ".xls";
        site.PostBack(form, "ImportFromType");
        site.PostBackFile(new(form) { ["btnUploadOk"] = "Ok" }, "FileToUpload", "calls357.csv", Part544Tests.File(".csv"));
        Assert.Contains("Field Phone_No not found in Excel file.", site.Html);
        site.PostBackFile(new(form) { ["btnUploadOk"] = "Ok" }, "FileToUpload", "calls357.xls",
            Part544Tests.File(".xls", "Phone_No,CallStatus,Remarks", "9835700001,Interested,call back monday", "9835700002,Not Interested,"));
        site.PostBack(new(form) { ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Contains("2 Records processed succesfully", site.Html);
        Assert.Equal("9835700001 Interested call back monday|9835700002 Not Interested ", string.Join("|", Site.Query($"SELECT Phone_No, CallStatus, Remarks FROM Process_{pid}_Log ORDER BY Phone_No").Rows
            .Cast<System.Data.DataRow>().Select(r => r["Phone_No"] + " " + r["CallStatus"] + " " + r["Remarks"])));
    }
}
