using System.Data.SqlClient;
using Xunit;

// 158_part: EMailReports.aspx builds the e-mail log report that it opens in the report preview.
public class Part158Tests
{
    [Fact]
    public void TheSearchOpensTheReportPreview()
    {
        string status = "S" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Email_Log (Log_Date, Status, User_Name, To_Email, Subject) VALUES (GETDATE(), @s, 'admin', 'a@b.c', 'Hi')", new SqlParameter("@s", status));
        var site = Part043Tests.SignedInAdmin();
        site.Get("EMailReports.aspx");
        Assert.Contains($"<option value=\"{status}\">", site.Html);
        site.PostBack(new() { ["rdoReportType"] = "Details", ["Delivery_Status"] = status, ["Email_To"] = "a@b", ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", site.Html);
    }
}
