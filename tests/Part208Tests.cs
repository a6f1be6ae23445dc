using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// LanromexEmailTemplateConfig.aspx: which e-mail template goes to whom for each disposition.
public class Part208Tests
{
    [Fact]
    public void AddedRowIsSaved()
    {
        var subject = "Tpl" + Guid.NewGuid().ToString("N")[..8];
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Email_Template (Email_Subject, Email_Content) VALUES (@s, 'Hi'); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", subject)));
        var site = Part011Tests.Admin();
        site.Get("LanromexEmailTemplateConfig.aspx");
        site.PostBack(new(), "LinkButtonAddLink1");
        var last = Regex.Matches(site.Html, @"name=""(gvEmailTemplateMaster\$ctl\d+\$)Email_To_Type""").Select(m => m.Groups[1].Value).Last();
        site.PostBack(new() { [last + "Master_Table_Disposition"] = "complaint", [last + "Master_Table_Sub_Disposition"] = "complaint-crc", [last + "Email_To_Type"] = "Dealer",
            [last + "EMail_Template_Id"] = id.ToString(), ["imgBtnSave.x"] = "2", ["imgBtnSave.y"] = "2" });
        var row = Site.Query("SELECT Master_Table_Sub_Disposition, Email_To_Type FROM Lanromex_Email_Template_Master WHERE EMail_Template_Id = @id", new SqlParameter("@id", id)).Rows[0];
        Assert.Equal("complaint-crc", row[0]);
        Assert.Equal("Dealer", row[1]);
    }
}
