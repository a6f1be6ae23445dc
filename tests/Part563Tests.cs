using System.Data.SqlClient;
using Xunit;

// 563_part: Admin/MergeMasterId.aspx, merges one customer record of a process into another: the chosen fields are
// copied over, the calls' log moves to the kept record and the merged one is deleted.
public class Part563Tests
{
    [Fact]
    public void MergesTheChosenFieldsAndMovesTheLog()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P563 " + DateTime.Now.Ticks % 100000);
        var from = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('New Name', '9800056301'); SELECT SCOPE_IDENTITY()").ToString();
        var to = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Old Name', '9800056302'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks) VALUES (@m, 'call 563')", new SqlParameter("@m", from));

        site.Get("Admin/MergeMasterId.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["txtPhone_No_From"] = "9800056301", ["btnFromSubmit"] = "Show" });
        Assert.Contains("value=\"New Name\"", site.Html);
        // The process list is disabled now: a browser no longer sends it.
        site.PostBack(new() { ["txtPhone_No_From"] = "9800056301", ["txtPhone_No_To"] = "9800056302", ["btnToSubmit"] = "Show" });
        Assert.Contains("<td>Old Name</td>", site.Html);
        site.PostBack(new() { ["txtPhone_No_From"] = "9800056301", ["txtPhone_No_To"] = "9800056302", ["gvfrom$ctl02$Fields"] = "Customer_Name", ["gvfrom$ctl02$ValuesFrom"] = "New Name", ["gvfrom$ctl02$Merge"] = "on", ["btnMerge"] = "Merge" });
        Assert.Contains("Master Id Merged !", site.Html);
        Assert.Equal("New Name", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = {to}"));
        Assert.Equal(0, Site.Query($"SELECT 1 FROM Process_{pid}_Master WHERE Master_Id = {from}").Rows.Count);
        Assert.Equal(Convert.ToInt32(to), Convert.ToInt32(Site.Scalar($"SELECT Master_Id FROM Process_{pid}_Log WHERE Remarks = 'call 563'")));
    }

    [Fact]
    public void ARecordWithoutCallsIsMergedToo()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P563 " + DateTime.Now.Ticks % 100000);
        var from = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('New Name', '9800056303'); SELECT SCOPE_IDENTITY()").ToString();
        var to = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Old Name', '9800056304'); SELECT SCOPE_IDENTITY()").ToString();

        site.Get("Admin/MergeMasterId.aspx");
        site.PostBack(new() { ["Process_Name"] = pid.ToString(), ["txtPhone_No_From"] = "9800056303", ["btnFromSubmit"] = "Show" });
        site.PostBack(new() { ["txtPhone_No_From"] = "9800056303", ["txtPhone_No_To"] = "9800056304", ["btnToSubmit"] = "Show" });
        site.PostBack(new() { ["txtPhone_No_From"] = "9800056303", ["txtPhone_No_To"] = "9800056304", ["gvfrom$ctl02$Fields"] = "Customer_Name", ["gvfrom$ctl02$ValuesFrom"] = "New Name", ["gvfrom$ctl02$Merge"] = "on", ["btnMerge"] = "Merge" });
        Assert.Contains("Master Id Merged !", site.Html);
        Assert.Equal("New Name", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = {to}"));
        Assert.Equal(0, Site.Query($"SELECT 1 FROM Process_{pid}_Master WHERE Master_Id = {from}").Rows.Count);
    }
}
