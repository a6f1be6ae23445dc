using System.Data.SqlClient;
using Xunit;

// AfterSaveMELVALINSendEmail.aspx: after a low rating, the dealer of the record gets the template's mail
// (with the machine category's address in copy), and the mail is logged.
[Collection("Outside")]
public class Part070Tests
{
    [Fact]
    public void LowRatingMailsTheDealer()
    {
        // Process 970's record and the dealers' process 4 (the page's code names it) with the fields it reads.
        Site.Table("Process_970_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Machine_Model varchar(50), Dealer_Code varchar(20), overall_experience varchar(5), Machine_Category varchar(10)");
        Site.Table("Process_970_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, CallStatus varchar(50)");
        Site.Table("Process_4_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Dealer_Code varchar(20), Email_id varchar(100), Email_ID_BHL varchar(100), Email_ID_HL varchar(100), Email_Id_MA varchar(100)");
        Site.Query("INSERT INTO Process_4_Master (Dealer_Code, Email_id, Email_ID_BHL, Email_ID_HL, Email_Id_MA) VALUES ('D970', 'dealer970@example.com', 'bhl970@example.com', '', '');"
            + " DELETE FROM Drabetix_Email_Template_Master WHERE Main_Type = 'Lead' AND Email_To_Type = 'Customer';"
            + " INSERT INTO Email_Template (Email_Subject, Email_Content) VALUES ('Rating ##overall_experience## for ##Machine_Model## (##CallStatus##)', 'Dear dealer');"
            + " INSERT INTO Drabetix_Email_Template_Master (EMail_Template_Id, Main_Type, Email_To_Type) VALUES (SCOPE_IDENTITY(), 'Lead', 'Customer');"
            + " DELETE FROM Email_Accounts WHERE Process_Id = 970;"
            + " INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSl, isDefault) VALUES (970, 'crm970@example.com', '', '', '127.0.0.1', '2525', 0, 1)");
        var name = "M" + DateTime.Now.Ticks % 1000000;
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_970_Master (Machine_Model, Dealer_Code, overall_experience, Machine_Category) VALUES (@n, 'D970', '4', 'BHL'); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Process_970_Log (Master_Id, CallStatus) VALUES (@m, 'Closed')", new SqlParameter("@m", id));

        using var smtp = new Smtp();
        var html = new Site().Get("AfterSaveMELVALINSendEmail.aspx?Pid=970&Master_Id=" + id);
        Assert.Contains(smtp.Mails, m => m.Contains("RCPT TO:<dealer970@example.com>"));

        Assert.Contains("EMail Send Status", html);
        var log = Site.Query("SELECT To_EMail FROM Email_Log WHERE Subject = @s ORDER BY To_EMail", new SqlParameter("@s", "Rating 4 for " + name + " (Closed)"));
        Assert.Equal(new[] { "bhl970@example.com", "dealer970@example.com" }, log.Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
    }
}
