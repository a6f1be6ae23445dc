using System.Data.SqlClient;
using Xunit;

// 418_part: Admin/CustomReportView.aspx shows the rows of the custom report that the search screen handed over.
public class Part418Tests
{
    [Fact]
    public void ShowsTheSearchedReportsRows()
    {
        var name = "Rv" + Guid.NewGuid().ToString("N")[..8];
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Custom_Report_Master (Report_Name, Report_Query) VALUES (@n, 'SELECT Branch_Name FROM Branch_Master WHERE 1=1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Custom_report_SearchFields (Report_Id, Search_Field, Display_Field, Allow_Null, By_Other_DB, Control_Type, Order_No, Parameter) VALUES (@id, 'Branch_Name', '', 1, 0, 'Text Box', 1, '')", new SqlParameter("@id", id));
        Site.Query("INSERT INTO Branch_Master (Branch_Name) VALUES (@n)", new SqlParameter("@n", name + "Pune"));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/CustomReportSearch.aspx");
        site.PostBack(new() { ["Custom_Report"] = id.ToString() }, "Custom_Report");
        site.PostBack(new() { ["Custom_Report"] = id.ToString(), ["ddlBranch_Name"] = "LIKE", ["Branch_Name"] = name, ["ReportTo"] = "Screen", ["btnSearch"] = "Search" });
        site.Get("Admin/CustomReportView.aspx?Report_Id=" + id);
        Assert.Contains("id=\"Label4\">" + name + "<", site.Html);
        Assert.Contains("<td>" + name + "Pune</td>", site.Html);
    }

    [Fact]
    public void ExportsATicketConversationReport()
    {
        var subject = "Cv" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO TMS_Conversation_Master (Conversation_Date, Conversation_Type, Ticket_Id, [Subject], [Conversation]) VALUES (GETDATE(), 'Email', 418, @s, 'Fan repaired')", new SqlParameter("@s", subject));
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Custom_Report_Master (Report_Name, Report_Query, Allow_Export) VALUES (@n, 'SELECT Subject, Conversation FROM TMS_Conversation_Master WHERE 1=1', 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "Rc" + subject)));
        Site.Query("INSERT INTO Custom_report_SearchFields (Report_Id, Search_Field, Display_Field, Allow_Null, By_Other_DB, Control_Type, Order_No, Parameter) VALUES (@id, 'Subject', '', 1, 0, 'Text Box', 1, '')", new SqlParameter("@id", id));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/CustomReportSearch.aspx");
        site.PostBack(new() { ["Custom_Report"] = id.ToString() }, "Custom_Report");
        site.PostBack(new() { ["Custom_Report"] = id.ToString(), ["ddlSubject"] = "LIKE", ["Subject"] = subject, ["ReportTo"] = "Screen", ["btnSearch"] = "Search" });
        site.Get("Admin/CustomReportView.aspx?Report_Id=" + id);
        site.PostBack(new() { ["txtFileName"] = "conversations", ["ddlExportTo"] = ".xls", ["btnExport"] = "Export" });
        Assert.Equal("application/vnd.xls", site.ContentType);
        Assert.Contains(subject, site.Html);
    }
}
