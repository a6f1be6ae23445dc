using System.Data.SqlClient;
using Xunit;

// 288_part: AfterSaveURlDrabetixSendEmail.aspx: after a qualified lead of process 182, the customer gets the lead
// template's mail, with the record's fields filled in, through the process's mail account, and the mail is logged.
[Collection("Outside")]
public class Part288Tests
{
    [Fact]
    public void AQualifiedLeadMailsTheCustomer()
    {
        Site.Table("Process_182_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20), Email_Address varchar(100), Assign_Dealer_Code varchar(20), Brand varchar(50)");
        Site.Table("Process_182_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, CallStatus varchar(50), Agent_Name varchar(50)");
        Site.Table("Process_206_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Dealer_Code varchar(20), E_Mail_Id_Of_Dealer_CRM varchar(100), Mobile_Number_Of_Dealer_CRM varchar(20)");
        Site.Query("INSERT INTO Process_206_Master (Dealer_Code, E_Mail_Id_Of_Dealer_CRM, Mobile_Number_Of_Dealer_CRM) VALUES ('D288', 'dealer288@example.com', '9800028800');"
            + " DELETE FROM Drabetix_Email_Template_Master WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer';"
            + " INSERT INTO Email_Template (Email_Subject, Email_Content) VALUES ('Lead ##Master_Id## ##Brand## (##CallStatus##)', 'Call ##Dealer_Contact_Number##');"
            + " INSERT INTO Drabetix_Email_Template_Master (EMail_Template_Id, Main_Type, Email_To_Type) VALUES (SCOPE_IDENTITY(), 'Lead', 'Customer');"
            + " DELETE FROM Email_Accounts WHERE Process_Id IN (182, 184);"
            + " INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSl, isDefault) VALUES (182, 'crm182@example.com', '', '', '127.0.0.1', '2525', 0, 1)");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_182_Master (Phone_No, Email_Address, Assign_Dealer_Code, Brand) VALUES ('9800028801', 'cust288@example.com', 'D288', 'B288'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_182_Log (Master_Id, CallStatus, Agent_Name) VALUES (@m, 'Qualified', 'agent1')", new SqlParameter("@m", id));

        using var smtp = new Smtp();
        Assert.Contains("EMail Send Status", new Site().Get("AfterSaveURlDrabetixSendEmail.aspx?Pid=182&Master_Id=" + id));
        var mail = Assert.Single(smtp.Mails);
        Assert.Contains("RCPT TO:<cust288@example.com>", mail);
        Assert.Contains("Subject: Lead " + id + " B288 (Qualified)", mail);
        var log = Site.Query("SELECT To_EMail, EMail_Message, Status FROM Email_Log WHERE Subject = @s", new SqlParameter("@s", "Lead " + id + " B288 (Qualified)"));
        Assert.Equal("cust288@example.com", log.Rows[0][0].ToString());
        Assert.Contains("Call 9800028800", log.Rows[0][1].ToString());
        Assert.Equal("E-Mail has been sent successfully.", log.Rows[0][2].ToString());
    }
}
