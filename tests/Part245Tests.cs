using System.Data.SqlClient;
using System.Net;
using Xunit;

// 245_part: Evladex/UpdateFromValtaNo.aspx, the lead partner's outcome push for process 20's records, by phone number.
public class Part245Tests
{
    static string Post(string auth, string body) => new Site().Post("Evladex/UpdateFromValtaNo.aspx", new StringContent(body), auth);

    [Fact]
    public void OutcomeIsStoredAndANegativeOneIsCalledAgain()
    {
        Part229Tests.Process20Tables();
        var phone = "98" + DateTime.Now.Ticks % 100000000;
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_20_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Campaign_20_Mapping (Customer_Id, Dialed) VALUES (@m, 1)", new SqlParameter("@m", id));

        var answer = Post("basic <AUTHORIZATION_TOKEN>", "[{\"LEADID\":\"L1\",\"Phone_No\":\"" + phone + "\",\"Outcome\":\"Not Convienced\",\"Outcome_From_VYMO\":\"No\",\"Failure_Reason\":\"Price\",\"ADM_Name\":\"Ravi\",\"ADM_Phone\":\"9000\",\"ADM_Code\":\"A1\"},"
            + "{\"LEADID\":\"L2\",\"Phone_No\":\"1\",\"Outcome\":\"x\",\"Outcome_From_VYMO\":\"\",\"Failure_Reason\":\"\",\"ADM_Name\":\"\",\"ADM_Phone\":\"\",\"ADM_Code\":\"\"}]");

        Assert.Equal("[{\"response\":\"SUCCESS\",\"Phone_No\":\"" + phone + "\"},{\"response\":\"Phone no not found\",\"Phone_No\":\"1\"}]", answer);
        var row = Site.Query("SELECT Outcome, LeadId, ADM_Code FROM Process_20_Master WHERE Master_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal(new object[] { "Not Convienced", "L1", "A1" }, row.ItemArray);
        var map = Site.Query("SELECT Dialed, Call_Again_Type FROM Campaign_20_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", id)).Rows[0];
        Assert.Equal(new object[] { false, "Appointment outcome negative" }, map.ItemArray);
    }

    // A successful outcome comes without a failure reason: the record is still updated.
    [Fact]
    public void ARecordWithoutAnOptionalFieldIsStored()
    {
        Part229Tests.Process20Tables();
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_20_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));

        var answer = Post("basic <AUTHORIZATION_TOKEN>", "[{\"LEADID\":\"L3\",\"Phone_No\":\"" + phone + "\",\"Outcome\":\"Converted\",\"Outcome_From_VYMO\":\"Yes\",\"ADM_Name\":\"Ravi\",\"ADM_Phone\":\"9000\",\"ADM_Code\":\"A1\"}]");

        Assert.Equal("[{\"response\":\"SUCCESS\",\"Phone_No\":\"" + phone + "\"}]", answer);
        Assert.Equal("Converted", Site.Scalar("SELECT Outcome FROM Process_20_Master WHERE Master_Id = @m", new SqlParameter("@m", id)));
    }

    [Fact]
    public void AWrongAuthorizationIsRefused()
    {
        Assert.Equal("[{\"response\":\"Authorization header not match\",\"Phone_No\":\"\"}]", Post("basic other", "[]"));
    }
}
