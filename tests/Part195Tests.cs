using System.Data.SqlClient;
using Xunit;

// 195_part: Evladex/reverseapiotpsale.aspx, the OTP-sale report API: checks the caller and the dates, logs failures.
public class Part195Tests
{
    static string Post(string auth, string body) => new Site().Post("Evladex/reverseapiotpsale.aspx", new StringContent(body), auth);

    [Fact]
    public void DatesAreCheckedAndFailuresLogged()
    {
        var auth = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_USER_ID:YOUR_PASSWORD"));
        Assert.Contains("\"invalid Authorization\"", Post("Basic eDp5", "{}"));
        Assert.Contains("\"ToDate cant be less than FromDate\"", Post(auth, "{\"FromDate\":\"12-10-2026\",\"ToDate\":\"12-01-2026\"}"));
        var marker = Guid.NewGuid().ToString("N");
        // The report procedure's name is left blank in the code, so the report call fails and the request is logged.
        Assert.Contains("\"there is some error\"", Post(auth, "{\"FromDate\":\"12-01-2026\",\"ToDate\":\"12-13-2026\",\"Ref\":\"" + marker + "\"}"));
        Assert.NotNull(Site.Scalar("SELECT error FROM OTP_Reverse_API_Log WHERE Request LIKE @r", new SqlParameter("@r", "%" + marker + "%")));
    }
}
