using System.Data.SqlClient;
using Xunit;

// CustomReportView.aspx: the custom report searched for on Admin/CustomReportSearch.aspx, shown as a grid.
public class Part383Tests
{
    [Fact]
    public void SearchedReportIsShown()
    {
        var n = Guid.NewGuid().ToString("N")[..8];
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Custom_Report_Master (Report_Name, Report_Query) VALUES (@n, 'SELECT Branch_Name FROM Branch_Master WHERE 1=1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "Rep" + n)));
        Site.Query("INSERT INTO Custom_report_SearchFields (Report_Id, Search_Field, Display_Field, Allow_Null, By_Other_DB, Control_Type, Order_No, Parameter) VALUES (@id, 'Branch_Name', '', 1, 0, 'Text Box', 1, '')", new SqlParameter("@id", id));
        Site.Query("INSERT INTO Branch_Master (Branch_Name) VALUES (@b)", new SqlParameter("@b", "Br" + n));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/CustomReportSearch.aspx");
        site.PostBack(new() { ["Custom_Report"] = id.ToString() }, "Custom_Report");
        site.PostBack(new() { ["Custom_Report"] = id.ToString(), ["ddlBranch_Name"] = "LIKE", ["Branch_Name"] = "Br" + n, ["ReportTo"] = "Screen", ["btnSearch"] = "Search" });

        site.Get("CustomReportView.aspx?Report_Id=" + id);

        Assert.Contains("Rep" + n, site.Html);
        Assert.Contains("<td>Br" + n + "</td>", site.Html);
    }
}
