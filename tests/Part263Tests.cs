using System.Data.SqlClient;
using Xunit;

// 263_part: lorrarioaftersave.aspx, the after-save hook that adds the saved call's customer as a lead on the dialer
// (LorrarioDataAPI) and logs the answer in AfterSave_API_LOG.
[Collection("Outside")]
public class Part263Tests
{
    [Fact]
    public void TheCustomerIsAddedAsALeadAndLogged()
    {
        Part011Tests.Process1Tables("NAME,title,middle_initial,House_no_flat_Building_name,Steet_Name_Locality,Landmark,City_Name,Pincode,ALTERNATE_NUMBER,Email,Ownership");
        int logId = Convert.ToInt32(Site.Scalar(@"INSERT INTO Process_1_Master (Phone_No, NAME, City_Name, Email) VALUES ('9800026326', 'Ravi', 'Pune', 'r@x.in');
            INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, Remarks) VALUES (SCOPE_IDENTITY(), '9800026326', GETDATE(), 'call back'); SELECT SCOPE_IDENTITY()"));
        using var api = new Outside("SUCCESS: add_lead LEAD HAS BEEN ADDED");
        var site = new Site();
        site.Get($"lorrarioaftersave.aspx?LogId={logId}");
        Assert.Equal("SUCCESS: add_lead LEAD HAS BEEN ADDED", site.Html);
        var (method, path, _, body) = Assert.Single(api.Requests);
        Assert.Equal("POST /vicidial/elision_api.php", method + " " + path);
        Assert.Contains($"function=add_lead&source=external&user=api&pass=YOUR_API_PASSWORD&source_id={logId}&vendor_lead_code=PrileLia&phone_number=9800026326", body);
        Assert.Contains("&first_name=Ravi&", body);
        Assert.Contains("&city=Pune&", body);
        Assert.Contains("&comments=call%20back", body);
        Assert.Equal("SUCCESS: add_lead LEAD HAS BEEN ADDED", Site.Scalar("SELECT Res_Data FROM AfterSave_API_LOG WHERE Log_Id = @l", new SqlParameter("@l", logId)));
    }

    [Fact]
    public void AnUnknownLogIsLoggedAsNotFound()
    {
        Part011Tests.Process1Tables();
        new Site().Get("lorrarioaftersave.aspx?LogId=99999999");
        Assert.Equal("data not found", Site.Scalar("SELECT TOP 1 Res_Data FROM AfterSave_API_LOG WHERE Log_Id = 99999999 ORDER BY Id DESC"));
    }
}
