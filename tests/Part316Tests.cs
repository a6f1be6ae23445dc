using System.Data.SqlClient;
using Xunit;

// FcsAftersave.aspx: sends the agent on to the portal with the agent's key and the phone number.
public class Part316Tests
{
    [Fact]
    public void AgentAndPhoneGoToThePortalWithTheAgentsKey()
    {
        var key = Convert.ToString(Site.Scalar("SELECT Agent_Desc FROM Admin_Agent_Master WHERE Agent_Name = @a", new SqlParameter("@a", "agent1")));
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = http.GetAsync(Site.Url + "/FcsAftersave.aspx?Agentname=agent1&PhoneNo=9876543210").Result;
        Assert.Equal(System.Net.HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("http://portal.example/Home/Home/Login?AuthKey=" + key + "&MobileNo=9876543210", response.Headers.Location.OriginalString);
        Assert.Contains("Either Phone No or Agent Name is blank", new Site().Get("FcsAftersave.aspx?Agentname=agent1"));
    }
}
