using System.Data.SqlClient;
using Xunit;

// 131_part: API_PAGE1.aspx, the JSON "action" version of API_PAGE (built on 452's API_PAGE, whose INSERTRECORD it
// shares); every action stops first at its licence check.
public class Part131Tests
{
    [Fact]
    public void BlindTransferStopsAtTheLicence()
    {
        var ext = Random.Shared.Next(70000, 77000).ToString();
        var agent = "bt" + ext;
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Emp_Code, Pid, Disable) VALUES (@a, @a, 1, 0);" +
                   " INSERT INTO Admin_Extention_Master (Extention_No, Pid, Agent_Name, Unique_Id) VALUES (@e, 1, @a, 'U' + @e)",
                   new SqlParameter("@a", agent), new SqlParameter("@e", ext));
        try
        {
            var json = new Site().PostJson("API_PAGE1.aspx", "{\"action\":\"blindtransfer\",\"EmpID\":\"" + agent + "\",\"PhoneNo\":\"9811" + ext + "0\"}");
            Assert.StartsWith("\"Your software has already expired", json);
            Assert.Equal("", Site.Scalar("SELECT ISNULL(PBX_COMMAND, '') FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)));
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Admin_Agent_Master WHERE Agent_Name = @a",
                       new SqlParameter("@a", agent), new SqlParameter("@e", ext));
        }
    }
}
