using System.Net.Http;
using Xunit;

// DorteNo/apfapi.aspx: gives a partner, who names the key, a process and a period, the calls of that process in JSON.
public class Part109Tests
{
    static string Post(string key, string json) => new Site().Post("DorteNo/apfapi.aspx", new StringContent(json), key);

    [Fact]
    public void CallsOfTheProcessInThePeriodAreReturned()
    {
        Part102Tests.CallLog("9800044444", "Sale");
        var body = "{\"FromDate\":\"2020-01-01 00:00:00\",\"ToDate\":\"2099-01-01 00:00:00\",\"ProcessName\":\"Process1\"}";

        var json = Post("YOUR_AUTHORIZATION_KEY", body);

        Assert.StartsWith("{\"ErrorCode\":\"200\",\"ErrorMessage\":\"success\",\"Response\":[{\"Process_Name\":\"Process1\"", json);
        Assert.Contains("\"Phone_No\":\"9800044444\",", json);
        Assert.Contains("\"ErrorCode\":\"104\"", Post("other", body));
    }
}
