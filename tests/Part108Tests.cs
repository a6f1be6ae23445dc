using Xunit;

// WrapUpTime.aspx: the page method GetWrapUp tells the agent console whether its extension is in wrap-up.
public class Part108Tests
{
    [Fact]
    public void ExtensionInWrapUpAnswersOne()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Extention_Master WHERE Extention_No = '7108') INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('7108')");
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'WrapUp' WHERE Extention_No = '7108'");

        Assert.Equal("{\"d\":\"1\"}", new Site().PostJson("WrapUpTime.aspx/GetWrapUp", "{\"ExtNo\":\"7108\"}"));
    }
}
