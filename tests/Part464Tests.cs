using System.Data.SqlClient;
using Xunit;

// 464_part: Admin/ChurnDataMasterIdWise.aspx: sets the given leads' last dialed mapping rows of a process to call again.
public class Part464Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void CallAgainResetsTheDialedRowsOfTheGivenMasterIds()
    {
        Part011Tests.Process1Tables();
        var m = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9800000464'); SELECT SCOPE_IDENTITY()"));
        var sr = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (1, @m, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", m)));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ChurnDataMasterIdWise.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = "1" }, P + "ddlProcess");
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "MasterIds"] = "," + m + ",", [P + "btnCallAgain"] = "Call Again" });
        Assert.Contains(">1 Records set to call again.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Campaign_1_Mapping WHERE SrNo = @s AND Dialed = 0 AND Call_Again_Time IS NOT NULL", new SqlParameter("@s", sr))));
    }

    [Fact]
    public void AMasterIdThatIsNoNumberIsRefused()
    {
        Part011Tests.Process1Tables();
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ChurnDataMasterIdWise.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = "1" }, P + "ddlProcess");
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "MasterIds"] = "5,x7", [P + "btnCallAgain"] = "Call Again" });
        Assert.Contains("not a master_id :x7", site.Html);
    }
}
