using System.Data.SqlClient;
using Xunit;

// 038_part: what its copy of Admin/LiveMonitoring.aspx adds, moved into the built page: a notification to an agent
// is logged in Notification_Log, and one to an agent on the mobile app (emr_check) is pushed through Firebase
// (setting FcmSendUrl) to the agent's device instead of the extension's notification column.
[Collection("Outside")]
public class Part038Tests
{
    [Fact]
    public void MobileAgentsNotificationIsPushedToTheDevice()
    {
        string id = Random.Shared.Next(100000, 999999).ToString(), mobile = "m" + id, desk = "d" + id;
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Device_Id) VALUES (@a, @dev); INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, emr_check) VALUES (@e1, @a, 1); INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, emr_check) VALUES (@e2, @b, 0)",
            new SqlParameter("@a", mobile), new SqlParameter("@b", desk), new SqlParameter("@dev", "DEV" + id), new SqlParameter("@e1", "81" + id), new SqlParameter("@e2", "82" + id));
        try
        {
            using var fcm = new Outside("{\"success\":1,\"failure\":0}");
            var site = Part043Tests.SignedInAdmin();
            Assert.Equal("{\"d\":\"Notification sent successfully !!\"}", site.PostJson("Admin/LiveMonitoring.aspx/SendNotification", "{\"AgentName\":\"" + mobile + "\",\"notification\":\"Take a break\",\"CampaignIds\":[\"1\"]}"));
            var push = Assert.Single(fcm.Requests);
            Assert.Equal("/fcm/send", push.Path);
            Assert.Contains("\"to\":\"DEV" + id + "\"", push.Body);
            Assert.Contains("\"body\":\"Take a break\"", push.Body);
            Assert.Equal("{\"d\":\"SUCCESS\"}", site.PostJson("Admin/LiveMonitoring.aspx/SendNotification", "{\"AgentName\":\"" + desk + "\",\"notification\":\"desk note\",\"CampaignIds\":[\"1\"]}"));
            Assert.Single(fcm.Requests);
            Assert.Equal("desk note", Site.Scalar("SELECT Admin_notification FROM Admin_Extention_Master WHERE Agent_Name = @b", new SqlParameter("@b", desk)));
            Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Notification_Log WHERE Agent IN (@a, @b)", new SqlParameter("@a", mobile), new SqlParameter("@b", desk))));
        }
        finally { Site.Query("DELETE FROM Admin_Extention_Master WHERE Agent_Name IN (@a, @b)", new SqlParameter("@a", mobile), new SqlParameter("@b", desk)); }
    }
}
