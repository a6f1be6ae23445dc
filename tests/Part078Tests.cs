using Xunit;

// ImportSubMaster.aspx: choosing a process and one of its sub-masters lists the sub-master's fields (and Phone_No)
// for mapping to the columns of the file to import. (Reading the file goes through the OleDb Jet provider,
// which Mono does not have, so the upload and import steps can't run here.)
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
}
