using System.Data.SqlClient;
using Xunit;

// 119_part: SeltaVikGroup.aspx pushes a record's last call to the partner's CBRRequest service (SeltaVikCbrUrl) with its
// retry count, logs the URL in InsertURL, and on a first unreached attempt sends the SMS (SeltaVikSmsUrl).
[Collection("Outside")]
public class Part119Tests
{
    [Fact]
    public void PushesTheLastCallWithItsRetryCountAndSaysWhatIsMissing()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P119" + Guid.NewGuid().ToString("N")[..6])));
        Site.Query($"CREATE TABLE Process_{pid}_Master (Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Category varchar(50), Unique_Id varchar(50));" +
            $" CREATE TABLE Process_{pid}_Log (Log_Id int IDENTITY(1,1) NOT NULL, Master_Id int, Agent_Name varchar(50), Start_Time datetime, End_Time datetime, CallStatus varchar(50));" +
            $" CREATE TABLE Campaign_{pid}_Mapping (SrNo int IDENTITY(1,1) NOT NULL, Customer_Id int, No_Of_Attempts int)");
        var phone = "97" + Random.Shared.Next(10000000, 99999999);
        var master = Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Category, Unique_Id) VALUES (@p, 'Loan', 'U119'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Start_Time, End_Time, CallStatus) VALUES (@m, 'agent119', '2026-12-01 10:00:00', '2026-12-01 10:02:00', 'Number Busy');" +
            $" INSERT INTO Campaign_{pid}_Mapping (Customer_Id, No_Of_Attempts) VALUES (@m, 1)", new SqlParameter("@m", master));

        using var partner = new Outside("{\"statusCode\":\"200\",\"session_id\":\"S119\",\"statusMessage\":\"Received\"}");
        var html = new Site().Get($"SeltaVikGroup.aspx?Pid={pid}&Master_Id={master}");
        Assert.Contains("session_id :S119", html);
        Assert.Equal($"/CBRRequest/rest/ReceiveRequestFromClient?app_id=1&agent_name=agent119&call_endtime=2026-12-01%2010:02:00&call_starttime=2026-12-01%2010:00:00&date={DateTime.Now:yyyy-MM-dd}&mobile_no={phone}&partner_name=NSBBPO&retry_count=1&retry_desc=Number%20Busy&sub_category=Loan&unique_id=U119", partner.Requests[0].Path);
        Assert.Equal($"/EntpApp/webSmsApi/smsRequest.php?mobile_no={phone}&template_id=2", partner.Requests[1].Path);
        Assert.Equal("True", Convert.ToString(Site.Scalar("SELECT URL_HIT_STATUS FROM InsertURL WHERE CustMbNo = @p", new SqlParameter("@p", phone))));
        Assert.Equal("Master Id Required !!", new Site().Get($"SeltaVikGroup.aspx?Pid={pid}"));
    }
}
