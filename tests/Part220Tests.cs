using System.Data.SqlClient;
using Xunit;

// 220_part: AfterSaveURlLanromexSendEmail.aspx, the after-save hook that mails the customer the template set for the
// record's feedback disposition (Lanromex_Email_Template_Master) and logs the mail.
public class Part220Tests
{
    [Fact]
    public void FeedbackMailsTheCustomerTheDispositionsTemplate()
    {
        var admin = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(admin, name);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Email_Address1 varchar(100), Email_Id varchar(100), Dealer_Email_Id varchar(100), Feedback_Disposition varchar(50), Feedback_Sub_Disposition varchar(50), car varchar(50)");
        if (Site.Query($"SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_{pid}_Log' AND COLUMN_NAME = 'Agent_Name'").Rows.Count == 0)
            Site.Query($"ALTER TABLE Process_{pid}_Log ADD Agent_Name varchar(50)");
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, Email_Address1, Feedback_Disposition, Feedback_Sub_Disposition) VALUES ('', @n, 'cust@example.com', 'Happy', 'Service'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name) VALUES (@m, 'agent1')", new SqlParameter("@m", id));
        Site.Query("INSERT INTO Email_Template (Email_Subject, Email_Content) VALUES ('Thanks ##Customer_Name##', 'Dear ##Customer_Name##');"
            + " INSERT INTO Lanromex_Email_Template_Master (Master_Table_Disposition, Master_Table_Sub_Disposition, Email_To_Type, EMail_Template_Id) VALUES ('happy', 'happy-service', 'Customer', SCOPE_IDENTITY());"
            + " INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSl, isDefault) VALUES (@p, 'crm@example.com', '', '', '127.0.0.1', '2525', 0, 1)", new SqlParameter("@p", pid));

        var site = new Site();
        Assert.Contains("Error : MasterId Required", site.Get($"AfterSaveURlLanromexSendEmail.aspx?Pid={pid}&Feedback=yes"));
        Assert.Contains("EMail Send Status", site.Get($"AfterSaveURlLanromexSendEmail.aspx?Pid={pid}&Feedback=yes&Master_Id={id}"));
        Assert.Equal("cust@example.com", Site.Scalar("SELECT To_EMail FROM Email_Log WHERE Subject = @s", new SqlParameter("@s", "Thanks " + name)));
    }
}
