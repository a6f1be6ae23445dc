using System.Data.SqlClient;
using Xunit;

// 555_part: ExportToExcel.aspx (ExportToExcel), the Excel download of the rows that a page (here the cp/home dashboard)
// left in the session: given once as an .xls attachment, then refused.
public class Part555Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void TheDashboardRowsDownloadOnce()
    {
        var name = "D" + Guid.NewGuid().ToString("N")[..8];
        var id = Convert.ToString(Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, IsEditable, Only_Last_Call_Log, Show_In_New_Window, Dashboard_Query) VALUES (@n, 1, 0, 0, 0, @q); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", name), new SqlParameter("@q", "SELECT Process_Name, '" + name + "' Marker FROM Process WHERE 1 = 1 $$Condition$$")));
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/home.aspx");
        site.PostBack(new() { [P + "DashBoardList"] = id }, P + "DashBoardList");
        site.PostBack(new() { [P + "DashBoardList"] = id, [P + "btnFilter"] = "Filter" });
        site.PostBack(new() { [P + "DashBoardList"] = id, [P + "printExcel.x"] = "2", [P + "printExcel.y"] = "2" });
        Assert.Equal("application/vnd.xls", site.ContentType);
        Assert.Contains("<td>" + name + "</td>", site.Html);
        site.Get("ExportToExcel.aspx");
        Assert.Contains("Invalid Request!!", site.Html);
    }
}
