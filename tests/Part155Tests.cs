using System.Data.SqlClient;
using Xunit;

// 155_part: Evladex/Evladex_FaceBookReverseAPI.aspx reports a qualified lead back to the lead form's events API.
[Collection("Outside")]
public class Part155Tests
{
    const string Page = "Evladex/Evladex_FaceBookReverseAPI.aspx";

    static string Lead(int income, int age)
    {
        string id = Guid.NewGuid().ToString("N")[..12];
        Site.Query("INSERT INTO Tbl_MaxOTPFacebook (Leadgen_id, Income, Phone_number, Full_name, dob) VALUES (@i, @n, '9876543210', 'Ravi', DATEADD(YY, -@a, GETDATE()))",
            new SqlParameter("@i", id), new SqlParameter("@n", income), new SqlParameter("@a", age));
        return id;
    }

    [Fact]
    public void AQualifiedLeadIsReported()
    {
        string id = Lead(5, 30);
        using var fb = new Outside("{\"events_received\":1}");
        Assert.Equal("{\"Response\":\"200\",\"Additional_Info\":{\"events_received\":1}}", new Site().Get(Page + "?RequestFor=VerifyLead&LeadGenId=" + id));
        var sent = Assert.Single(fb.Requests);
        Assert.Equal("/fb/events", sent.Path);
        Assert.Contains("\"event_name\":\"Lead\"", sent.Body);
        Assert.Contains("\"lead_id\":\"" + id + "\"", sent.Body);
        Assert.Equal("VERIFYLEAD", Site.Scalar("SELECT HitFrom FROM API_LOG WHERE Request LIKE @r", new SqlParameter("@r", "%" + id + "%")));
    }

    [Fact]
    public void ALeadOutsideTheRulesIsNotReported()
    {
        string id = Lead(5, 60);
        using var fb = new Outside("{}");
        Assert.Equal("{\"Response\":\"201\",\"Additional_Info\":\"No Record Found\"}", new Site().Get(Page + "?RequestFor=VerifyLead&LeadGenId=" + id));
        Assert.Empty(fb.Requests);
        Assert.Equal("{\"Response\":\"1001\",\"Additional_Info\":\"RequestFor Required!!\"}", new Site().Get(Page));
    }
}
