using System.Data.SqlClient;
using Xunit;

// 499_part: Evladex/dordevoVYMOapi.aspx, where the lead app posts leads (a JSON array; a field left out is stored empty)
// with its authorization key; each lead becomes a row of dordevo_VYMO_api_data.
public class Part499Tests
{
    const string Fields = "IPAD_Lead_ID AgentName AgentID CallCenter_Allocation INTERACTION_ID Date_and_Time SIS_ID OPPORTUNITY_ID COMPANY_NAME Financial_Waiver Resident_Indian Rider1 Rider2 Rider3 Rider4 Rider5 Source_Inculcation utm_term utm_content utm_adgroup CAMCode sub_campaign MCID GAID Business_type_id Flow Lead_Type Smoker_Flag Date_of_Birth Age Gender Income Beaur_API_Flag Annual_Income NRI_Customer_Flag PAN_Number Preferred_Language SELLANEX_Employee CURNT_STATE CURNT_CITY CURNT_DISTRICT_LANDMARK CURNT_ADDRESS3 CURNT_ADDRESS2 CURNT_ADDRESS Country Existing_Policy_holder Married_Status GC_PASA_FLAG CURNT_ZIP_CODE PLAN_CODE PRODUCT_NAME SUM_ASSURED POLICY_TERM PREMIUM_PAYMENT_TERM PREMIUM_MODE PREMIUM_BASE Premium utm_campaign GST utm_medium utm_source POLICY_NO PAYMENT_ID PAYMENT_TIMESTAMP PAYMENT_STATUS PAGE_NAME EVENT_NAME additional_field4 additional_field3 additional_field2 additional_field1 Remarks cid First_Name OTP_Verified Middle_Name Last_Name Mobile_Number Email Address_Location";

    static string Post(string auth, string json) => new Site().Post("Evladex/dordevoVYMOapi.aspx", new StringContent(json, System.Text.Encoding.UTF8, "application/json"), auth);

    [Fact]
    public void StoresEachPostedLead()
    {
        var id = Guid.NewGuid().ToString("N")[..12];
        var lead = string.Join(",", Fields.Split(' ').Select(f => $"\"{f}\":\"" + (f == "IPAD_Lead_ID" ? id : f == "First_Name" ? "O'Brien" : "x") + "\"")) + ",\"Channel\":[\"web\",\"app\"]";
        var json = "[{" + lead + "},{" + lead.Replace("O'Brien", "Second") + "}]";
        Assert.Equal("{\"response\":\"Authorization header not match\",\"status\":\"202\"}", Post("wrong", json));
        Assert.Equal("{\"response\":\"success\",\"status\":\"200\"}", Post("YOUR_AUTH_TOKEN", json));
        var rows = Site.Query("SELECT First_Name, Channel FROM dordevo_VYMO_api_data WHERE IPAD_Lead_ID = @i ORDER BY First_Name", new SqlParameter("@i", id)).Rows;
        Assert.Equal("O'Brien|web,app Second|web,app", string.Join(" ", rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray))));
    }

    [Fact]
    public void StoresALeadThatOmitsOptionalFields()
    {
        var id = Guid.NewGuid().ToString("N")[..12];
        var json = "[{\"IPAD_Lead_ID\":\"" + id + "\",\"First_Name\":\"Asha\",\"Last_Name\":\"Rao\",\"Mobile_Number\":\"9800000001\"}]";
        Assert.Equal("{\"response\":\"success\",\"status\":\"200\"}", Post("YOUR_AUTH_TOKEN", json));
        Assert.Equal("Rao", Site.Scalar("SELECT Last_Name FROM dordevo_VYMO_api_data WHERE IPAD_Lead_ID = @i", new SqlParameter("@i", id)));
    }
}
