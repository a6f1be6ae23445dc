using System.Data.SqlClient;
using Xunit;

// ViewScript.aspx: shows an e-mail template's content (stored HTML-encoded) as HTML.
public class Part018Tests
{
    [Fact]
    public void ShowsTheTemplateContentDecoded()
    {
        var name = "View" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Site.Query("INSERT INTO Email_Template(Template_Name,Email_Subject,Email_Content) VALUES(@n,'s','&lt;b&gt;Dear customer&lt;/b&gt;')", new SqlParameter("@n", name));
        Assert.Contains("<b>Dear customer</b>", new Site().Get("ViewScript.aspx?TempName=" + name));
    }
}
