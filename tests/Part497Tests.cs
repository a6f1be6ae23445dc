using Xunit;

// 497_part: EvvatraLead.aspx, a customer's lead board for the agent. Its board reads the agent's campaign, set only by
// an agent's sign-in (behind the licence check here); its page opens with the customer's extension 137 in the session,
// and its DialNumber page method hands the number to that extension when it is idle.
public class Part497Tests
{
    [Fact]
    public void DialsFromTheIdleExtension()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Extention_Master WHERE Extention_No = '137') INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('137');" +
            "UPDATE Admin_Extention_Master SET CRM_State = 'Idle', State = NULL, API_NO = NULL WHERE Extention_No = '137'");
        var site = new Site();
        site.Get("EvvatraLead.aspx");
        Assert.Equal("{\"d\":\"Dial Successfully\"}", site.PostJson("EvvatraLead.aspx/DialNumber", "{\"PhoneNo\":\"9811122233\"}"));
        Assert.Equal("9811122233|Manual", string.Join("|", Site.Query("SELECT API_NO, State FROM Admin_Extention_Master WHERE Extention_No = '137'").Rows[0].ItemArray));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Busy' WHERE Extention_No = '137'");
        Assert.Equal("{\"d\":\"you are on Busy\"}", site.PostJson("EvvatraLead.aspx/DialNumber", "{\"PhoneNo\":\"1\"}"));
    }
}
