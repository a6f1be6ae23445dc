using System.Data.SqlClient;
using Xunit;

// 259_part: getcallerid.aspx, the caller id set on an extension.
public class Part259Tests
{
    [Fact]
    public void GivesTheExtensionsCallerId()
    {
        string ext = "9" + System.Guid.NewGuid().ToString("N")[..6].ToUpper();
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Caller_Id) VALUES (@e, '4420001111')", new SqlParameter("@e", ext));
        var site = new Site();
        Assert.Equal("4420001111", site.Get("getcallerid.aspx?ext=" + ext));
        Assert.Equal("Extention Required", site.Get("getcallerid.aspx"));
    }
}
