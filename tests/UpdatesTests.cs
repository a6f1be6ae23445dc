using System.Data.SqlClient;
using Xunit;

// The schema-update pages, as start.sh --fresh runs them (db/updates.py): what each creates is there afterwards,
// the first objects and the last ones, so the page ran to its end.
public class UpdatesTests
{
    static bool Has(string table, string column = null) =>
        Site.Query(column == null
            ? "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @t"
            : "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = @c",
            new SqlParameter("@t", table), new SqlParameter("@c", (object)column ?? DBNull.Value)).Rows.Count == 1;

    [Fact]
    public void Updates2010_CreatesScriptMasterAndFontSize_RenamesUserTable()
    {
        Assert.True(Has("Script_Master"));
        Assert.True(Has("Process", "Font_Size"));
        Assert.True(Has("User_Master", "Open_All"));
        Assert.True(Has("Email_Log"));
    }

    [Fact]
    public void Updates2011_CreatesAddressBookAndEmailAccounts()
    {
        Assert.True(Has("Address_Book_Master"));
        Assert.True(Has("Email_Accounts", "Account_Id"));
        Assert.True(Has("Input_Group_Rights"));
    }

    [Fact]
    public void Updates2012_CreatesCustomReportTables()
    {
        Assert.True(Has("Custom_Report_SearchFields"));
        Assert.True(Has("CDR", "Feedback"));
    }

    static bool HasKey(string table) =>
        Site.Query("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY' AND TABLE_NAME = @t",
            new SqlParameter("@t", table)).Rows.Count == 1;

    [Fact]
    public void Updates2013_CreatesCustomReportUsersAndHangupCauses()
    {
        Assert.True(Has("Custom_Report_User"));
        Assert.True(Has("SMS_Log", "Schedule_DateTime"));
        Assert.True(Has("Process_HangupCause"));
    }

    [Fact]
    public void ResetAllPrimaryKey_AddsMissingKeys()
    {
        Assert.True(Has("Custom_Report_SearchFields", "auto_e_no"));
        Assert.True(HasKey("Custom_Report_SearchFields"));
        Assert.True(HasKey("CDR"));
        Assert.True(HasKey("Trunk_Master"));
    }

    [Fact]
    public void Updates_CreatesTrunkGroupsAndVideoCallLog()
    {
        Assert.True(Has("TrunkGroup_Master"));
        Assert.True(Has("Video_Call_Webhook_Log"));
    }
}
