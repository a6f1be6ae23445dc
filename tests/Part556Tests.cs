using Xunit;

// 556_part: AuthIdsResponse.aspx (AuthIdsResponse), the customer's look-up of the last disposition of each lead
// (LEAP_AUTH_ID) in its process 1, logged in JALRABEX_LOG. The seed's process 1 has no tables of its own (and tests
// make none by hand), so here the look-up answers with the query's error, as the code's error branch gives it.
public class Part556Tests
{
    [Fact]
    public void TheLookUpAnswersAndIsLogged()
    {
        var id = "A" + Guid.NewGuid().ToString("N")[..8];
        int before = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM JALRABEX_LOG WHERE Response_For = 'Search'"));
        var answer = new Site().PostJson("AuthIdsResponse.aspx", "{\"Authids\":[\"" + id + "\"]}");
        Assert.Matches("^\\[\\{\"Authid\":(\"" + id + "\",\"Disposition\":\"NAN\"|null,\"Disposition\":\"Error :)", answer);
        Assert.Equal(before + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM JALRABEX_LOG WHERE Response_For = 'Search'")));
    }
}
