using System.Data.SqlClient;
using Xunit;

// ISMS/ISMS.aspx: process 210's sales feedback SMS, queued once per phone number with a shortened link.
[Collection("Outside")]
public class Part517Tests
{
    static int Record(string phone, string updateFrom)
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_210_Master')"
            + " CREATE TABLE Process_210_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY);"
            + " IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'SMS_Log' AND COLUMN_NAME = 'MID') ALTER TABLE SMS_Log ADD MID int");
        foreach (var c in new[] { "Phone_No varchar(16)", "m_fname varchar(30)", "m_lname varchar(30)", "Update_From varchar(30)" }) // another test may have made the table
            Site.Query($"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_210_Master' AND COLUMN_NAME = '{c.Split(' ')[0]}') ALTER TABLE Process_210_Master ADD {c}");
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_210_Master (Phone_No, m_fname, m_lname, Update_From) VALUES (@p, 'Asha', 'Rao', @u); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@p", phone), new SqlParameter("@u", updateFrom)));
    }

    [Fact]
    public void FeedbackSmsIsQueuedWithTheShortLink()
    {
        var phone = "98" + DateTime.Now.Ticks % 100000000;
        int id = Record(phone, "");
        Site.Query("INSERT INTO Sales_WebLink_Log (MasterId) VALUES (@m)", new SqlParameter("@m", id));
        using var outside = new Outside("https://t.example/x" + id);
        Assert.Equal("SUCCESS", new Site().Get("ISMS/ISMS.aspx?ProcessID=210&MasterID=" + id));
        Assert.Contains("/api-create.php?url=http://weblink.example/Serviceexperience.aspx?U=" + id, outside.Requests[0].Path);
        var sms = Convert.ToString(Site.Scalar("SELECT SMS_Message FROM SMS_Log WHERE MID = @m", new SqlParameter("@m", id)));
        Assert.StartsWith("Dear Asha Rao.", sms);
        Assert.EndsWith("https://t.example/x" + id, sms);
        Assert.NotNull(Site.Scalar("SELECT TriggerON FROM Sales_WebLink_Log WHERE MasterId = @m", new SqlParameter("@m", id)));
    }

    [Fact]
    public void AnsweredPhoneGetsNoSecondSms()
    {
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        Record(phone, "Web");
        int id = Record(phone, "");
        Site.Query("INSERT INTO Sales_WebLink_Log (MasterId) VALUES (@m)", new SqlParameter("@m", id));
        Assert.Equal("SUCCESS ALREADY GET", new Site().Get("ISMS/ISMS.aspx?ProcessID=210&MasterID=" + id));
        Assert.Equal("ALREADY GET", Site.Scalar("SELECT WebStatus FROM Sales_WebLink_Log WHERE MasterId = @m", new SqlParameter("@m", id)));
        Assert.Null(Site.Scalar("SELECT Log_Id FROM SMS_Log WHERE MID = @m AND Phone_No = @p", new SqlParameter("@m", id), new SqlParameter("@p", phone)));   // other tests' SMS carry their own MIDs
    }
}
