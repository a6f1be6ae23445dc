using System.Data.SqlClient;
using Xunit;

// 389_part: Radiate/RadiateLiveReport.aspx, a live screen of the stored custom reports that its code names (9, 5, 6).
public class Part389Tests
{
    // The stored report with this id (the code names it), made with the given query where missing; returns its query.
    static string Report(int id, string query)
    {
        if (Site.Scalar("SELECT Report_Id FROM Custom_Report_Master WHERE Report_Id = @i", new SqlParameter("@i", id)) == null)
            Site.Query("SET IDENTITY_INSERT Custom_Report_Master ON; INSERT INTO Custom_Report_Master (Report_Id, Report_Name, Report_Query) VALUES (@i, @n, @q); SET IDENTITY_INSERT Custom_Report_Master OFF",
                new SqlParameter("@i", id), new SqlParameter("@n", "Live" + id), new SqlParameter("@q", query));
        return Site.Scalar("SELECT Report_Query FROM Custom_Report_Master WHERE Report_Id = @i", new SqlParameter("@i", id)).ToString();
    }

    [Fact]
    public void ProcessOneShowsReportsNineAndFive()
    {
        var nine = Site.Query(Report(9, "SELECT 'Live389Nine' AS Report")).Rows[0][0].ToString();
        var five = Site.Query(Report(5, "SELECT 'Live389Five' AS Report")).Rows[0][0].ToString();
        var html = new Site().Get("Radiate/RadiateLiveReport.aspx?PID=1");
        Assert.Contains("<td>" + nine + "</td>", html);
        Assert.Contains("<td>" + five + "</td>", html);
        Assert.DoesNotContain("<table", new Site().Get("Radiate/RadiateLiveReport.aspx?PID=7"));
    }

    // The page (like 474_part's copy) once matched the PID by a digit in it: process 12 is not process 1.
    [Fact]
    public void AnotherProcessWithTheDigitOneShowsNoReports()
    {
        Report(9, "SELECT 'Live389Nine' AS Report");
        Report(5, "SELECT 'Live389Five' AS Report");
        Assert.DoesNotContain("<table", new Site().Get("Radiate/RadiateLiveReport.aspx?PID=12"));
    }
}
