using System.Data.SqlClient;
using Xunit;

// Radiate/JalraBexInbound.aspx: an inbound call's CLI is turned into the caller's number by the caller-ID service
// (web.config JalraBexCallerIdUrl), the lead of process 1 found or made, and the agent sent on to the call screen.
[Collection("Outside")]
public class Part431Tests
{
    [Fact]
    public void MakesTheLeadOfTheCallersNumber()
    {
        Part011Tests.Process1Tables();
        var phone = "97" + new Random().Next(10000000, 99999999);
        using var service = new Outside("+91" + phone);
        var site = new Site();
        site.Get("Radiate/JalraBexInbound.aspx?CLI=4455");
        Assert.Equal("/get_caller_id/?display_number=55501234&caller=8055501255", service.Requests.Single().Path);
        var master = Site.Scalar("SELECT Master_Id FROM Process_1_Master WHERE Phone_No = @p AND SAN_FileName = 'Incoming Call'", new SqlParameter("@p", phone));
        Assert.NotNull(master);
        Assert.Contains("callmode=incomingcall", site.Address.Query);
        Assert.EndsWith("&MasterId=" + master, site.Address.Query);
    }
}
