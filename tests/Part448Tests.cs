using System.Data.SqlClient;
using Xunit;

// 448_part: MergeFile.aspx (MergeFile) moves a campaign's customers from some files into another, keeping one row
// per customer and file.
public class Part448Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void TheChosenFilesCustomersMoveToTheTargetFile()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "C" + pid), new SqlParameter("@p", pid)));
        try
        {
            int from = Convert.ToInt32(Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name) VALUES ('from448.csv'); SELECT SCOPE_IDENTITY()"));
            int to = Convert.ToInt32(Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name) VALUES ('to448.csv'); SELECT SCOPE_IDENTITY()"));
            Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES ({cid}, 1, {from}, 0), ({cid}, 2, {from}, 1), ({cid}, 2, {to}, 0)");
            var log = Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id) VALUES (2); SELECT SCOPE_IDENTITY()");

            site.Get("MergeFile.aspx");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Campaign_Name"] = cid.ToString() }, P + "Campaign_Name");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Campaign_Name"] = cid.ToString(), [P + "FileName_From"] = from.ToString(), [P + "FileName_To"] = to.ToString(), [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });

            Assert.Contains("2 record(s) affected.", site.Html);
            var rows = Site.Query($"SELECT Customer_Id, Dialed, Last_Log_Id FROM Campaign_{pid}_Mapping WHERE File_Id = {to} ORDER BY Customer_Id").Rows;
            Assert.Equal(2, rows.Count);
            Assert.True(Convert.ToBoolean(rows[1]["Dialed"]));
            Assert.Equal(Convert.ToInt32(log), Convert.ToInt32(rows[1]["Last_Log_Id"]));   // set after repeats were deleted
            Assert.Equal(0, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping WHERE File_Id = {from}")));
        }
        finally { Site.Query("DELETE FROM Campaign_Master WHERE Campaign_Id = @c", new SqlParameter("@c", cid)); }
    }
}
