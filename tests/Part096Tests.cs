using System.Data.SqlClient;
using Xunit;

// 096_part: the CallTransfer members that the built call page lacks (096_part/src/CallTransfer.WhatsAppAndVideo.aspx.cs). Its page method
// runs without the agent's session: the WhatsApp send from the call log (SendMessageToWa, to the campaign's OMNI agent
// URL). The buttons (video call, attended transfer) need an agent session, which the licence check stops.
[Collection("Outside")]
public class Part096Tests
{
    [Fact]
    public void SendsTheWhatsAppMessageToTheCampaignsOmniAgentAndLogsIt()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P096" + Guid.NewGuid().ToString("N")[..6]);
        // The campaign in the session, chosen as the admin chooses it on the trunk monitor.
        Part011Tests.Process1Tables();
        var cid = Convert.ToInt32(Site.Scalar("SELECT MIN(Campaign_Id) FROM Campaign_Master WHERE Process_Id = 1"));
        var site = Part043Tests.SignedInAdmin();
        site.Get("TrunkMonitoring.aspx");
        site.PostBack(new() { [Part043Tests.P + "Process_Name"] = "1" }, Part043Tests.P + "Process_Name");
        site.PostBack(new() { [Part043Tests.P + "Process_Name"] = "1", [Part043Tests.P + "Campaign_Name"] = cid.ToString(), [Part043Tests.P + "btnSubmit"] = "Submit" });
        Site.Query("INSERT INTO OMNI_Setup (CID, WhatsAppNo, Agent_Url) VALUES (@c, '919800009600', 'http://127.0.0.1:8091/omni/agent.js')", new SqlParameter("@c", cid));
        try
        {
            using var omni = new Outside("{\"status\":\"sent\"}");
            var reply = site.PostJson("CallTransfer.aspx/SendMessageToWa", "{\"msg\":\"Your order ships today\",\"PhoneNo\":\"9800009601\",\"msgType\":\"Text\",\"CrmUID\":\"C96\",\"PID\":\"" + pid + "\",\"WAAPI\":\"\",\"isChat\":false}");
            Assert.Equal("/omni/sendtowa.aspx", omni.Requests[0].Path);
            Assert.Contains("\"whatsapp_no\":\"919800009600\",\"type\":\"text\",\"message\":\"Your order ships today\"", omni.Requests[0].Body);
            Assert.StartsWith("{\"d\":\"{\\\"status\\\":\\\"sent\\\"}", reply);
            Assert.Equal("Agent", Site.Scalar($"SELECT SendBy FROM Process_{pid}_Omni WHERE Session_Id = 'C96' AND Msg = 'Your order ships today'"));
        }
        finally { Site.Query("DELETE FROM OMNI_Setup WHERE CID = @c AND WhatsAppNo = '919800009600'", new SqlParameter("@c", cid)); }
    }
}
