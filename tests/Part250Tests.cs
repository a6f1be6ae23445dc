using System.Data.SqlClient;
using Xunit;

// 250_part: LANROMEX/LanromexHotAlertmail.aspx: after a completed survey call of process 190 with a low rating, the
// dealer's service heads get the hot-alert mail (template 16), with the regional manager, principal and DOM in copy.
public class Part250Tests
{
    [Fact]
    public void ALowRatingMailsTheDealersHeads()
    {
        Part246Tests.Process190Tables();
        Site.Table("PROCESS_263_MASTER", "Master_Id int IDENTITY(1,1) PRIMARY KEY, DEALERS_CODE varchar(20), Service_GM varchar(100), Service_Head_Email varchar(100), Service_Regional_Service_Manager_Email varchar(100), Dealer_Principal__Service_E_mail varchar(100), Divisional_Operations_Manager varchar(100)");
        Site.Query("INSERT INTO PROCESS_263_MASTER (DEALERS_CODE, Service_GM, Service_Head_Email, Service_Regional_Service_Manager_Email, Dealer_Principal__Service_E_mail, Divisional_Operations_Manager) VALUES ('D250', 'gm250@example.com', 'head250@example.com', 'rsm250@example.com', 'dp250@example.com', '');"
            + " IF NOT EXISTS (SELECT 1 FROM Email_Template WHERE Email_Template_Id = 16) BEGIN SET IDENTITY_INSERT Email_Template ON; INSERT INTO Email_Template (Email_Template_Id) VALUES (16); SET IDENTITY_INSERT Email_Template OFF END;"
            + " UPDATE Email_Template SET Email_Subject = 'Hot alert ##Master_Id## ##Dealer_Code## (##CallStatus##)', Email_Content = 'Rating ##ServiceExperience##' WHERE Email_Template_Id = 16;"
            + " DELETE FROM Email_Accounts WHERE Process_Id = 190;"
            + " INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSl, isDefault) VALUES (190, 'crm190@example.com', '', '', '127.0.0.1', '2525', 0, 1)");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_190_Master (Dealer_Code, ServiceExperience) VALUES ('D250', '3'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_190_Log (Master_Id, CallStatus, Agent_Name) VALUES (@m, 'Complete', 'agent1')", new SqlParameter("@m", id));

        Assert.Contains("EMail Send Status", new Site().Get("LANROMEX/LanromexHotAlertmail.aspx?Pid=190&MasterId=" + id));
        var log = Site.Query("SELECT To_EMail FROM Email_Log WHERE Subject = @s ORDER BY To_EMail", new SqlParameter("@s", "Hot alert " + id + " D250 (Complete)"));
        Assert.Equal(new[] { "dp250@example.com", "gm250@example.com", "head250@example.com", "rsm250@example.com" }, log.Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
    }
}
