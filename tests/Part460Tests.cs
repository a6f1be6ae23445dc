using System.Data.SqlClient;
using Xunit;

// 460_part: CKBirlaleadsquared.aspx, an after-save hook: looks the call's phone up in LeadSquared (web.config
// LeadSquaredApiUrl, the recording stand-in here); a number with no lead gets the lead and its call activity created.
[Collection("Outside")]
public class Part460Tests
{
    // A call of 125 seconds on process 1, its master and its log; returns the master's id.
    static int CallWithLog(out string phone)
    {
        Part011Tests.Process1Tables("Patient_Name", "did_no");
        phone = "97" + Random.Shared.Next(10000000, 99999999);
        var m = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Patient_Name) VALUES (@p, 'Meera'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Phone_No, Agent_Name, Start_Time, End_Time, CallType, Call_Connected, CallStatus, Remarks) VALUES (@m, @p, 'agent1', GETDATE(), DATEADD(SECOND, 125, GETDATE()), 'Received', 1, 'Interested', 'call back')",
            new SqlParameter("@m", m), new SqlParameter("@p", phone));
        return m;
    }

    // Mono can leave an earlier request's thread abort on the worker thread, which then aborts the page's first call to
    // the service, logged with an empty answer (the service always answers): like a browser user, reload.
    static string Open(int m, Outside crm)
    {
        string html = null;
        for (int reload = 0; reload < 3; reload++)
        {
            Site.Query("DELETE FROM Ck_Cydatix_LeadSquadLog WHERE MasterId = @m", new SqlParameter("@m", m));
            lock (crm.Requests) crm.Requests.Clear();
            html = new Site().Get("CKBirlaleadsquared.aspx?PID=1&masterId=" + m);
            if (Convert.ToString(Site.Scalar("SELECT TOP 1 Response FROM Ck_Cydatix_LeadSquadLog WHERE MasterId = @m ORDER BY LogDate", new SqlParameter("@m", m))) != "")
                break;
        }
        return html;
    }

    [Fact]
    public void ANumberWithNoLeadGetsTheLeadCreatedWithItsCall()
    {
        var m = CallWithLog(out var phone);

        using var crm = new Outside("[]");
        var html = Open(m, crm);

        Assert.Contains("Error in search Phone No []", html);
        Assert.Equal(2, crm.Requests.Count);
        Assert.StartsWith("/v2/LeadManagement.svc/RetrieveLeadByPhoneNumber?", crm.Requests[0].Path);
        Assert.Contains("&phone=" + phone + "&", crm.Requests[0].Path);
        Assert.StartsWith("/v2/ProspectActivity.svc/CreateCustom?", crm.Requests[1].Path);
        Assert.Contains(phone, crm.Requests[1].Body);
        Assert.Contains("\"Value\":\"Interested\"", crm.Requests[1].Body);
        Assert.Contains("call back", crm.Requests[1].Body);
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Ck_Cydatix_LeadSquadLog WHERE MasterId = @m AND Request NOT LIKE '%YOUR_SECRET_KEY%'", new SqlParameter("@m", m))));
    }

    [Fact]
    public void AnErrorFromTheSearchIsShownAndTheLeadIsCreated()
    {
        var m = CallWithLog(out _);

        using var crm = new Outside("{\"Status\":\"Error\",\"ExceptionMessage\":\"busy\"}", status: 500);
        var html = Open(m, crm);

        Assert.Contains("Error in search Phone No APIError :", html);
        Assert.Equal(2, crm.Requests.Count);
        Assert.StartsWith("/v2/ProspectActivity.svc/CreateCustom?", crm.Requests[1].Path);
    }
}
