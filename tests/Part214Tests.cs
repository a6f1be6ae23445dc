using System.Data.SqlClient;
using Xunit;

// 214_part: LORDELIA/LORDELIAList.aspx, a branch's details by its id (ClientId).
public class Part214Tests
{
    [Fact]
    public void ShowsTheBranchOfTheClientId()
    {
        var name = "B" + Guid.NewGuid().ToString("N")[..8];
        var id = Site.Scalar("INSERT INTO Branch_Master (Branch_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        var site = new Site();
        Assert.Contains("<td>" + name + "</td>", site.Get("LORDELIA/LORDELIAList.aspx?ClientId=" + id));
        Assert.Contains("Client id required.", site.Get("LORDELIA/LORDELIAList.aspx"));
    }
}
