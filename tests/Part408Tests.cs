using Xunit;

// 408_part: Update/CDRAbandonCallTrigger.aspx builds the CDR trigger that sets a callback for each abandoned incoming
// call of the campaigns flagged for it.
public class Part408Tests
{
    [Fact]
    public void BuildsTheTriggerForTheFlaggedCampaigns()
    {
        Site.Query("UPDATE Campaign_Master SET Set_AutoCallback_On_Incoming_Call = 1 WHERE Campaign_Id = 1");
        try
        {
            var site = new Site();
            site.Get("Update/CDRAbandonCallTrigger.aspx");
            site.PostBack(new() { ["btnGenerateTrigger"] = "Generate Trigger" });
            Assert.Contains("Trigger Created on below Campaigns", site.Html);
            Assert.Contains("<td>Campaign1</td>", site.Html);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR'")));
        }
        finally { Site.Query("UPDATE Campaign_Master SET Set_AutoCallback_On_Incoming_Call = 0 WHERE Campaign_Id = 1"); }
    }
}
