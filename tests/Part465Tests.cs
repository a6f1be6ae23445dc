using System.Data.SqlClient;
using Xunit;

// 465_part: CreateArchive.aspx: lists a campaign's files marked for deletion; after the admin password it unmarks,
// archives or deletes the ticked ones.
public class Part465Tests
{
    const string P = Part043Tests.P;

    static Site Listed(int file)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("CreateArchive.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "sCampaign_Name"] = "1", [P + "File_Id"] = file.ToString(), [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        return site;
    }

    static int MarkedFile()
    {
        int customer = Part011Tests.Process1Tables();
        var f = Convert.ToInt32(Site.Scalar("INSERT INTO File_1_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('old465.csv', 1, 1); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, @m, @f, 1)", new SqlParameter("@m", customer), new SqlParameter("@f", f));
        return f;
    }

    [Fact]
    public void UnmarkWithTheAdminPasswordKeepsTheFile()
    {
        var f = MarkedFile();
        var site = Listed(f);
        Assert.Contains("old465.csv", site.Html);
        site.PostBack(new() { [P + "gvFileName$ctl02$isUnmark"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        site.PostBack(new() { [P + "gvFileName$ctl02$isUnmark"] = "on", [P + "Admin_Password"] = "admin", [P + "btnOk"] = "OK" });
        Assert.Contains("0 file(s) Deleted and 0 file(s) Archived successfully", site.Html);
        Assert.Equal(false, Site.Scalar("SELECT Mark_For_Deletion FROM File_1_Master WHERE File_Id = @f", new SqlParameter("@f", f)));
    }

    [Fact]
    public void AWrongPasswordChangesNothing()
    {
        var f = MarkedFile();
        var site = Listed(f);
        site.PostBack(new() { [P + "gvFileName$ctl02$isUnmark"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        site.PostBack(new() { [P + "gvFileName$ctl02$isUnmark"] = "on", [P + "Admin_Password"] = "wrong", [P + "btnOk"] = "OK" });
        Assert.Contains("Invalid Password.Unable to process the request.", site.Html);
        Assert.Equal(true, Site.Scalar("SELECT Mark_For_Deletion FROM File_1_Master WHERE File_Id = @f", new SqlParameter("@f", f)));
    }
}
