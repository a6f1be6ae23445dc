using Xunit;

// 239_part: DeleteTempObjects.aspx (DeleteTempObjects): after the admin's password, drops the report runs' temp tables
// (temp/templog/tempc + 14 digits) and empties the temp folders.
public class Part239Tests
{
    static string TempTable()
    {
        var name = "temp" + DateTime.Now.ToString("yyyyMMddHHmmss");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + name + "') CREATE TABLE " + name + " (Id int)");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'temp_keep239') CREATE TABLE temp_keep239 (Id int)");
        return name;
    }

    static Site Confirm(string password)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("DeleteTempObjects.aspx");
        site.PostBack(new() { ["btnOk"] = "Delete" });
        site.PostBack(new() { ["Admin_Password"] = password, ["btnConfirmOk"] = "OK" });
        return site;
    }

    static bool Exists(string table) => Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @t", new System.Data.SqlClient.SqlParameter("@t", table)).Rows.Count == 1;

    [Fact]
    public void TheAdminsPasswordDropsOnlyTheNumberedTempTables()
    {
        var table = TempTable();
        var site = Confirm("admin");
        Assert.Contains("All the temp objects deleted successfully.", site.Html);
        Assert.False(Exists(table));
        Assert.True(Exists("temp_keep239"));
    }

    [Fact]
    public void AWrongPasswordDropsNothing()
    {
        var table = TempTable();
        var site = Confirm("wrong");
        Assert.Contains("Invalid Password.Unable to update software.", site.Html);
        Assert.True(Exists(table));
    }
}
