using System.Data.SqlClient;
using Xunit;

// AfterSaveURlRalridor.aspx: after a call is saved, opens a ticket for the project's mail id from the sub-disposition's template and mails it.
public class Part140Tests
{
    [Fact]
    public void OpensATicketFromTheTemplateAndLogsTheMail()
    {
        Part011Tests.Process1Tables();
        var key = Guid.NewGuid().ToString("N")[..8];
        var mail = key + "@project.example";
        if (Site.Scalar("SELECT Email_Template_Id FROM Email_Template WHERE Email_Template_Id = 140") == null)
            Site.Query("SET IDENTITY_INSERT Email_Template ON; INSERT INTO Email_Template (Email_Template_Id, Email_Subject, Email_Content) VALUES (140, 'Callback', 'Call ##Phone_No## back on ##CallBackDate##'); SET IDENTITY_INSERT Email_Template OFF");
        Site.Query("INSERT INTO Sub_Disposition_Master (Sub_Disposition, Email_Template, Pid) VALUES (@d, 140, 1)", new SqlParameter("@d", "SD" + key));
        Site.Query("INSERT INTO Project_Master (Project_Name, Email_Id) VALUES (@p, @m)", new SqlParameter("@p", "P" + key), new SqlParameter("@m", mail));
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES ('9800044444'); SELECT SCOPE_IDENTITY()"));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time) VALUES (@m, '9800044444', GETDATE())", new SqlParameter("@m", master));

        var html = new Site().Get($"AfterSaveURlRalridor.aspx?Pid=1&MasterId={master}&ProjectName=P{key}&Disposition=Callback&SubDisposition=SD{key}&CallBackDate=01/02/2027");

        Assert.DoesNotContain("Error :", html);
        var ticket = Site.Query("SELECT Ticket_Id, Body_Text FROM TMS_Ticket_Master WHERE [To] = @m", new SqlParameter("@m", mail)).Rows[0];
        Assert.Equal("Call 9800044444 back on 01/02/2027", ticket[1]);
        Assert.Equal("New Ticket", Site.Scalar("SELECT Log_Action FROM TMS_Ticket_Log WHERE Ticket_Id = @t", new SqlParameter("@t", ticket[0])));
        Assert.Equal("Callback Ticket Id:-" + ticket[0], Site.Scalar("SELECT Subject FROM Email_Log WHERE To_EMail = @m", new SqlParameter("@m", mail)));
    }

    [Fact]
    public void ASubDispositionWithoutTemplateOpensNoTicket()
    {
        int customer = Part011Tests.Process1Tables();
        Assert.Contains("Error : Email Not Configured to dispostion.", new Site().Get($"AfterSaveURlRalridor.aspx?Pid=1&MasterId={customer}&ProjectName=X&Disposition=D&SubDisposition=None&CallBackDate="));
    }
}
