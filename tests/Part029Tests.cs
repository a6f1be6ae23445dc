using System.Data.SqlClient;
using System.Text;
using Xunit;

// dortenoapi.aspx: the SMS log between two dates, as JSON, for a caller with the API key.
public class Part029Tests
{
    static string Post(string key, string body) => new Site().Post("dortenoapi.aspx", new StringContent(body, Encoding.UTF8, "text/plain"), key);

    [Fact]
    public void ReturnsTheSmsLogOfTheDates()
    {
        var phone = "9" + DateTime.Now.Ticks % 1000000000;
        Site.Query("INSERT INTO SMS_LOG (Log_Date, Phone_No, SMS_Message) VALUES ('2024-03-05 10:00', @Phone, 'hello')", new SqlParameter("@Phone", phone));
        var json = Post("YOUR-API-KEY", "{\"FromDate\":\"2024-03-05\",\"ToDate\":\"2024-03-06\"}");
        Assert.Contains("\"ErrorCode\":\"200\",\"Message\":\"success\"", json);
        Assert.Contains("\"Phone_No\":\"" + phone + "\"", json);
    }

    [Fact]
    public void RefusesAWrongKeyAndReversedDates()
    {
        Assert.Contains("\"Message\":\"Authorization failed\"", Post("other", "{}"));
        Assert.Contains("\"ErrorCode\":\"204\"", Post("YOUR-API-KEY", "{\"FromDate\":\"2024-03-06\",\"ToDate\":\"2024-03-05\"}"));
    }
}
