using System.Data.SqlClient;
using Xunit;

// 558_part: DeleteAMSLog.aspx, deletes the agents' AMS log between two dates after a confirm with the count.
public class Part558Tests
{
    [Fact]
    public void DeletesTheLogBetweenTheDatesAfterTheConfirm()
    {
        var agent = "a558" + DateTime.Now.Ticks % 100000;
        Site.Query("INSERT INTO AMS_Log (Log_Date, Agent_Name, State) VALUES ('2001-03-04 10:00', @a, 'Break'), ('2001-03-09 10:00', @a, 'Break')", new SqlParameter("@a", agent));
        var site = Part043Tests.SignedInAdmin();
        site.Get("DeleteAMSLog.aspx");
        site.PostBack(new() { ["AMS_Log_From"] = "04/03/2001", ["AMS_Log_To"] = "05/03/2001", ["btnDelete.x"] = "1", ["btnDelete.y"] = "1" });
        Assert.Contains("This will delete  1 records!!", site.Html);
        site.PostBack(new() { ["AMS_Log_From"] = "04/03/2001", ["AMS_Log_To"] = "05/03/2001", ["ConfirmYes"] = "Yes" });
        Assert.Equal("2001-03-09", ((DateTime)Site.Scalar("SELECT Log_Date FROM AMS_Log WHERE Agent_Name = @a", new SqlParameter("@a", agent))).ToString("yyyy-MM-dd"));
        Site.Query("DELETE FROM AMS_Log WHERE Agent_Name = @a", new SqlParameter("@a", agent));
    }

    [Fact]
    public void AsksForADate()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("DeleteAMSLog.aspx");
        site.PostBack(new() { ["btnDelete.x"] = "1", ["btnDelete.y"] = "1" });
        Assert.Contains("Select at least one 'From Date' or 'To Date'", System.Net.WebUtility.HtmlDecode(site.Html));
    }
}
