using System.Data.SqlClient;
using Xunit;

// 167_part: documentmaster.aspx, the admin screen of the document types and their codes (VW_Document_Master).
public class Part167Tests
{
    [Fact]
    public void SavesADocumentTypeWithItsCodeOnceOnly()
    {
        var type = "Doc " + Guid.NewGuid().ToString("N")[..6];
        var admin = Part043Tests.SignedInAdmin();
        Assert.Contains("Record saved sucessfully!!", Part042Tests.AddAndSave(admin, "documentmaster.aspx", new() { ["RegistrationType"] = type, ["DocumentCode"] = "D167" }));
        Assert.Contains("Record already Exists.", Part042Tests.AddAndSave(admin, "documentmaster.aspx", new() { ["RegistrationType"] = type, ["DocumentCode"] = "D168" }));
        Assert.Equal("D167", Assert.Single(Site.Query("SELECT DocumentCode FROM VW_Document_Master WHERE Document_Type = @t", new SqlParameter("@t", type)).Rows.Cast<System.Data.DataRow>())[0]);
    }
}
