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

    // INSERTRECORD (api_page.InsertRecord.aspx.cs) is built into API_PAGE, whose page serves it without the licence check.
    [Fact]
    public void InsertRecordTakesARecordWithoutTheOptionalKeys()
    {
        Part011Tests.Process1Tables();
        var phone = "98131" + Random.Shared.Next(10000, 99999);
        var json = new Site().PostJson("API_PAGE.aspx?RequestFor=INSERTRECORD", "{\"Process_ID\":\"1\",\"Campaign_ID\":\"1\",\"phoneNo\":\"" + phone + "\",\"SrNo\":\"0\",\"IsFileWise\":\"0\"}");
        Assert.Equal("{\"Response_Code\":\"200\",\"Response_Data\":\"Success\"}", json);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Campaign_1_Mapping c JOIN Process_1_Master m ON m.Master_Id = c.Customer_Id WHERE m.Phone_No = @p AND c.Campaign_Id = 1", new SqlParameter("@p", phone))));
    }
}
