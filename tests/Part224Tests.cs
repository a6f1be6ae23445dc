using System.Data.SqlClient;
using Xunit;

// 224_part: AfterSaveUrlTalviRa.aspx, after a "Sale Closed" call sends the policy (process 1's master and latest log)
// to the partner portal (TalviRaPolicyUpdateUrl, here Outside) and shows its answer.
[Collection("Outside")]
public class Part224Tests
{
    [Fact]
    public void ASaleIsSentToThePortal()
    {
        Part011Tests.Process1Tables("Tenure,date_of_birth1,net_premium,coverage1,sum_assured1,TEAM,Lead_ID,Email,City1,LOB,Company_Name,Product_Name,Premium,proposal_no,Policy_No,Date_Of_Closure,bookedby_id,Remark");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Lead_ID, Customer_Name, coverage1, TEAM, date_of_birth1, Date_Of_Closure) VALUES ('9808322400', 'L224', 'Ravi', '2 Adults & 1 Child', 'T7', '1990-04-05', '2026-01-02'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus) VALUES (@m, GETDATE(), 'Sale Closed')", new SqlParameter("@m", master));

        using (var portal = new Outside("Success"))
        {
            Assert.StartsWith("Success", new Site().Get($"AfterSaveUrlTalviRa.aspx?MasterId={master}&Disposition=Sale%20Closed"));
            var sent = portal.Requests.Single().Path;
            Assert.StartsWith("/policies/update-policies.php?LID=L224&Name=Ravi&PhoneNumber=9808322400", sent);
            Assert.Contains("&policy_date=2026-01-02&", sent);
            Assert.Contains("&DOB=1990-04-05&", sent);
            Assert.Contains("&Coverage=1110&TL_ID=T7&", sent);
        }
        Assert.StartsWith("Record Not Found !!", new Site().Get("AfterSaveUrlTalviRa.aspx?MasterId=0&Disposition=Sale%20Closed"));
    }
}
