using System.Data.SqlClient;
using Xunit;

// 375_part: TalriTo/TalriTo_GetUpdateLead.aspx (its TalriTo_GetUpdateLead.aspx.cs, built as its own page beside 588's
// TalriTo/GetUpdateLead.aspx; class renamed TalriTo_TalriTo_GetUpdateLead): with MasterId, SrNo and PhoneNo it takes
// a token, looks the lead up at the partner by its (encoded) phone number and product, and writes what comes back
// into process 1's master row; without SrNo it hands the number to manual dialing.
[Collection("Outside")]
public class Part375Tests
{
    [Fact]
    public void LooksTheLeadUpByPhoneAndUpdatesIt()
    {
        Part011Tests.Process1Tables();
        Part092Tests.Table("Process_1_Master", "Product varchar(50), name varchar(100), email varchar(100), alt_mobile_1 varchar(16), alt_email_1 varchar(100), never_call varchar(10), mobile_is_bogus varchar(10), preferred_mobile varchar(10)");
        var phone = "93" + Random.Shared.Next(10000000, 99999999);
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Product) VALUES (@p, 'term'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        using var partner = new Outside("{\"access_token\":\"T3750\",\"success\":true,\"data\":{\"name\":\"Ravi Kumar\",\"email\":\"ravi@x.in\",\"alt_mobile_1\":\"9811100009\",\"never_call\":false,\"mobile_is_bogus\":true,\"_preferred_mobile\":2}}");

        var site = new Site();
        site.Get($"TalriTo/TalriTo_GetUpdateLead.aspx?MasterId={id}&PhoneNo={phone}");
        Assert.Equal($"/CallTransfer.aspx?callmode=manualdialing&Caller_Id={phone}&MasterId={id}", site.Address.PathAndQuery);
        Assert.Empty(partner.Requests);

        site.Get($"TalriTo/TalriTo_GetUpdateLead.aspx?MasterId={id}&SrNo=1&PhoneNo={phone}");
        var lookup = partner.Requests.Single(r => r.Method == "GET");
        Assert.Matches("^/apis/outsourced/get-lead-data/teldatec/\\d{10}/term$", lookup.Path);
        Assert.Equal("Bearer T3750", lookup.Headers["Authorization"]);
        Assert.Equal("Ravi Kumar|ravi@x.in|9811100009||False|True|2", string.Join("|", Site.Query("SELECT name, email, alt_mobile_1, alt_email_1, never_call, mobile_is_bogus, preferred_mobile FROM Process_1_Master WHERE Master_Id = @m", new SqlParameter("@m", id)).Rows[0].ItemArray));
    }
}
