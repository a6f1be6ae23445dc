using System.Data.SqlClient;
using Xunit;

// 369_part: IRCTC/IRCTC.aspx, whose page method GetTemplate gives the Hindi and English templates of a sub-type.
public class Part369Tests
{
    [Fact]
    public void GetTemplateGivesTheSubtypesTemplates()
    {
        var name = "Refund " + Guid.NewGuid().ToString("N")[..6];
        Site.Query("INSERT INTO SUBType_Master (Subtype_Name, Template_INHindi, Template_INEnglish) VALUES (@n, N'वापसी', 'Your refund is on its way')", new SqlParameter("@n", name));
        var reply = new Site().PostJson("IRCTC/IRCTC.aspx/GetTemplate", "{\"Subtype\":\" " + name + " \"}");
        var d = System.Text.Json.JsonDocument.Parse(reply).RootElement.GetProperty("d").GetString();
        var row = System.Text.Json.JsonDocument.Parse(d).RootElement[0];
        Assert.Equal("वापसी", row.GetProperty("Template_INHindi").GetString());
        Assert.Equal("Your refund is on its way", row.GetProperty("Template_INEnglish").GetString());
    }
}
