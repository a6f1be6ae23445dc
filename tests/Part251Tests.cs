using System.Data.SqlClient;
using Xunit;

// 251_part: ExternalAPI1.aspx (its ExternalAPI.aspx.cs, a version of the external API whose answers are plain text
// and which reads UpdateCampaign, SubDisposition and CallBackDt, built as its own page beside 006's ExternalAPI.aspx).
public class Part251Tests
{
    [Fact]
    public void UpdateCampaignZeroLeavesTheDialedLeadAlone()
    {
        Part011Tests.Process1Tables();
        string kept = "97" + Random.Shared.Next(10000000, 99999999), reset = "96" + Random.Shared.Next(10000000, 99999999);
        var site = new Site();
        foreach (var phone in new[] { kept, reset })
            Assert.StartsWith("Success", site.Get($"ExternalAPI1.aspx?RequestFor=INSERTRECORD&Pid=1&Cid=1&PhoneNo={phone}"));
        Site.Query("UPDATE Campaign_1_Mapping SET Dialed = 1 WHERE Customer_Id IN (SELECT Master_Id FROM Process_1_Master WHERE Phone_No IN (@a, @b))", new SqlParameter("@a", kept), new SqlParameter("@b", reset));
        Assert.StartsWith("Success", site.Get($"ExternalAPI1.aspx?RequestFor=INSERTRECORD&Pid=1&Cid=1&PhoneNo={kept}&UpdateCampaign=0"));
        Assert.StartsWith("Success", site.Get($"ExternalAPI1.aspx?RequestFor=INSERTRECORD&Pid=1&Cid=1&PhoneNo={reset}"));
        bool Dialed(string phone) => Convert.ToBoolean(Site.Scalar("SELECT M.Dialed FROM Campaign_1_Mapping M JOIN Process_1_Master P ON P.Master_Id = M.Customer_Id WHERE P.Phone_No = @p", new SqlParameter("@p", phone)));
        Assert.True(Dialed(kept));
        Assert.False(Dialed(reset));
        Assert.StartsWith("Invalid Phone No.", site.Get("ExternalAPI1.aspx?RequestFor=INSERTRECORD&Pid=1&Cid=1&PhoneNo=98x"));
    }

    [Fact]
    public void DispositionGoesToTheAgentWithSubDispositionAndCallBack()
    {
        var ext = "6" + Random.Shared.Next(100000, 999999);
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No) VALUES (@e)", new SqlParameter("@e", ext));
        try
        {
            var site = new Site();
            Assert.StartsWith("Disposition Required", site.Get($"ExternalAPI1.aspx?RequestFor=DISPOSECALLONCRM&ExtNo={ext}"));
            Assert.StartsWith("Success", site.Get($"ExternalAPI1.aspx?RequestFor=DISPOSECALLONCRM&ExtNo={ext}&Disposition=Interested&SubDisposition=Hot&CallBackDt=12/14/2026%2010:00"));
            Assert.Equal("Interested#Hot#12/14/2026 10:00|External", string.Join("|", Site.Query("SELECT Admin_notification, notification_Sender FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0].ItemArray));
        }
        finally { Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)); }
    }
}
