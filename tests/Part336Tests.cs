using System.Data.SqlClient;
using Xunit;

// 336_part: Evladex/dordevoapijson.aspx, which stores policies posted as JSON and logs the ones it can't store.
public class Part336Tests
{
    static string Post(string auth, string body) => new Site().Post("Evladex/dordevoapijson.aspx", new StringContent(body), auth);

    [Fact]
    public void PoliciesAreStoredAndIncompleteOnesLogged()
    {
        Assert.Equal("{\"response\":\"Authorization header not match\",\"code\":\"202\"}", Post("wrong", "{}"));
        var policy = "P" + Guid.NewGuid().ToString("N")[..8];
        var fields = new[] { "Insured_Name", "Insured_Mobile_Number", "Insured_Email_ID", "Proposer_details", "Base_SA", "Base_Outstanding_PT", "Base_PPT", "Base_Premium",
            "Base_Premium_Payment_Frequency", "Name_of_the_Rider", "Rider_SA", "Rider_PT", "Rider_PPT", "Rider_Premium", "PASA_Name_of_the_Rider", "PASA_Rider_SA", "PASA_Rider_PT", "PASA_Rider_PPT", "PASA_Rider_Premium" };
        var json = "{\"Policy_Number\":\"" + policy + "\"," + string.Join(",", fields.Select(f => $"\"{f}\":\"{f}-v\"")) + "}";
        Assert.Equal("{\"response\":\"001-" + policy + "\"}", Post("YOUR_AUTH_KEY", json));
        var row = Site.Query("SELECT Insured_Name, PASA_Rider_Premium FROM dordevo_json_api_data WHERE Policy_Number = @p", new SqlParameter("@p", policy)).Rows[0];
        Assert.Equal("Insured_Name-v", row["Insured_Name"]);
        Assert.Equal("PASA_Rider_Premium-v", row["PASA_Rider_Premium"]);
        Assert.Equal("{\"response\":\"002-" + policy + "x\"}", Post("YOUR_AUTH_KEY", "{\"Policy_Number\":\"" + policy + "x\"}"));
        Assert.Single(Site.Query("SELECT Error FROM DORDEVO_API_ERROR_LOG WHERE LeadId = @l", new SqlParameter("@l", policy + "x")).Rows);
    }
}
