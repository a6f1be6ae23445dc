using System.Data.SqlClient;
using Xunit;

// ISMS/ISMS.aspx: process 210's sales feedback SMS, queued once per phone number with a shortened link.
[Collection("Outside")]
public class Part517Tests
{
    // Process 210's master (the page names it) made anew, and SMS_Log's MID.
    static void Tables()
    {
        Site.Table("Process_210_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), m_fname varchar(30), m_lname varchar(30), Update_From varchar(30)");
        Site.Query("IF COL_LENGTH('SMS_Log', 'MID') IS NULL ALTER TABLE SMS_Log ADD MID int");
    }

    static int Record(string phone, string updateFrom)
    {
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_210_Master (Phone_No, m_fname, m_lname, Update_From) VALUES (@p, 'Asha', 'Rao', @u); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@p", phone), new SqlParameter("@u", updateFrom)));
    }

    [Fact]
    public void FeedbackSmsIsQueuedWithTheShortLink()
    {
        Tables();
        var phone = "98" + DateTime.Now.Ticks % 100000000;
        int id = Record(phone, "");
        Site.Query("INSERT INTO Sales_WebLink_Log (MasterId) VALUES (@m)", new SqlParameter("@m", id));
        using var outside = new Outside("https://t.example/x" + id);
        Assert.Equal("SUCCESS", new Site().Get("ISMS/ISMS.aspx?ProcessID=210&MasterID=" + id));
        Assert.Contains("/api-create.php?url=http://weblink.example/Serviceexperience.aspx?U=" + id, outside.Requests[0].Path);
        var sms = Convert.ToString(Site.Scalar("SELECT SMS_Message FROM SMS_Log WHERE MID = @m AND Pid = '210'", new SqlParameter("@m", id)));
        Assert.StartsWith("Dear Asha Rao.", sms);
        Assert.EndsWith("https://t.example/x" + id, sms);
        Assert.NotNull(Site.Scalar("SELECT TriggerON FROM Sales_WebLink_Log WHERE MasterId = @m", new SqlParameter("@m", id)));
    }

    [Fact]
    public void AnsweredPhoneGetsNoSecondSms()
    {
        Tables();
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        Record(phone, "Web");
        int id = Record(phone, "");
        Site.Query("INSERT INTO Sales_WebLink_Log (MasterId) VALUES (@m)", new SqlParameter("@m", id));
        Assert.Equal("SUCCESS ALREADY GET", new Site().Get("ISMS/ISMS.aspx?ProcessID=210&MasterID=" + id));
        Assert.Equal("ALREADY GET", Site.Scalar("SELECT WebStatus FROM Sales_WebLink_Log WHERE MasterId = @m", new SqlParameter("@m", id)));
        Assert.Null(Site.Scalar("SELECT Log_Id FROM SMS_Log WHERE MID = @m AND Phone_No = @p", new SqlParameter("@m", id), new SqlParameter("@p", phone)));   // other tests' SMS carry their own MIDs
    }
}
