using System.Data.SqlClient;
using Xunit;

// Admin/EmailTemplate.aspx: the e-mail template master (add, save, duplicate names refused, attachments uploaded; a file
// that the server would run as a page is refused).
public class Part025Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Page()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/EmailTemplate.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "1", [C + "imgBtnAdd.y"] = "1" });
        return site;
    }

    static string Save(Site site, string name) =>
        site.PostBack(new() { [C + "Template_Name"] = name, [C + "Email_Subject"] = "Offer", [C + "txtEmail_Content"] = "<p>O'Brien</p>", [C + "imgBtnSave.x"] = "1", [C + "imgBtnSave.y"] = "1" });

    [Fact]
    public void AddsATemplate()
    {
        var name = "Tpl" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Assert.Contains("Record saved sucessfully!!", Save(Page(), name));
        var row = Site.Query("SELECT Email_Subject,Email_Content FROM Email_Template WHERE Template_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("Offer", row["Email_Subject"]);
        Assert.Equal("&lt;p&gt;O&#39;Brien&lt;/p&gt;", row["Email_Content"]);
    }

    [Fact]
    public void RefusesATemplateNameThatExists()
    {
        var name = "Dup" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Save(Page(), name);
        Assert.Contains("Record already Exists.", Save(Page(), name));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Email_Template WHERE Template_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void UploadsAnAttachementButNotAPageFile()
    {
        var site = Page();
        var name = "Att" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Save(site, name);
        site.PostBackFile(new() { [C + "Attachement_Description"] = name, [C + "btnUpload"] = "Upload" }, C + "Attachement_Path", "prices.txt", "Price list"u8.ToArray());
        Assert.Contains("Attachement uploaded successfully.", site.Html);
        site.PostBackFile(new() { [C + "Attachement_Description"] = name + "b", [C + "btnUpload"] = "Upload" }, C + "Attachement_Path", "prices.aspx", "Price list"u8.ToArray());
        Assert.Contains("Invalid Attachement type.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM EmailTemplate_Attachement WHERE Attachement_Description = @d", new SqlParameter("@d", name + "b"))));
    }
}
