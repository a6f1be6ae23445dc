using System.Data.SqlClient;
using Xunit;

// EscortAfterSave.aspx: the after-save hook that mails the dealer when a call of process 113 is saved "Valid".
public class Part057Tests
{
    [Fact]
    public void ValidCallMailsTheDealerWithTheTemplateFilledIn()
    {
        Site.Table("Process_113_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Phone_No varchar(20), ABM_Email varchar(50), Dealer_Email varchar(50)");
        Site.Table("Process_113_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime, CallStatus varchar(50), Agent_Name varchar(50)");
        if (Site.Scalar("SELECT Email_Template_Id FROM Email_Template WHERE Email_Template_Id = 4") == null)
            Site.Query("SET IDENTITY_INSERT Email_Template ON; INSERT INTO Email_Template (Email_Template_Id, Email_Subject, Email_Content) VALUES (4, 'Lead ##Customer_Name##', 'Call ##Phone_No##'); SET IDENTITY_INSERT Email_Template OFF");
        else // the page reads template 4, whichever test made it
            Site.Query("UPDATE Email_Template SET Email_Subject = 'Lead ##Customer_Name##', Email_Content = 'Call ##Phone_No##' WHERE Email_Template_Id = 4");
        var dealer = Guid.NewGuid().ToString("N")[..8] + "@mail.example";
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_113_Master (Customer_Name, Phone_No, ABM_Email, Dealer_Email) VALUES ('Asha', '9000', '', @d); SELECT SCOPE_IDENTITY()", new SqlParameter("@d", dealer)));
        Site.Query("INSERT INTO Process_113_Log (Master_Id, Start_Time, CallStatus, Agent_Name) VALUES (@id, GETDATE(), 'Valid', 'agent1')", new SqlParameter("@id", id));

        var html = new Site().Get($"EscortAfterSave.aspx?MasterId={id}&Pid=113");

        // No mail account for the process: the mail is logged as not sent.
        Assert.StartsWith("Invalid EMAIL Setting", html);
        var log = Site.Query("SELECT Subject, EMail_Message, User_Name FROM Email_Log WHERE To_EMail = @d", new SqlParameter("@d", dealer));
        Assert.Equal("Lead Asha", log.Rows[0][0]);
        Assert.Equal("Call 9000", log.Rows[0][1]);
        Assert.Equal("agent1", log.Rows[0][2]);
    }
}
