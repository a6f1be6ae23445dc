using System.Data.SqlClient;
using Xunit;

// Drabetix/nissanverifiedandlostemail.aspx: mails the 'Qualified' template, filled from the process 1 record, through
// the process's default mail account, and logs the mail in Email_Log (no SMTP server here: the log keeps the error).
public class Part081Tests
{
    [Fact]
    public void MailsTheQualifiedTemplateAndLogsIt()
    {
        Part011Tests.Process1Tables();
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Email_Accounts WHERE Process_Id = 1 AND isDefault = 1)"
            + " INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSl, isDefault) VALUES (1, 'crm1@example.com', '', '', '127.0.0.1', '2525', 0, 1);"
            + " IF NOT EXISTS (SELECT 1 FROM Email_Template WHERE Template_Name = 'Qualified')"
            + " INSERT INTO Email_Template (Template_Name, Email_Subject, Email_Content) VALUES ('Qualified', 'Qualified lead ##Phone_No##', 'Call ##Phone_No##')"
            + " ELSE UPDATE Email_Template SET Email_Subject = 'Qualified lead ##Phone_No##', Email_Content = 'Call ##Phone_No##' WHERE Template_Name = 'Qualified'");
        var phone = "98081" + DateTime.Now.Ticks % 100000;
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));

        new Site().Get("Drabetix/nissanverifiedandlostemail.aspx?MasterId=" + id);

        var subject = Site.Scalar("SELECT TOP 1 Email_Subject FROM Email_Template WHERE Template_Name = 'Qualified'").ToString().Replace("##Phone_No##", phone);
        var log = Site.Query("SELECT To_EMail, Status, User_Name FROM Email_Log WHERE Subject = @s ORDER BY To_EMail", new SqlParameter("@s", subject));
        Assert.Equal(2, log.Rows.Count);
        Assert.Equal("AutoEmail", log.Rows[0]["User_Name"].ToString());
    }
}
