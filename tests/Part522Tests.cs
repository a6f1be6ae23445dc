using Xunit;

// Details.aspx: the rows of a table for the phone number of the agent's current call (Session Phone_No, which only the
// agent's call screen sets; an agent session stops at the licence check here). Without a call it lists nothing.
public class Part522Tests
{
    [Fact]
    public void WithoutACallNothingIsListed()
    {
        var html = Part011Tests.Admin().Get("Details.aspx?Value=Process_1_Master");
        Assert.Contains("<form", html);
        Assert.DoesNotContain("<table", html);
    }
}
