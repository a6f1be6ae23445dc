using Xunit;

// intermidate.aspx: the step between the agent's login and the agent console.
public class Part209Tests
{
    [Fact]
    public void PassesOnToTheAgentConsole()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = http.GetAsync(Site.Url + "/intermidate.aspx").Result;
        Assert.Equal(302, (int)response.StatusCode);
        Assert.EndsWith("/AgentConsole.aspx", response.Headers.Location.ToString());
    }
}
