using System.Data.SqlClient;
using Xunit;

// Script.aspx: shows a call script, stored HTML-encoded, as markup.
public class Part188Tests
{
    [Fact]
    public void ScriptIsShownDecoded()
    {
        var id = Site.Scalar("INSERT INTO Script_Master (Script_Name, Script) VALUES ('Greet', @s); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", "&lt;b&gt;Namaste from Asha&lt;/b&gt;"));
        var html = new Site().Get("Script.aspx?ScriptId=" + id);
        Assert.Contains("<b>Namaste from Asha</b>", html);
    }
}
