using System.Data.SqlClient;
using Xunit;

// 486_part: quaravex.aspx, which looks a process 1 caller up in the CRM gateway, stores the contact's id, profile and
// names on the lead, and opens the transfer screen.
[Collection("Outside")]
public class Part486Tests
{
    [Fact]
    public void StoresTheGatewaysContactOnTheLead()
    {
        Part011Tests.Process1Tables("vid varchar(200), profile_url varchar(200), firstname varchar(200), lastname varchar(200)");
        var phone = "96" + DateTime.Now.ToString("HHmmssfff").Substring(0, 8);
        var id = Convert.ToString(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        using var crm = new Outside("{\"status\":\"true\",\"data\":{\"vid\":\"501\",\"profile-url\":\"http://crm/501\",\"properties\":{\"firstname\":{\"value\":\"Ann\"},\"lastname\":{\"value\":\"O'Lee\"}}}}");
        var site = new Site();
        site.Get("quaravex.aspx?MasterId=" + id);
        Assert.Equal("/api/get_hubspot_contact", crm.Requests[0].Path);
        Assert.Contains(phone, crm.Requests[0].Body);
        Assert.StartsWith("/CallTransfer.aspx?callmode=manualdialing&Caller_Id=", site.Address.PathAndQuery);
        var row = Site.Query("SELECT vid, profile_url, firstname, lastname FROM Process_1_Master WHERE Master_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal("501|http://crm/501|Ann|O'Lee", string.Join("|", row.ItemArray));
    }
}
