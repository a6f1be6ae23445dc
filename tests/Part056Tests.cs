using System.Data.SqlClient;
using Xunit;

// Admin/CustomReportSearch.aspx: a custom report's search fields, built from Custom_report_SearchFields, submitted.
public class Part056Tests
{
    [Fact]
    public void SearchOpensTheReportAndIsLogged()
    {
        var name = "Rep" + Guid.NewGuid().ToString("N")[..8];
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Custom_Report_Master (Report_Name, Report_Query) VALUES (@n, 'SELECT * FROM Branch_Master WHERE 1=1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Custom_report_SearchFields (Report_Id, Search_Field, Display_Field, Allow_Null, By_Other_DB, Control_Type, Order_No, Parameter) VALUES (@id, 'Branch_Name', '', 1, 0, 'Text Box', 1, '')", new SqlParameter("@id", id));
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/CustomReportSearch.aspx");
        site.PostBack(new() { ["Custom_Report"] = id.ToString() }, "Custom_Report");
        Assert.Contains("name=\"Branch_Name\"", site.Html);
        site.PostBack(new() { ["Custom_Report"] = id.ToString(), ["ddlBranch_Name"] = "LIKE", ["Branch_Name"] = "Pun", ["ReportTo"] = "Screen", ["btnSearch"] = "Search" });
        Assert.Contains("window.open('CustomReportView.aspx?Report_Id=" + id + "')", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Log WHERE Log_Desc = @d", new SqlParameter("@d", "Custom Report:" + name + ";Submitted"))));
    }
}
