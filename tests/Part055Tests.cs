using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// DrabetixSMSTemplateConfig.aspx: which SMS template goes to whom for each kind of call.
public class Part055Tests
{
    [Fact]
    public void AddedRowIsSavedAndIncompleteRowsAreDropped()
    {
        var name = "Tpl" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Template_Master (Template_Type, Template_Name, Template_Text) VALUES ('SMS', @n, 'Hi')", new SqlParameter("@n", name));
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("DrabetixSMSTemplateConfig.aspx");
        const string P = "ctl00$ContentPlaceHolder1$";
        site.PostBack(new(), P + "LinkButtonAddLink1");
        var rows = Regex.Matches(site.Html, @"name=""(ctl00\$ContentPlaceHolder1\$gvEmailTemplateMaster\$ctl\d+\$)Main_Type""").Select(m => m.Groups[1].Value).ToList();
        var id = Regex.Match(site.Html, @"<option value=""(\d+)"">" + name + "<").Groups[1].Value;
        var last = rows[^1];
        site.PostBack(new() { [last + "Main_Type"] = "Lead", [last + "Email_To_Type"] = "Customer", [last + "EMail_Template_Id"] = id, [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        var stored = Site.Query("SELECT Main_Type, Email_To_Type FROM Drabetix_SMS_Template_Master WHERE EMail_Template_Id = @id", new SqlParameter("@id", int.Parse(id)));
        Assert.Equal(1, stored.Rows.Count);
        Assert.Equal("Lead", stored.Rows[0][0]);
        Assert.Equal("Customer", stored.Rows[0][1]);
        // The grid's blank first row ("No Field Added.") comes back as "--Select--" and is not stored.
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Drabetix_SMS_Template_Master WHERE Main_Type = '--Select--' OR Main_Type IS NULL")));
    }
}
