using System.Data.SqlClient;
using Xunit;

// ImportSubMaster.aspx: choosing a process and one of its sub-masters lists the sub-master's fields (and Phone_No)
// for mapping to the columns of the file to import (read through the OLE DB stand-in, stubs/OleDb), whose rows the
// import adds to the sub-master's table.
public class Part078Tests
{
    [Fact]
    public void ChoosingASubMasterListsItsFieldsForMapping()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Sub_Master WHERE Process_Sub_Name = 'Branches78') INSERT INTO Process_Sub_Master (pid, Process_Sub_Name, No_Of_Fields) VALUES (1, 'Branches78', 1)");
        var spid = Site.Scalar("SELECT Spid FROM Process_Sub_Master WHERE Process_Sub_Name = 'Branches78'").ToString();
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Sub_Master_Details WHERE Psid = " + spid + ") INSERT INTO Sub_Master_Details (Psid, Field_Name, Field_Type, Field_Length) VALUES (" + spid + ", 'Branch_Name', 'Varchar', 30)");

        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportSubMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = "1" }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = "1", ["ddlSubName"] = spid }, "ddlSubName");

        Assert.Contains("SubMaster" + spid, site.Html);
        Assert.Contains("value=\"Branch_Name\" name=\"gvDatabaseTable$ctl02$tableFieldName\"", site.Html);
        Assert.Contains("value=\"Phone_No\" name=\"gvDatabaseTable$ctl03$tableFieldName\"", site.Html);
    }

    [Fact]
    public void ImportAddsTheCsvFilesRowsToTheSubMaster()
    {
        var name = "Cities" + Guid.NewGuid().ToString("N")[..8];
        var spid = Site.Scalar("INSERT INTO Process_Sub_Master (pid, Process_Sub_Name, No_Of_Fields) VALUES (1, @n, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)).ToString();
        Site.Query("INSERT INTO Sub_Master_Details (Psid, Field_Name, Field_Type, Field_Length) VALUES (" + spid + ", 'City', 'Varchar', 30);" +
            "CREATE TABLE SubMaster" + spid + " (City varchar(30), Phone_No varchar(16))");

        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportSubMaster.aspx");
        site.PostBack(new() { ["ddlProcessName"] = "1" }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = "1", ["ddlSubName"] = spid }, "ddlSubName");
        site.PostBack(new() { ["ddlProcessName"] = "1", ["ddlSubName"] = spid, ["ImportFromType"] = ".csv" }, "ImportFromType");
        site.PostBackFile(new() { ["ddlProcessName"] = "1", ["ddlSubName"] = spid, ["ImportFromType"] = ".csv", ["btnUploadOk"] = "Ok" }, "FileToUpload", "cities.csv",
            Part544Tests.File(".csv", "City,Phone_No", "Pune,9807800001", "Agra,9807800002"));
        site.PostBack(new() { ["ddlProcessName"] = "1", ["ddlSubName"] = spid, ["ImportFromType"] = ".csv", ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        Assert.Contains("2 Records imported Succesfully!!", site.Html);
        Assert.Equal("Agra 9807800002|Pune 9807800001", string.Join("|", Site.Query("SELECT City, Phone_No FROM SubMaster" + spid + " ORDER BY City").Rows
            .Cast<System.Data.DataRow>().Select(r => r["City"] + " " + r["Phone_No"])));
    }
}
