using System.Data.SqlClient;
using Xunit;

// Admin/QuickLinks.aspx: the admin home's frame page; without a licence the admin is sent to About Us. A visitor who
// has not signed in has no session that marks the licence expired, and the page shows its figures: the database's
// use (getDatabaseUtilization) and today's calls by trunk (sp_Trunk_Todays_Calling_Status).
public class Part017Tests
{
    [Fact]
    public void AdminWithoutLicenceIsSentToAboutUs()
    {
        var site = Part011Tests.Admin();
        site.Get("Admin/QuickLinks.aspx");
        Assert.Equal("/Admin/AboutUs.aspx", site.Address.AbsolutePath);
    }

    [Fact]
    public void EachTableIsShownWithItsRowsAndIndexes()
    {
        var table = "T017_" + Guid.NewGuid().ToString("N")[..8];
        Site.Query($"CREATE TABLE {table} (Id int NOT NULL PRIMARY KEY); INSERT INTO {table} VALUES (1); INSERT INTO {table} VALUES (2); INSERT INTO {table} VALUES (3)");
        try
        {
            var html = new Site().Get("Admin/QuickLinks.aspx");
            Assert.Contains($"<td>{table}</td><td>3</td>", html);
            Assert.Matches($"<td>{table}</td><td>[^<]+</td><td>Primary Key</td>", html);
            Assert.Contains($"<td>{Site.Scalar("SELECT COUNT(*) FROM sys.tables")}</td>", html);
        }
        finally { Site.Query($"DROP TABLE {table}"); }
    }

    [Fact]
    public void TodaysCallsAreCountedByTrunk()
    {
        var trunk = "K" + Random.Shared.Next(100000, 999999);
        const string Today = "DATEADD(ss, @s, CONVERT(datetime, CONVERT(date, GETDATE())))";
        void Call(string suffix, int s, string outIn, bool answered, int durn) =>
            Site.Query($"INSERT INTO CDR (start_time, agent_time, trunk_no, out_in, durn) VALUES ({Today}, {(answered ? Today : "NULL")}, @t, @o, @d)",
                new SqlParameter("@s", s), new SqlParameter("@t", trunk + suffix), new SqlParameter("@o", outIn), new SqlParameter("@d", durn));
        Call("a", 1, "In", true, 120);
        Call("a", 2, "Out", false, 30);
        Call("b", 3, "Out", true, 45);
        Site.Query("INSERT INTO CDR (start_time, trunk_no, out_in, durn) VALUES (DATEADD(dd, -1, GETDATE()), @t, 'Out', 10)", new SqlParameter("@t", trunk + "b"));
        try
        {
            var html = new Site().Get("Admin/QuickLinks.aspx");
            Assert.Contains($"<td>{trunk}a</td><td>2</td><td>1</td><td>1</td><td>1</td><td>150.00</td>", html);
            Assert.Contains($"<td>{trunk}b</td><td>1</td><td>0</td><td>1</td><td>1</td><td>45.00</td>", html);
        }
        finally { Site.Query("DELETE FROM CDR WHERE trunk_no LIKE @t", new SqlParameter("@t", trunk + "%")); }
    }
}
