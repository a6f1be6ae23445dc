using System.Data.SqlClient;
using Xunit;

// 237_part: SyroTroTemplateConfig.aspx (SyroTroTemplateConfig): maps a disposition / sub-disposition and receiver to
// the SMS template that the after-save hooks send.
public class Part237Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AnAddedRowIsSavedAsTheTemplateMapping()
    {
        int template = Convert.ToInt32(Site.Scalar("INSERT INTO Template_Master (Template_Type, Template_Name, Template_Text) VALUES ('SMS', @n, 'Thanks <<Phone_No>>'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "T237" + Guid.NewGuid().ToString("N")[..6])));
        var site = Part043Tests.SignedInAdmin();
        site.Get("SyroTroTemplateConfig.aspx");
        site.PostBack(new(), P + "LinkButtonAddLink1");
        // The added row is the grid's last.
        var row = System.Text.RegularExpressions.Regex.Matches(site.Html, "name=\"(" + System.Text.RegularExpressions.Regex.Escape(P) + "gvSMSTemplateMaster\\$ctl\\d+\\$)SMS_To_Type\"").Last().Groups[1].Value;
        site.PostBack(new() { [row + "Master_Table_Disposition"] = "complaint", [row + "Master_Table_Sub_Disposition"] = "complaint-service", [row + "SMS_To_Type"] = "Customer", [row + "SMS_Template_Id"] = template.ToString(), [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Details saved successfully.", site.Html);
        Assert.Equal("complaint-service", Site.Scalar("SELECT Master_Table_Sub_Disposition FROM SyroTro_Template_Master WHERE SMS_Template_Id = @t AND Master_Table_Disposition = 'complaint' AND SMS_To_Type = 'Customer'", new SqlParameter("@t", template)));
    }
}
