using System.Data.SqlClient;
using Xunit;

// 582_part: pyramidapi.aspx posts a saved call of process 1 (its lead and disposition) to the lead portal and shows
// the portal's answer.
[Collection("Outside")]
public class Part582Tests
{
    [Fact]
    public void PostsTheLeadToThePortal()
    {
        Part011Tests.Process1Tables("EMailid,Customer_City,TC_Name,Source_Of_Candidate");
        var phone = "97" + Random.Shared.Next(10000000, 99999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name, EMailid, Customer_City, TC_Name, Source_Of_Candidate) VALUES (@p, 'Asha', 'a@x.in', 'Pune', 'tc1', 'Web'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, Remarks) VALUES (@m, GETDATE(), 'Interested', 'call later'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        using var portal = new Outside("{\"status\":\"ok\"}");
        var reply = new Site().Get("pyramidapi.aspx?LogId=" + log);
        Assert.Equal("{\"status\":\"ok\"}", reply.Trim());
        var body = portal.Requests.Single().Body;
        foreach (var part in new[] { "name=\"full_name\"", "Asha", phone, "Pune", "Interested", "call later" })
            Assert.Contains(part, body);
    }

    [Fact]
    public void AnUnknownCallIsAnError()
    {
        Assert.StartsWith("Error:", new Site().Get("pyramidapi.aspx?LogId=0"));
    }
}
