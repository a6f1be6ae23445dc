using Xunit;

// 155_part: Evladex/Evladex_FaceBookReverseAPI.aspx reports a lead's outcome back to the lead form's events API.
public class Part155Tests
{
    const string Page = "Evladex/Evladex_FaceBookReverseAPI.aspx";

    [Fact]
    public void ARequestWithoutItsKeyIsRefused()
    {
        Assert.Equal("{\"Response\":\"1001\",\"Additional_Info\":\"RequestFor Required!!\"}", new Site().Get(Page));
        Assert.Contains("\"1002\"", new Site().Get(Page + "?RequestFor=VerifyLead"));
        Assert.Contains("\"1000\"", new Site().Get(Page + "?RequestFor=Other"));
    }
}
