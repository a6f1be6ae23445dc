using System.Data.SqlClient;
using Xunit;

// 211_part: what its copy of CallTransfer adds, moved into the built class (211_part/src/CallTransfer.BankIfscLookup.aspx.cs): the
// call page's bank look-ups over process 10's bank list (cities, branches, IFSC codes, a code's bank details, and
// the searches by part of a location or code), and the TMS host address from Company_Setup.
public class Part211Tests
{
    static string Call(string method, string json) => new Site().PostJson("CallTransfer.aspx/" + method, json);

    [Fact]
    public void BankLookUpsNarrowByStateCityAndBranch()
    {
        Part092Tests.KeepPid(10);
        Site.Table("Process_10_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Bank_Name varchar(100), State varchar(50), City varchar(50), Branch varchar(50), Location varchar(50), IFSC_Code varchar(20)");
        var id = Random.Shared.Next(100000, 999999).ToString();
        string bank = "B211_" + id, state = "S" + id, code = "IF" + id;
        foreach (var (city, branch, location, ifsc) in new[] { ("Pune", "Camp", "MG Road", code + "1"), ("Mumbai", "Fort", "Fort Area", code + "2"), ("Pune", "Aundh", "ITI Road", code + "3") })
            Site.Query("INSERT INTO Process_10_Master (Bank_Name, State, City, Branch, Location, IFSC_Code) VALUES (@b, @s, @c, @br, @l, @i)",
                new SqlParameter("@b", bank), new SqlParameter("@s", state), new SqlParameter("@c", city), new SqlParameter("@br", branch), new SqlParameter("@l", location), new SqlParameter("@i", ifsc));
        Assert.Equal("{\"d\":[\"Mumbai\",\"Pune\"]}", Call("GetCity", "{\"State\":\"" + state + "\"}"));
        Assert.Equal("{\"d\":[\"Aundh\"]}", Call("GetBranch", "{\"Bank\":\"" + bank + "\",\"State\":\"" + state + "\",\"City\":\"Pune\",\"Location\":\"ITI Road\"}"));
        Assert.Equal("{\"d\":[\"" + code + "1\"]}", Call("GetIFSC", "{\"Bank\":\"" + bank + "\",\"State\":\"" + state + "\",\"City\":\"Pune\",\"Branch\":\"Camp\"}"));
        Assert.Equal("{\"d\":[\"" + bank + "\",\"" + state + "\",\"Mumbai\",\"Fort\",\"Fort Area\"]}", Call("GetBankDetails", "{\"IFSC\":\"" + code + "2\"}"));
        Assert.Equal("{\"d\":[]}", Call("GetBankDetails", "{\"IFSC\":\"NO" + code + "\"}"));
        Assert.Equal("{\"d\":[\"MG Road\",\"ITI Road\"]}", Call("SearchLocation", "{\"Bank\":\"" + bank + "\",\"State\":\"" + state + "\",\"City\":\"Pune\",\"Location\":\"Road\"}"));
        Assert.Equal(3, Call("SearchIFSC", "{\"IFSC_Code\":\"" + code + "\"}").Split(code).Length - 1);
    }

    [Fact]
    public void GivesTheTmsHostAddress()
    {
        var url = Site.Scalar("SELECT TmsHostUrl FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET TmsHostUrl = 'http://127.0.0.1:8080/TMS211/'");
        try { Assert.Equal("{\"d\":\"http://127.0.0.1:8080/TMS211/\"}", Call("GetTMSHostUrl", "{}")); }
        finally { Site.Query("UPDATE Company_Setup SET TmsHostUrl = @u", new SqlParameter("@u", url ?? DBNull.Value)); }
    }
}
