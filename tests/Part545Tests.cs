using Xunit;

// 545_part: the pieces (calltransferford) of CallTransferLanromex.aspx, with 199_part's, that fill the page's lists when the agent changes a
// field: the State field fills the dealer search's cities (process 164) and the model search's lists, the Car field the
// car's versions. The fields are the agent's process's; the agent's sign-in stops at the expired licence, so the page
// finds no process.
public class Part545Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceFindsNoProcessOnTheLanromexPage()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("CallTransferLanromex.aspx");

        Assert.Contains("Process Not Found !!", site.Html);
        Assert.Contains("name=\"ddlDealerSearchCityMaster\"", site.Html);
    }
}
