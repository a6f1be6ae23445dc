using System.Data.SqlClient;
using Xunit;

// 158_part: cp/EMailReports.aspx builds the e-mail log report that it opens in the report preview beside it
// (cp/PreviewReport.aspx, whose e-mail branches show it).
public class Part158Tests
{
    [Fact]
    public void TheSearchShowsTheMailsInThePreview()
    {
        string status = "S" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Email_Log (Log_Date, Status, User_Name, From_Email, To_Email, Subject, Email_Message) VALUES (GETDATE(), @s, 'admin', 'f@b.c', 'one@b.c', 'Hi one', '<b>first</b>'), "
            + "(GETDATE(), @s, 'admin', 'f@b.c', 'two@b.c', 'Hi two', '<i>second</i>')", new SqlParameter("@s", status));
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/EMailReports.aspx");
        Assert.Contains($"<option value=\"{status}\">", site.Html);
        site.PostBack(new() { ["rdoReportType"] = "Details", ["Delivery_Status"] = status, ["Email_To"] = "@b", ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", site.Html);
        site.Get("cp/PreviewReport.aspx?recordPerPageQ=0");
        Assert.Matches($"<td>one@b.c</td><td>Hi one</td><td>first</td><td>{status}</td>[\\s\\S]*<td>two@b.c</td><td>Hi two</td><td>second</td><td>{status}</td>", site.Html);

        site.Get("cp/EMailReports.aspx");
        site.PostBack(new() { ["rdoReportType"] = "Details", ["Delivery_Status"] = status, ["Email_To"] = "nobody@", ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        Assert.Contains("No Record Found!!", site.Get("cp/PreviewReport.aspx?recordPerPageQ=0"));
    }
}
