using System.Data.SqlClient;
using Xunit;

// cp/ExtentionMaster.aspx: the extension master (add, save, the duplicate-number check, import from an Excel/CSV file).
public class Part111Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AddedExtensionIsStoredOnceOnly()
    {
        var no = new Random().Next(3000, 7000).ToString();
        var site = Part011Tests.Admin();
        site.Get("cp/ExtentionMaster.aspx");
        for (int i = 0; i < 2; i++)
        {
            site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
            site.PostBack(new() { [P + "txtExtentionNo"] = no, [P + "dtProcessName"] = "1", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
            Assert.Contains(i == 0 ? "Record saved sucessfully!!" : "Extention No already Exists", site.Html);
        }
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT Pid FROM Admin_Extention_Master WHERE Extention_No = @n", new SqlParameter("@n", no))));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Extention_No = @n", new SqlParameter("@n", no))));
    }

    [Fact]
    public void RangeAddStopsAtTheUnlicensedLimitOfTen()
    {
        for (int n = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master")); n < 10; n++)
            Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES (@n, 1)", new SqlParameter("@n", "85" + n));
        var site = Part011Tests.Admin();
        site.Get("cp/ExtentionMaster.aspx");
        site.PostBack(new() { [P + "importProcess_Name"] = "1", [P + "txtExtFrom"] = "7701", [P + "txtExtTo"] = "7702", [P + "btnOk"] = "Add" });
        Assert.Contains("0 Extension(s) added successfully.", site.Html);
        Assert.Null(Site.Scalar("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No IN ('7701', '7702')"));
    }

    // The file is read through the OLE DB stand-in (stubs/OleDb); each row's status is listed.
    [Fact]
    public void ImportAddsTheFilesExtensionsAndRefusesAFileWithoutComputerName()
    {
        var no = new Random().Next(30000, 39000);
        var site = Part011Tests.Admin();
        site.Get("cp/ExtentionMaster.aspx");
        site.PostBackFile(new() { [P + "importProcess_Name"] = "1", [P + "btnSaveFile"] = "Import" }, P + "FileToUpload", "ext111.xlsx",
            Part544Tests.File(".xlsx", "Extention_No,Computer_Name", no + ",pc" + no, no + 1 + ",pc" + no));
        Assert.Contains(no + 1 + "</td><td>pc" + no + "</td><td>Extention No and Computer Name Inserted.", site.Html);
        Assert.Equal("pc" + no, Site.Scalar("SELECT Computer_Name FROM Admin_Extention_Master WHERE Extention_No = @n AND Pid = 1", new SqlParameter("@n", (no + 1).ToString())));

        site.PostBackFile(new() { [P + "importProcess_Name"] = "1", [P + "btnSaveFile"] = "Import" }, P + "FileToUpload", "ext111.xlsx",
            Part544Tests.File(".xlsx", "Extention_No,Computer", no + 2 + ",pc"));
        Assert.Contains("Invalid File : Column Computer_Name not found.", site.Html);
        Assert.Null(Site.Scalar("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = @n", new SqlParameter("@n", (no + 2).ToString())));
    }
}
