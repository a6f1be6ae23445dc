using Xunit;

// 441_part: Admin/viewdata.aspx (Admin_viewdata) hands out as Excel the customers that one file brought into a
// campaign (GETALLFILEDATA), all of them or by dialling state (rType).
public class Part441Tests
{
    [Fact]
    public void AFilesCustomersInTheCampaignComeAsExcel()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        int file = Convert.ToInt32(Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name) VALUES ('list441.csv'); SELECT SCOPE_IDENTITY()"));
        foreach (var (name, dialed) in new[] { ("Asha441", 0), ("Ravi441", 1) })
        {
            int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('980000044{dialed}', '{name}'); SELECT SCOPE_IDENTITY()"));
            Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, {master}, {file}, {dialed})");
        }
        var all = site.Get($"Admin/viewdata.aspx?PID={pid}&CID=1&FileId={file}");
        Assert.Contains("Asha441", all);
        Assert.Contains("Ravi441", all);
        var pending = site.Get($"Admin/viewdata.aspx?PID={pid}&CID=1&FileId={file}&rType=Pending");
        Assert.Contains("Asha441", pending);
        Assert.DoesNotContain("Ravi441", pending);
    }

    [Fact]
    public void WithoutTheExportRightTheDataIsOnlyShown()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"UPDATE Process_Rights SET Export_Data = 0 WHERE Process_Id = {pid}");
        int file = Convert.ToInt32(Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name) VALUES ('list441v.csv'); SELECT SCOPE_IDENTITY()"));
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('9800000442', 'Mala441'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, {master}, {file}, 0)");
        Assert.Contains("Mala441", site.Get($"Admin/viewdata.aspx?PID={pid}&CID=1&FileId={file}"));
        Assert.Equal("text/html", site.ContentType);
    }
}
