using System.Data.SqlClient;
using Xunit;

// AfterSaveURlIxneBex.aspx: after a call is saved with certain dispositions, mails the product's template to the customer.
public class Part163Tests
{
    [Fact]
    public void TemplateIsFilledAndMailedFromTheProcessAccount()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Email varchar(70)");
        int mid = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, Email) VALUES ('9811100000', 'Meena', 'meena@example.com'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Remarks) VALUES ({mid}, 'agent1', 'keen')");
        var product = "Plan" + pid;
        Site.Query("INSERT INTO Email_Template (Email_Subject, Email_Content) VALUES (@s, 'Dear ##Customer_Name## (##Phone_No##): ##Remarks##')", new SqlParameter("@s", product));
        Site.Query("INSERT INTO Email_Accounts (Process_Id, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSL, isDefault) VALUES (@p, 'desk@example.com', 'desk', 'x', '127.0.0.1', '2599', 0, 1)", new SqlParameter("@p", pid));

        Assert.Contains("Error : Master Data Required.", new Site().Get($"AfterSaveURlIxneBex.aspx?Pid={pid}&MasterId=999999&ProductName={product}&Disposition=Hot%20Leads"));
        var html = new Site().Get($"AfterSaveURlIxneBex.aspx?Pid={pid}&MasterId={mid}&ProductName={product}&Disposition=Hot%20Leads");
        Assert.Contains("EMail Send Status", html);
        var log = Site.Query("SELECT From_Email, EMail_Message, User_Name FROM Email_Log WHERE Subject = @s", new SqlParameter("@s", product)).Rows;
        Assert.Single(log);
        Assert.Equal("desk@example.com", log[0]["From_Email"]);
        Assert.Equal("Dear Meena (9811100000): keen", log[0]["EMail_Message"]);
        Assert.Equal("agent1", log[0]["User_Name"]);
    }
}
