using System.Data.SqlClient;
using Xunit;

// ImportMaster.aspx: imports leads into a process and campaign, here from an SQL query (Excel/CSV need the Windows
// OLE DB/ODBC drivers), mapping the query's columns to the process's fields.
public class Part544Tests
{
    [Fact]
    public void ImportsTheQuerysLeadsIntoTheCampaign()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T544" + Guid.NewGuid().ToString("N")[..8]);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C544_" + pid), new SqlParameter("@p", pid)));
        var source = "Leads544_" + pid;
        Site.Query($"CREATE TABLE {source} (Phone_No varchar(16), Customer_Name varchar(50)); INSERT INTO {source} VALUES ('9854400001', 'Anil'), ('9854400002', 'Bina'), ('9854400001', 'Anil again')");

        var site = Part043Tests.SignedInAdmin(); // signed in after the campaign is made, so that it is among the admin's campaigns
        site.Get("ImportMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL" }, "ImportFromType");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["txtFileName"] = "leads544",
            ["txtSQLQuery"] = "SELECT Phone_No, Customer_Name FROM " + source, ["btnQueryOk"] = "Ok" });
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = cid.ToString(), ["ImportFromType"] = "SQL", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Contains("1 duplicate records found", site.Html);

        var leads = Site.Query($"SELECT M.Phone_No, M.Customer_Name FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @c ORDER BY M.Phone_No",
            new SqlParameter("@c", cid)).Rows;
        // The number given twice is taken once; its later row is held back as a duplicate.
        Assert.Equal(new[] { "Anil", "Bina" }, leads.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["Customer_Name"])));
    }
}
