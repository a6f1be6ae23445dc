using System.Data;
using System.Data.SqlClient;
using Xunit;

// The SQL Server stand-in (stubs/SqlServer) reached through SqlClient as the pages reach it: T-SQL forms that the pages
// send, which must come back as SQL Server answers them. Each test works on tables of its own and drops them.
public class StandInTests
{
    readonly string n = "SI" + Guid.NewGuid().ToString("N")[..8];

    static int NonQuery(string sql)
    {
        using var con = new SqlConnection(Site.Db);
        using var cmd = new SqlCommand(sql, con);
        con.Open();
        return cmd.ExecuteNonQuery();
    }

    static string[] Column(string sql) => Site.Query(sql).Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToArray();

    [Fact]
    public void SelectNameEqualsExpressionNamesTheColumn()
    {
        var t = Site.Query("SELECT x = COUNT(*), [A B] = sum(case when Pid > 0 then 1 else 0 end), y = (SELECT z = max(Pid) FROM Process) FROM Process");
        Assert.Equal(new[] { "x", "A B", "y" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(Convert.ToInt32(t.Rows[0]["x"]), Convert.ToInt32(t.Rows[0]["A B"]));
    }

    [Fact]
    public void ConvertingANumberToIntTruncates()
    {
        Assert.Equal(new object[] { 12, 3, -2, -7L }, Site.Query("SELECT CONVERT(int, 12.6), CAST(3.7 AS int), CAST(-2.5 AS int), CONVERT(bigint, -7.9e0)").Rows[0].ItemArray);
    }

    [Fact]
    public void AStatementAfterACteCountsItsRows()
    {
        Site.Query($"CREATE TABLE {n} (id int, v int); INSERT INTO {n} VALUES (1, 0), (2, 0), (3, 5)");
        try
        {
            Assert.Equal(2, NonQuery($"WITH c AS (SELECT id FROM {n} WHERE v = 0) UPDATE {n} SET v = 1 WHERE id IN (SELECT id FROM c)"));
            Assert.Equal(3, NonQuery($"WITH c (id, v) AS (SELECT id + 10, v FROM {n}) INSERT INTO {n} SELECT id, v FROM c"));
            Assert.Equal(2, NonQuery($"WITH c AS (SELECT * FROM {n} WHERE v = 5) DELETE FROM c"));
        }
        finally { Site.Query($"DROP TABLE {n}"); }
    }

    // AFTER INSERT, UPDATE: the body sees the statement's rows as INSERTED and DELETED, UPDATE(col) says whether the
    // statement set the column, the body's own change to its table fires it no more (RECURSIVE_TRIGGERS off), and the
    // body's row counts add to the statement's, as SQL Server's do without SET NOCOUNT ON.
    [Fact]
    public void ATriggerActsOnTheRowsOfEachStatement()
    {
        Site.Query($"CREATE TABLE {n} (id int IDENTITY(1,1) PRIMARY KEY, name varchar(20), v int); CREATE TABLE {n}_log (what varchar(50))");
        try
        {
            NonQuery($@"CREATE TRIGGER {n}_tr ON {n} AFTER INSERT, UPDATE AS
                BEGIN
                    INSERT INTO {n}_log SELECT 'new ' + name + ' ' + CAST(v AS varchar) FROM INSERTED
                    INSERT INTO {n}_log SELECT 'old ' + name + ' ' + CAST(v AS varchar) FROM DELETED
                    IF UPDATE(v) UPDATE {n} SET v = v + 100 WHERE id IN (SELECT id FROM INSERTED)
                END");
            Assert.Equal(2 + 2 + 0 + 2, NonQuery($"INSERT INTO {n} (name, v) VALUES ('a', 1), ('b', 2)"));
            NonQuery($"UPDATE {n} SET name = 'c' WHERE v = 101");
            Assert.Equal(new[] { "new a 1", "new b 2", "new c 101", "old a 101" }, Column($"SELECT what FROM {n}_log ORDER BY what"));
            Assert.Equal(new[] { "c 101", "b 102" }, Column($"SELECT name + ' ' + CAST(v AS varchar) FROM {n} ORDER BY id"));
        }
        finally { Site.Query($"DROP TABLE {n}; DROP TABLE {n}_log"); }
    }

    [Fact]
    public void ACatchBlockGetsTheErrorOfItsTryBlock()
    {
        var r = Site.Query("BEGIN TRY SELECT 1 / 0 END TRY BEGIN CATCH SELECT ERROR_NUMBER(), ERROR_MESSAGE() END CATCH").Rows[0];
        Assert.Equal(8134, Convert.ToInt32(r[0]));
        Assert.Contains("zero", Convert.ToString(r[1]));
    }

    // UPPER/LOWER of a column, a text column of a work table and two strings compare without regard to case, as under
    // SQL Server's default collation; LIKE still matches.
    [Fact]
    public void CharacterDataComparesWithoutRegardToCase()
    {
        Site.Query($"CREATE TABLE {n} (name varchar(20)); INSERT INTO {n} VALUES ('abc'), ('ABC'), ('xyz'); SELECT 'aBc' + '' AS v INTO {n}_w");
        try
        {
            Assert.Equal(new[] { "2", "2", "2", "2" }, Column($"SELECT COUNT(*) FROM {n} WHERE UPPER(name) = 'abc' UNION ALL SELECT COUNT(*) FROM {n} WHERE LOWER(name) = 'ABC' " +
                $"UNION ALL SELECT COUNT(*) FROM {n} JOIN {n}_w ON name = v UNION ALL SELECT COUNT(*) FROM {n} WHERE name LIKE 'AB%'"));
            Assert.Equal("yes", Site.Scalar("DECLARE @x varchar(10) = 'ABC'; IF @x = 'abc' SELECT 'yes' ELSE SELECT 'no'"));
        }
        finally { Site.Query($"DROP TABLE {n}; DROP TABLE {n}_w"); }
    }

    // SQL Server pads the shorter string with spaces before comparing, so trailing spaces make no difference to =, <> or a key.
    [Fact]
    public void TrailingSpacesMakeNoDifferenceToAComparison()
    {
        Site.Query($"CREATE TABLE {n} (name varchar(20) PRIMARY KEY); INSERT INTO {n} VALUES ('abc  '), ('xyz')");
        try
        {
            Assert.Equal(new object[] { 1, 0 }, Site.Query("SELECT CASE WHEN 'abc ' = 'abc' THEN 1 ELSE 0 END, CASE WHEN 'abc ' <> 'abc' THEN 1 ELSE 0 END").Rows[0].ItemArray);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM {n} WHERE name = 'abc'")));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM {n} WHERE name = 'xyz '")));
            Assert.Equal("yes", Site.Scalar("DECLARE @x varchar(10) = 'abc  '; IF @x = 'abc' SELECT 'yes' ELSE SELECT 'no'"));
            Assert.Throws<SqlException>(() => Site.Query($"INSERT INTO {n} VALUES ('xyz ')"));
        }
        finally { Site.Query($"DROP TABLE {n}"); }
    }

    // A DataTable passed to a procedure (TDS type 0xF3) arrives as a table of the parameter's table type, read as @name.
    [Fact]
    public void ATableValuedParameterReachesTheProcedureAsATable()
    {
        Site.Query($"CREATE TYPE {n}_rows AS TABLE (Phone varchar(20), Note nvarchar(max))");
        Site.Query($"CREATE PROCEDURE {n}_p @rows {n}_rows READONLY, @tag varchar(10) AS SELECT @tag + ':' + Phone + ':' + ISNULL(Note, '-') FROM @rows ORDER BY Phone");
        try
        {
            var rows = new DataTable();
            rows.Columns.Add("a"); rows.Columns.Add("b");
            rows.Rows.Add("9000000002", null); rows.Rows.Add("9000000001", "it's");
            using var con = new SqlConnection(Site.Db);
            using var cmd = new SqlCommand(n + "_p", con) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@rows", rows);
            cmd.Parameters.AddWithValue("@tag", "t");
            var got = new DataTable();
            new SqlDataAdapter(cmd).Fill(got);
            Assert.Equal(new[] { "t:9000000001:it's", "t:9000000002:-" }, got.Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }
        finally { Site.Query($"DROP PROCEDURE {n}_p; DROP TYPE {n}_rows"); }
    }

    // A batch that begins with a procedure's bracketed name calls it (EXEC implied) with the arguments after it; its name in any case.
    [Fact]
    public void ABatchThatBeginsWithAProcedureNameCallsIt()
    {
        Site.Query($"CREATE PROCEDURE {n}_p @a varchar(10), @b int AS SELECT @a + ':' + CAST(@b AS varchar)");
        try { Assert.Equal("x:2", Site.Scalar($"[{n.ToUpperInvariant()}_P] 'x', 2")); }
        finally { Site.Query($"DROP PROCEDURE {n}_p"); }
    }

    // AVG of whole numbers is a whole number, truncated toward zero, as SQL Server gives it; of decimals it keeps the fraction.
    [Fact]
    public void AnAverageOfWholeNumbersIsAWholeNumber()
    {
        var r = Site.Query("SELECT AVG(x), AVG(-x), AVG(CAST(x AS decimal(10,2))) FROM (VALUES (1), (2), (2)) v(x)").Rows[0];
        Assert.Equal((1L, -1L), (Convert.ToInt64(r[0]), Convert.ToInt64(r[1])));
        Assert.Equal(1.67m, Math.Round((decimal)r[2], 2));
    }

    // A select item's alias names its column as written, though the item spells that name otherwise.
    [Fact]
    public void AnAliasNamesItsColumnAsWritten()
    {
        var t = Site.Query("SELECT CONVERT(varchar, log_date, 103) Log_Date, CASE WHEN n = 'a' THEN 1 END [N], status AS STATUS FROM (SELECT GETDATE() log_date, 'a' n, 'x' status) q");
        Assert.Equal(new[] { "Log_Date", "N", "STATUS" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
    }
}
