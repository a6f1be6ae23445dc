using System.Data.SqlClient;
using Xunit;

// Admin/UserLogReport.aspx: the users' activity log, by date, user and words of the entry.
public class Part104Tests
{
    [Fact]
    public void SearchListsTheUsersEntriesOfToday()
    {
        var text = "Report " + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO User_Log (Log_Date, User_Id, Log_Desc) VALUES (GETDATE(), 1, @t)", new SqlParameter("@t", text + " opened"));
        var site = Part011Tests.Admin();
        site.Get("Admin/UserLogReport.aspx");

        site.PostBack(new() { ["ctl00$ContentPlaceHolder1$ddlFromDate"] = ">=", ["ctl00$ContentPlaceHolder1$Rec_Dt_From"] = DateTime.Now.ToString("d/MM/yyyy"), ["ctl00$ContentPlaceHolder1$User_Name"] = "1", ["ctl00$ContentPlaceHolder1$Desc"] = text, ["ctl00$ContentPlaceHolder1$btnSearch.x"] = "2", ["ctl00$ContentPlaceHolder1$btnSearch.y"] = "2" });

        Assert.Contains("<td>1</td><td>admin</td><td>" + DateTime.Now.ToString("dd/MM/yyyy"), site.Html);
        Assert.Contains("<td>" + text + " opened</td>", site.Html);
    }
}
