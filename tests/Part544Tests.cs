using System.Data.SqlClient;
using Xunit;

// ImportMaster.aspx: imports leads into a process and campaign from an uploaded Excel or CSV file (read through the OLE DB
// and ODBC stand-ins in stubs/OleDb) or from an SQL query, mapping the source's columns to the process's fields; after the
// import the process's rules (AfterImportCampaignUpdate) map the file's leads to agents.
public class Part544Tests
{
    // A small file of the given kind (.xls, .xlsx or .csv): the first line is the header row; numbers in the other lines
    // become number cells.
    public static byte[] File(string ext, params string[] lines)
    {
        if (ext == ".csv") return System.Text.Encoding.UTF8.GetBytes(string.Join("\r\n", lines));
        NPOI.SS.UserModel.IWorkbook book = ext == ".xlsx" ? new NPOI.XSSF.UserModel.XSSFWorkbook() : new NPOI.HSSF.UserModel.HSSFWorkbook();
        var sheet = book.CreateSheet("Sheet1");
        for (int r = 0; r < lines.Length; r++)
        {
            var cells = lines[r].Split(',');
            var row = sheet.CreateRow(r);
            for (int c = 0; c < cells.Length; c++)
                if (r > 0 && double.TryParse(cells[c], out var number)) row.CreateCell(c).SetCellValue(number);
                else row.CreateCell(c).SetCellValue(cells[c]);
        }
        using var stream = new MemoryStream();
        book.Write(stream);
        return stream.ToArray();
    }

    [Theory]
    [InlineData(".xls")]
    [InlineData(".xlsx")]
    [InlineData(".csv")]
    public void ImportsTheFilesLeadsIntoTheCampaign(string ext)
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "F544" + Guid.NewGuid().ToString("N")[..8]);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "F544_" + pid), new SqlParameter("@p", pid)));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        var type = ext == ".csv" ? ".csv" : ".xls";
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = type }, "ImportFromType");
        site.PostBackFile(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = type, ["btnUploadOk"] = "Ok" },
            "FileToUpload", "leads544" + ext, File(ext, "Phone_No,Customer_Name", "9854410001,Chandra", "9854410002,Devi", "9854410001,Chandra again"));
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = type, ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Contains("1 duplicate records found", site.Html);
        var leads = Site.Query($"SELECT M.Customer_Name FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c ORDER BY M.Phone_No",
            new SqlParameter("@c", cid)).Rows;
        Assert.Equal(new[] { "Chandra", "Devi" }, leads.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["Customer_Name"])));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM File_{pid}_Master WHERE File_Name = @f", new SqlParameter("@f", "leads544" + ext))));
    }

    // A new process and campaign, and a source table with the given leads (phone, name).
    static (int pid, int cid, string source) ProcessWithLeads(string values)
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T544" + Guid.NewGuid().ToString("N")[..8]);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C544_" + pid), new SqlParameter("@p", pid)));
        var source = "Leads544_" + pid;
        Site.Query($"CREATE TABLE {source} (Phone_No varchar(16), Customer_Name varchar(50)); INSERT INTO {source} VALUES {values}");
        return (pid, cid, source);
    }

    static Site ImportQuery(int pid, int cid, string source)
    {
        var site = Part043Tests.SignedInAdmin(); // signed in after the campaign is made, so that it is among the admin's campaigns
        site.Get("ImportMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL" }, "ImportFromType");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["txtFileName"] = "leads544",
            ["txtSQLQuery"] = "SELECT Phone_No, Customer_Name FROM " + source, ["btnQueryOk"] = "Ok" });
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void ImportsTheQuerysLeadsIntoTheCampaign()
    {
        var (pid, cid, source) = ProcessWithLeads("('9854400001', 'Anil'), ('9854400002', 'Bina'), ('9854400001', 'Anil again')");
        var site = ImportQuery(pid, cid, source);
        Assert.Contains("1 duplicate records found in your excel file.<br/>2 Record(s) inserted", site.Html);

        var leads = Site.Query($"SELECT M.Phone_No, M.Customer_Name FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c ORDER BY M.Phone_No",
            new SqlParameter("@c", cid)).Rows;
        // The number given twice is taken once; its later row is held back as a duplicate.
        Assert.Equal(new[] { "Anil", "Bina" }, leads.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["Customer_Name"])));
    }

    // A lead goes to the agent of the first rule (by order) whose field holds its value; a lead no rule fits keeps no agent.
    [Fact]
    public void ImportedLeadsGoToTheAgentsOfTheProcesssRules()
    {
        var (pid, cid, source) = ProcessWithLeads("('9854400011', 'Anil'), ('9854400012', 'Bina'), ('9854400013', 'Chitra')");
        Site.Query("INSERT INTO Process_Rule_Master (Process_Id, Order_No, Field_Name, Field_Value, Agent_Name) VALUES (@p, 2, 'Phone_No', '9854400012', 'late544'), " +
            "(@p, 1, 'Customer_Name', 'Bina', 'first544'), (@p, 3, 'Customer_Name', 'Chitra', 'third544')", new SqlParameter("@p", pid));
        ImportQuery(pid, cid, source);
        var agents = Site.Query($"SELECT M.Customer_Name, C.Agent_Id FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c ORDER BY M.Phone_No",
            new SqlParameter("@c", cid)).Rows.Cast<System.Data.DataRow>().Select(r => $"{r[0]}:{r[1]}");
        Assert.Equal(new[] { "Anil:", "Bina:first544", "Chitra:third544" }, agents);
    }

    // Two users load their queries' leads before either imports: each import takes the leads that its own user loaded.
    [Fact]
    public void EachUsersImportTakesItsOwnLeads()
    {
        var (pid, cid, source) = ProcessWithLeads("('9854400021', 'Esha')");
        var (pid2, cid2, source2) = ProcessWithLeads("('9854400022', 'Farid')");
        var first = Part043Tests.SignedInAdmin();
        var second = Part043Tests.SignedInAdmin();
        foreach (var (site, p, c, src) in new[] { (first, pid, cid, source), (second, pid2, cid2, source2) })
        {
            site.Get("ImportMaster.aspx");
            site.PostBack(new() { ["ddlProcessName"] = p.ToString() }, "ddlProcessName");
            site.PostBack(new() { ["ddlProcessName"] = p.ToString(), ["ddlCampaign"] = c.ToString(), ["ImportFromType"] = "SQL" }, "ImportFromType");
            site.PostBack(new() { ["ddlProcessName"] = p.ToString(), ["ddlCampaign"] = c.ToString(), ["ImportFromType"] = "SQL", ["txtFileName"] = "leads544",
                ["txtSQLQuery"] = "SELECT Phone_No, Customer_Name FROM " + src, ["btnQueryOk"] = "Ok" });
        }
        first.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Equal("Esha", Convert.ToString(Site.Scalar($"SELECT M.Customer_Name FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c",
            new SqlParameter("@c", cid))));
    }

    // A query that filters on a text value imports the leads it selects.
    [Fact]
    public void QueryWithATextFilterImports()
    {
        var (pid, cid, source) = ProcessWithLeads("('9854400031', 'Gita'), ('9854400032', 'Hari')");
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL" }, "ImportFromType");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["txtFileName"] = "leads544",
            ["txtSQLQuery"] = "SELECT Phone_No, Customer_Name FROM " + source + " WHERE Customer_Name = 'Hari'", ["btnQueryOk"] = "Ok" });
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        var leads = Site.Query($"SELECT M.Customer_Name FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c",
            new SqlParameter("@c", cid)).Rows;
        Assert.Equal(new[] { "Hari" }, leads.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["Customer_Name"])));
    }
}
