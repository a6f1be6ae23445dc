using System.Data.SqlClient;
using System.Web;
using Xunit;

// 248_part: aftersaveurlnsb.aspx (its aftersaveurlnsb.aspx.cs, built as its own page beside 224's AfterSaveUrlTalviRa):
// after a Positive/Negative/Hold call of process 17, the master's latest call that was not missed is posted to the partner's DialerSync.aspx
// (setting NsbDialerSyncUrl) and logged in InsertURL with how the post went.
[Collection("Outside")]
public class Part248Tests
{
    [Fact]
    public void LatestProcess17CallIsPostedAndLogged()
    {
        Part092Tests.KeepPid(17);
        Site.Table("Process_17_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), CUSTOMER_NO varchar(16), HLD varchar(50), Negative varchar(50), no_Of_Attempt_master int, Appid varchar(20)");
        Site.Table("Process_17_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Agent_Name varchar(50), Start_Time datetime, CallStatus varchar(50), Remarks varchar(100)");
        string phone = "98" + Random.Shared.Next(10000000, 99999999);
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_17_Master (Phone_No, CUSTOMER_NO, HLD, Negative, no_Of_Attempt_master, Appid) VALUES (@p, @p, 'later', '', 2, 'APP1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_17_Log (Master_Id, Agent_Name, Start_Time, CallStatus, Remarks) VALUES (@m, 'agent1', DATEADD(dd, 1, GETDATE()), 'Hold', 'busy')", new SqlParameter("@m", id));
        using var partner = new Outside("Record Saved");

        Assert.StartsWith("Error : Disposition Required", new Site().Get("aftersaveurlnsb.aspx?MasterId=" + id));
        var html = new Site().Get($"aftersaveurlnsb.aspx?MasterId={id}&Disposition=Hold");

        Assert.Contains($"/DialerSync.aspx?CallerNo={phone}&LoginName=agent1&MOBILENO={phone}&calldate=", html);
        Assert.Contains(partner.Requests, r => r.Path.StartsWith($"/DialerSync.aspx?CallerNo={phone}&LoginName=agent1") && r.Path.EndsWith("&callStatus=Hold&HoldRemark=later&NegativeRemark=&Attempt=2&Remark=busy&Appid=APP1"));
        Assert.Equal("True|Saved|Hold", string.Join("|", Site.Query("SELECT URL_HIT_STATUS, error_msg, InwardStatus FROM InsertURL WHERE CustMbNo = @p", new SqlParameter("@p", phone)).Rows[0].ItemArray));
        Site.Query("DELETE FROM Process_17_Log WHERE Master_Id = @m", new SqlParameter("@m", id));
    }

    // Process 17's tables anew, with a master of each phone given and its calls (status, start in days from now), by phone.
    static Dictionary<string, int> Masters(params (string Phone, string Status, int Days)[] calls)
    {
        Part092Tests.KeepPid(17);
        Site.Table("Process_17_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), CUSTOMER_NO varchar(16), HLD varchar(50), Negative varchar(50), no_Of_Attempt_master int, Appid varchar(20)");
        Site.Table("Process_17_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Agent_Name varchar(50), Start_Time datetime, CallStatus varchar(50), Remarks varchar(100)");
        var ids = new Dictionary<string, int>();
        foreach (var c in calls)
        {
            if (!ids.ContainsKey(c.Phone))
                ids[c.Phone] = Convert.ToInt32(Site.Scalar("INSERT INTO Process_17_Master (Phone_No, CUSTOMER_NO, HLD, Negative, no_Of_Attempt_master, Appid) VALUES (@p, @p, 'later', '', 2, 'APP1'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", c.Phone)));
            Site.Query("INSERT INTO Process_17_Log (Master_Id, Agent_Name, Start_Time, CallStatus, Remarks) VALUES (@m, 'agent1', DATEADD(dd, @d, GETDATE()), @s, 'busy & later')",
                new SqlParameter("@m", ids[c.Phone]), new SqlParameter("@d", c.Days), new SqlParameter("@s", c.Status));
        }
        return ids;
    }

    [Fact]
    public void TheGivenMastersCallIsPosted()
    {
        string phone = "97" + Random.Shared.Next(10000000, 99999999), other = "96" + Random.Shared.Next(10000000, 99999999);
        var ids = Masters((phone, "Hold", 0), (other, "Hold", 1));
        using var partner = new Outside("Record Saved");
        new Site().Get($"aftersaveurlnsb.aspx?MasterId={ids[phone]}&Disposition=Hold");
        Assert.Contains(partner.Requests, r => r.Path.Contains("CallerNo=" + phone));
        Assert.DoesNotContain(partner.Requests, r => r.Path.Contains("CallerNo=" + other));
    }

    [Fact]
    public void AMissedCallIsNotPosted()
    {
        string phone = "95" + Random.Shared.Next(10000000, 99999999);
        var ids = Masters((phone, "Hold", 0), (phone, "Missed", 1));
        using var partner = new Outside("Record Saved");
        new Site().Get($"aftersaveurlnsb.aspx?MasterId={ids[phone]}&Disposition=Hold");
        Assert.Equal("Hold", HttpUtility.ParseQueryString(partner.Requests.Single(r => r.Path.Contains("CallerNo=" + phone)).Path.Split('?')[1])["callStatus"]);
    }

    [Fact]
    public void RemarksKeepTheirAmpersands()
    {
        string phone = "94" + Random.Shared.Next(10000000, 99999999);
        var ids = Masters((phone, "Hold", 0));
        using var partner = new Outside("Record Saved");
        new Site().Get($"aftersaveurlnsb.aspx?MasterId={ids[phone]}&Disposition=Hold");
        Assert.Equal("busy & later", HttpUtility.ParseQueryString(partner.Requests.Single(r => r.Path.Contains("CallerNo=" + phone)).Path.Split('?')[1])["Remark"]);
    }
}
