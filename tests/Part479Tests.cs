using System.Data.SqlClient;
using Xunit;

// BranchDetail.aspx: the details of the branch named in the link.
public class Part479Tests
{
    [Fact]
    public void ShowsTheBranch()
    {
        var name = "Branch" + DateTime.Now.Ticks % 100000000;
        var id = Site.Scalar("INSERT INTO Branch_Master (Branch_Name, Contact_Person) VALUES (@n, 'Ravi'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        Assert.Contains(name, new Site().Get("BranchDetail.aspx?BranchId=" + id));
    }
}
