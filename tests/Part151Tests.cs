using System.Data.SqlClient;
using Xunit;

// 151_part: DynamicAppAPI.aspx, the mobile app's API; its page method SendNotificationFromFirebaseCloud pushes an incoming call to the agent's phone.
[Collection("Outside")]
public class Part151Tests
{
    [Fact]
    public void AnIncomingCallIsPushedToTheAgentsDevice()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        string agent = "A" + Guid.NewGuid().ToString("N")[..8], ext = new Random().Next(50000, 56000).ToString(), phone = "98" + new Random().Next(10000000, 99999999);
        Site.Query("INSERT INTO Admin_Agent_Master (Agent_Name, Device_Id, Pid) VALUES (@a, 'device-1', @p)", new SqlParameter("@a", agent), new SqlParameter("@p", pid));
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, Campaign_Id) VALUES (@e, @a, '1')", new SqlParameter("@e", ext), new SqlParameter("@a", agent));
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES (@n, 'Ravi')", new SqlParameter("@n", phone));
        using var fcm = new Outside("{\"success\":1}");
        new Site().PostJson("DynamicAppAPI.aspx/SendNotificationFromFirebaseCloud", "{\"PhoneNo\":\"" + phone + "\",\"ExtentionNo\":\"" + ext + "\"}");
        var push = Assert.Single(fcm.Requests);
        Assert.Equal("/fcm/send", push.Path);
        Assert.Contains("\"to\":\"device-1\"", push.Body);
        Assert.Contains(phone, push.Body);
        Assert.Equal(agent, Site.Scalar($"SELECT Agent_Id FROM Campaign_{pid}_Mapping"));
    }
}
