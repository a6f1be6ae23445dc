using System.Data.SqlClient;
using Xunit;

// 330_part: call_details_addinfo_api1.aspx (its call_details_addinfo_api.aspx.cs, built as its own page beside 378's
// API.aspx; 115_part's version of that file, which runs the query string as SQL, is call_details_addinfo_api.aspx,
// so this one takes the next name): the latest dialed lead of process 1 with the given phone number, as JSON.
public class Part330Tests
{
    [Fact]
    public void GivesTheDialedLeadOfTheNumber()
    {
        Part011Tests.Process1Tables();
        string dialed = "97" + Random.Shared.Next(10000000, 99999999), undialed = "96" + Random.Shared.Next(10000000, 99999999);
        foreach (var (phone, flag) in new[] { (dialed, 1), (undialed, 0) })
        {
            var id = Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name) VALUES (@p, 'Asha'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone));
            Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed, Last_Call_Time) VALUES (1, @id, @d, GETDATE())", new SqlParameter("@id", id), new SqlParameter("@d", flag));
        }
        var site = new Site();
        Assert.Matches($"^{{\"Message\":\"101\" ,\"Error\":\"\",\"Data\":\\[{{\"Master_Id\":\\d+,\"Phone_No\":\"{dialed}\",", site.Get("call_details_addinfo_api1.aspx?querystring=" + dialed));
        Assert.StartsWith("{\"Message\":\"101\" ,\"Error\":\"\",\"Data\":[]}", site.Get("call_details_addinfo_api1.aspx?querystring=" + undialed));
        Assert.StartsWith("{\"Message\":\"202\" ,\"Error\":\"QueryString is required\"", site.Get("call_details_addinfo_api1.aspx"));
    }
}
